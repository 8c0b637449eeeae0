/*
 * Makes one effect pool per named prefab when the component wakes. Instance creates the holder
 * object on first use. Each pool is exposed as a public field.
 */
using UnityEngine;
using RENNOTIA;

/// <summary>
/// The effect pools; each pool holds copies of the prefab named like its field.
/// </summary>
public class ObjectPoolManager : MonoBehaviour
{
    /// <summary>
    /// With DOUBLE inflation, a pool starts at 5 copies and grows to 10, then 20, as all its copies
    /// are taken.
    /// </summary>
    const int InitialCount = 5;

    private static ObjectPoolManager instance = null;
    public static ObjectPoolManager Instance
    {
        get
        {
            if (instance == null)
            {
                // The new object is active, so Awake runs inside AddComponent and every pool
                // exists before Instance returns.
                instance = new GameObject("ObjectPoolManager").AddComponent<ObjectPoolManager>();
            }
            return instance;
        }
    }

    public ObjectPool InvaderHitBallEffect;
    public ObjectPool die_b_01;
    public ObjectPool brick_o;
    public ObjectPool brick_b;
    public ObjectPool brick_d;
    public ObjectPool brick_q;
    public ObjectPool brick_p;

    void Awake()
    {
        InvaderHitBallEffect = CreatePool("InvaderHitBallEffect");
        die_b_01 = CreatePool("die_b_01");
        brick_o = CreatePool("brick_o");
        brick_b = CreatePool("brick_b");
        brick_d = CreatePool("brick_d");
        brick_q = CreatePool("brick_q");
        brick_p = CreatePool("brick_p");
    }

    ObjectPool CreatePool(string prefabName)
    {
        // Copies are parented under this manager's transform.
        return new ObjectPool(ResourceLoader.Get.GetLoadResources(prefabName), transform, InitialCount, PoolInflationType.DOUBLE);
    }
}

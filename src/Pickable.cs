/*
 * A pickup tile that, when a ball hits it, clears its row, its column or both by dealing 1 to
 * every hitable along the line, and shows an effect for half a second. It keeps no count and is
 * not removed at once. InGame_Start_Turn destroys it if it was hit, while ResetLastTurn clears the
 * hit flag so it stays.
 */
using UnityEngine;

public class Pickable : MonoBehaviour, IHitableByBall, IEventListener, GenericEventListener<GameEventType, object[]>
{
    private CellType hitableType;
    private bool isHit;

    private bool showEffect;
    private float showTime;
    private Transform transformeffect;
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Always 0; Hit ignores its argument, so a Cell's line clear still sets this pickup off.
    /// </summary>
    public int GetCount()
    {
        return 0;
    }
    
    private void Awake()
    {
        spriteRenderer = Utility.GetComponent<SpriteRenderer>(transform, "Image");
    }

    public void SetHitableType(CellType hitableType)
    {
        this.hitableType = hitableType;
        isHit = false;
        // The sprite suffix counts from Pickable_Width: Pickable_Width gives Pickable_01 and each
        // later enum value one higher.
        spriteRenderer.sprite = ResourceLoader.Get.GetLoadResourcesImage($"Pickable_0{(int)hitableType - (int)CellType.Pickable_Width + 1}");
    }

    public CellType GetHitableType()
    {
        return hitableType;
    }

    public bool isCellGroup(CellGroup cellGroup)
    {
        return cellGroup == CellGroup.Pickable;
    }

    public bool GetPickableHit()
    {
        return isHit;
    }

    /// <summary>
    /// Deals 1, not the full count, to each hitable on the row, so a Cell loses one point per
    /// pickup hit.
    /// </summary>
    private void CheckCellWidth()
    {
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.right, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(1);
            }
        }

        raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.left, Mathf.Infinity, GlobalValue.MaskHitable);
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(1);
            }
        }
    }

    private void CheckCellHeight()
    {
        // Works like CheckCellWidth, but on the column; here the mask is built from the Hitable
        // layer name.
        RaycastHit2D[] raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.up, Mathf.Infinity, 1 << LayerMask.NameToLayer("Hitable"));
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(1);
            }
        }

        raycastHit2Ds = Physics2D.RaycastAll(transform.position, Vector3.down, Mathf.Infinity, 1 << LayerMask.NameToLayer("Hitable"));
        for(int i = 0; i < raycastHit2Ds.Length; i ++)
        {
            IHitableByBall hitableByBall = raycastHit2Ds[i].collider.GetComponent<IHitableByBall>();
            if (hitableByBall != null)
            {
                hitableByBall.Hit(1);
            }
        }
    }

    /// <summary>
    /// Fires again on every hit, even within one turn; the effect object is created on the first
    /// hit and reused after that.
    /// </summary>
    public void Hit(int count)
    {
        isHit = true;

        switch (hitableType)
        {
            case CellType.Pickable_Width:
                if (transformeffect == null)
                {
                    transformeffect = Instantiate(ResourceLoader.Get.GetLoadResources("Pickable_Width_Effect"), transform.position, Quaternion.identity);
                }
                CheckCellWidth();
                SetEffect();
                break;
            case CellType.Pickable_Height:
                if (transformeffect == null)
                {
                    transformeffect = Instantiate(ResourceLoader.Get.GetLoadResources("Pickable_Height_Effect"), transform.position, Quaternion.identity);
                }
                CheckCellHeight();
                SetEffect();
                break;
            case CellType.Pickable_Cross:
                if (transformeffect == null)
                {
                    transformeffect = Instantiate(ResourceLoader.Get.GetLoadResources("Pickable_Cross_Effect"), transform.position, Quaternion.identity);
                }
                CheckCellWidth();
                CheckCellHeight();
                SetEffect();
                break;
        }
    }

    /// <summary>
    /// Shows the effect for 0.5 seconds, and a later hit restarts the half second.
    /// </summary>
    private void SetEffect()
    {
        showEffect = true;
        showTime = 0.5f;
        Utility.SetVisible(transformeffect, true);
    }

    /// <summary>
    /// At turn start, a pickup that was hit sends DeleteCellPickable and is destroyed along with
    /// its effect, which is a separate object.
    /// </summary>
    private void DeletePickable()
    {
        if (isHit)
        {
            EventManager.Get.SendGameEvent(GameEventType.DeleteCellPickable, transform);

            Destroy(gameObject);
            if (transformeffect != null)
            {
                Destroy(transformeffect.gameObject);
            }
        }
    }

    /// <summary>
    /// Counts down every frame, but hides the effect only once after each SetEffect.
    /// </summary>
    private void Update()
    {
        showTime = Mathf.Max(0, showTime - Time.deltaTime);
        if (showEffect && showTime == 0)
        {
            showEffect = false;
            Utility.SetVisible(transformeffect, false);
        }
    }

    private void OnEnable()
    {
        EventManager.Get.AddEventListener(this);
    }

    private void OnDisable()
    {
        EventManager.Get.RemoveEventListener(this);
    }

    public void OnHandleEvent(GameEventType gameEventType, params object[] args)
    {
        switch (gameEventType)
        {
            case GameEventType.ResultSuccess:
            // The effect was instantiated without a parent, so it has to be destroyed on its own.
            case GameEventType.ScreenClear:
                Destroy(gameObject);

                if (transformeffect != null)
                {
                    Destroy(transformeffect.gameObject);
                }
                break;
            case GameEventType.InGame_Start_Turn:
                DeletePickable();
                break;
            // Undo only clears the flag, so the next turn start keeps the pickup.
            case GameEventType.ResetLastTurn:
                isHit = false;
                break;
        }
    }
}

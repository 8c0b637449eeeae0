/*
 * Base component for pooled objects: Create records the owning pool and deactivates; Push hands
 * itself back.
 */
using UnityEngine;

public class PoolableObject : MonoBehaviour {

    protected ObjectPool Pool;
    
	public virtual void Create(ObjectPool pool)
    {
        Pool = pool;
		gameObject.SetActive(false);
    }

	public virtual void Push()
    {
        Pool.PushObject(this);
    }

}

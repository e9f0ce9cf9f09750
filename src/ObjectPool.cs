/*
 * Reuses inactive GameObject instances instead of creating new ones. ObjectPool maps a key to an
 * ObjectPoolItem, which keeps an in-use list and a stack of available instances. Every instance
 * handed out is named "__" plus its key, and release and removal rebuild the key from that name.
 * An ObjectPoolReleaser on each instance reports the instance's destruction back through the
 * static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PoolObjectInitInformation
{
	public string prefabName;
	public int poolSize;
}

/// <summary>
/// Generic object pool that allows to re-use preallocated instances.
/// Not all game objects are managed through this pool.
/// </summary>
public class ObjectPool : IxdeniaBehaviour
{
	/// <summary>
	/// ObjectPoolReleaser reaches the pool through this field, so it stays null until Awake has
	/// run.
	/// </summary>
	public static ObjectPool instance;

	public PoolObjectInitInformation[] objectPoolInitialization;

	/// <summary>
	/// Keys are the prefab names without the "__" prefix that pooled instances carry.
	/// </summary>
	public Dictionary<string, ObjectPoolItem> pools = new Dictionary<string, ObjectPoolItem>();

	void Awake()
	{
		instance = this;

		foreach (PoolObjectInitInformation objectInitialInformation in objectPoolInitialization)
		{
			// Dictionary.Add throws if two entries in the inspector array share a prefabName.
			pools.Add(objectInitialInformation.prefabName, new ObjectPoolItem(objectInitialInformation.prefabName, objectInitialInformation.poolSize));
		}
	}

	/// <summary>
	/// Create a new pool dedicated to the spawning and recycling the prefab
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="name">Name.</param>
	/// <param name="prefab">Prefab.</param>
	public GameObject GetObject(string name, GameObject prefab)
	{
		// An unknown name gets a new pool with one instance of the given prefab. Later calls with
		// the same name reuse that pool, even when a different prefab is passed.
		if (!pools.ContainsKey(name))
		{
			pools.Add(name, new ObjectPoolItem(name, prefab, 1));
		}

		return pools[name].GetObject();
	}

	public GameObject GetObject(GameObject prefab)
	{

		// Here the pool is keyed by the prefab's own name.
		if (!pools.ContainsKey(prefab.name))
		{
			pools.Add(prefab.name, new ObjectPoolItem(prefab, 1));
		}

		return pools[prefab.name].GetObject();
	}

	public GameObject GetObject(string prefabName)
	{
		if (!pools.ContainsKey(prefabName))
		{
			pools.Add(prefabName, new ObjectPoolItem(prefabName, 1));
		}

		return pools[prefabName].GetObject();
	}

	public void ReleaseObject(GameObject obj)
	{
		// Stripping "__" turns an instance name back into its key, so "__Bullet" looks up
		// "Bullet". Objects that do not belong to any pool are ignored.
		string prefabName = obj.name.Replace("__", string.Empty);

		if (pools.ContainsKey(prefabName))
		{
			pools[prefabName].ReleaseObject(obj);
		}
	}

	public void RemoveObject(GameObject obj)
	{
		string prefabName = obj.name.Replace("__", string.Empty);

		if (pools.ContainsKey(prefabName))
		{
			pools[prefabName].RemoveObject(obj);
		}
	}

	public void ReleaseObject(GameObject obj, float timeInSeconds)
	{
		// The delayed release runs as a coroutine on this behaviour.
		StartCoroutine(ReleaseObjectCoroutine(obj, timeInSeconds));
	}

	private IEnumerator ReleaseObjectCoroutine(GameObject obj, float timeInSeconds)
	{
		yield return new WaitForSeconds(timeInSeconds);
		ReleaseObject(obj);
	}

	/// <summary>
	/// Completely cleans up a pool
	/// </summary>
	/// <param name="prefabName"></param>
	public void CleanUp(string prefabName)
	{
		if (pools.ContainsKey(prefabName))
		{
			pools[prefabName].CleanUp();
		}

		// Dictionary.Remove does nothing when the key is absent.
		pools.Remove(prefabName);
	}

    /// <summary>
    /// Completely cleans up a pool
    /// </summary>
    /// 
	public void CleanUp(GameObject go)
    {
		CleanUp(go.name.Replace("__", string.Empty));
    }

    /// <summary>
    /// Completely cleans up all pool objects which contain some characters
    /// </summary>
    /// <param name="characters"></param>
    public void CleanUpContaining(string characters)
    {
		// Matching keys are collected first because a Dictionary cannot be changed while it is
		// being enumerated.
		List<string> toRemove = new List<string>();

        foreach(string s in pools.Keys)
        {
			if(s.Contains(characters))
            {
				pools[s].CleanUp();
				toRemove.Add(s);
            }
        }

        foreach(string s in toRemove)
        {
			pools.Remove(s);
        }

		toRemove.Clear();
		toRemove = null;
    }
}



public class ObjectPoolItem
{
	private readonly string prefabName;
	private readonly GameObject prefab;
	// True when prefab is the pool's own inactive copy, made by name, which CleanUp destroys too.
	private readonly bool ownsPrefab;

	/// <summary>
	/// Instances currently handed out; CleanUp destroys these as well as the available ones.
	/// </summary>
	private List<GameObject> inUse = new List<GameObject>();
	private IxdeniaStack<GameObject> availables = new IxdeniaStack<GameObject>();

	/// <summary>
	/// Constructor of the object poll item. This instantiates a prefab a given amount of times and uses them.
	/// If recycling is required, the objects can be re-established in the pool.
	/// </summary>
	/// <param name="prefabName">Prefab name.</param>
	/// <param name="poolSize">Pool size.</param>
	public ObjectPoolItem(string prefabName, int poolSize)
	{
		this.prefabName = prefabName;

		// The template stays inactive, so clones made from it in CreateInstance also start
		// inactive until GetObject activates them.
		this.prefab = IxdeniaBehaviour.InstantiateFromPrefab(prefabName, null);
		this.prefab.name = "__" + prefabName;
		this.DeactivateObject(prefab);
		this.ownsPrefab = true;

		// The pool is pre-filled with poolSize inactive instances, each named and given a
		// releaser.
		for (int i = 0; i < poolSize; i++)
		{

			GameObject instance = IxdeniaBehaviour.InstantiateFromPrefab(prefabName, null);
			instance.name = "__" + prefabName;
			this.DeactivateObject(instance);
			// With the releaser attached, destroying the instance by any means removes it from the
			// pool.
			if(instance.GetComponent<ObjectPoolReleaser>() == null)
            {
				instance.AddComponent<ObjectPoolReleaser>();
            }
			this.availables.Push(instance);
		}
	}

	public ObjectPoolItem(string name, GameObject prefab, int poolSize)
	{
		// This prefab belongs to the caller, and CleanUp does not destroy it.
		this.prefab = prefab;
		this.prefabName = name;

		for (int i = 0; i < poolSize; i++)
		{
			GameObject instance = GameObject.Instantiate(prefab);
			instance.name = "__" + prefabName;
			this.DeactivateObject(instance);
			if (instance.GetComponent<ObjectPoolReleaser>() == null)
			{
				instance.AddComponent<ObjectPoolReleaser>();
			}
			this.availables.Push(instance);
		}
	}

	public ObjectPoolItem(GameObject prefab, int poolSize)
	{
		this.prefab = prefab;
		this.prefabName = prefab.name;

		for (int i = 0; i < poolSize; i++)
		{
			GameObject instance = GameObject.Instantiate(prefab);
			instance.name = "__" + prefabName;
			this.DeactivateObject(instance);
			if (instance.GetComponent<ObjectPoolReleaser>() == null)
			{
				instance.AddComponent<ObjectPoolReleaser>();
			}
			this.availables.Push(instance);
		}
	}

	public GameObject GetObject()
	{
		// When the stack is empty a new instance is created, so a pool grows without limit.
		GameObject instance = this.availables.Count > 0 ? this.availables.Pop() : this.CreateInstance();

		// Renaming is needed because Instantiate appends "(Clone)", and ReleaseObject relies on
		// the "__" name to find the pool.
		instance.name = "__" + prefabName;

		instance.SetActive(true);
		// Each handed-out instance starts at the template's position.
		instance.transform.position = prefab.transform.position;

		this.inUse.Add(instance);
		return instance;
	}

	public void ReleaseObject(GameObject obj)
	{
		// The object is not checked against this pool, so any object passed in is pushed onto the
		// stack.
		this.DeactivateObject(obj);
		this.inUse.Remove(obj);
		this.availables.Push(obj);
	}

	public void RemoveObject(GameObject obj)
	{
		// Removing the releaser stops the object from reporting to the pool again. The object
		// itself stays alive and simply leaves both lists.
		GameObject.Destroy(obj.GetComponent<ObjectPoolReleaser>());
		inUse.Remove(obj);
		availables.Remove(obj);
	}

	private GameObject CreateInstance()
	{
		// Falls back to loading by name when there is no prefab, or when the prefab has been
		// destroyed.
		GameObject instance = (prefab != null) ?  GameObject.Instantiate(prefab) : IxdeniaBehaviour.InstantiateFromPrefab(prefabName, null);
		if (instance.GetComponent<ObjectPoolReleaser>() == null)
		{
			instance.AddComponent<ObjectPoolReleaser>();
		}
		return instance;
	}

	public void CleanUp()
	{
		foreach (GameObject inUseInstance in this.inUse)
		{
			GameObject.Destroy(inUseInstance);
		}

		foreach (GameObject availablesInstance in this.availables)
		{
			GameObject.Destroy(availablesInstance);
		}

		// Only the inactive template copy made by the name-based constructor is destroyed here.
		if (ownsPrefab)
		{
			GameObject.Destroy(prefab);
		}
	}

	private void DeactivateObject(GameObject obj)
	{
		obj.SetActive(false);
	}
}


/// <summary>
/// Attached to every pooled instance so that the pool forgets an instance when it is destroyed.
/// </summary>
public class ObjectPoolReleaser : MonoBehaviour
{
    void OnDestroy()
    {
        ObjectPool.instance.RemoveObject(gameObject);
    }
}

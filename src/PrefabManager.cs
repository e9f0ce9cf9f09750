/*
 * Maps prefab names to prefab assets through a lazily created singleton. The first access to
 * instance loads PrefabManagerData from Resources. SetPrefabs then builds the dictionary from the
 * main list, and AddPrefabs merges the weapon, old plane, modern plane and Helicarriers lists in
 * that order. If two prefabs share a name, the first one added is kept. GetPrefab throws
 * UnityException for an unknown name or a null entry.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PrefabManagerData", menuName = "IXDENIA/Prefab Manager Data", order = 1)]
public class PrefabManagerData : ScriptableObject
{
	public List<GameObject> weaponPrefabs;
	public List<GameObject> prefabs;
	public List<GameObject> oldPlanes;
	public List<GameObject> ModernPlanes;
	public List<GameObject> Helicarriers;
}
public class PrefabManager
{
	private static PrefabManager _instance;

	private Dictionary<string, GameObject> prefabs;

    public static PrefabManager instance
    {
		get
        {
            if (_instance == null)
            {
                _instance = new PrefabManager();

				PrefabManagerData data = Resources.Load<PrefabManagerData>("PrefabManagerData");
				// SetPrefabs must come first because it creates the dictionary that AddPrefabs
				// writes into.
				_instance.SetPrefabs(data.prefabs);
				_instance.AddPrefabs(data.weaponPrefabs);
				_instance.AddPrefabs(data.oldPlanes);
				_instance.AddPrefabs(data.ModernPlanes);
				_instance.AddPrefabs(data.Helicarriers);
            }
            return _instance;
		}
		set
        {
            // Setting null makes the next read load the data again.
            _instance = value;
        }
    }
	

	void  SetPrefabs(List<GameObject> prefabs)
    {
		this.prefabs = new Dictionary<string, GameObject>();
        foreach (GameObject go in prefabs)
        {
            try
            {
				// Add throws on a repeated name, and the catch swallows it, so the earlier entry
				// wins. A null list element is also skipped, because reading its name throws
				// inside the try.
				this.prefabs.Add(go.name, go);
            }
            catch
            {
                //presumably prefab with the same name already exists, do nothing
            }
        }
    }

	void AddPrefabs(List<GameObject> prefabs)
    {
        foreach (GameObject go in prefabs)
        {
            try
            {
                this.prefabs.Add(go.name, go);
            }
            catch
            {
                //presumably prefab with the same name already exists, do nothing
            }
        }
    }
	
	public GameObject GetPrefab(string name)
    {
        if (!prefabs.ContainsKey(name))
        {
            throw new UnityException("No prefab with name " + name + " as child of PrefabManager!");
        }
        // An entry can be present but compare equal to null once its object has been destroyed.
        if (prefabs[name] == null)
        {
            throw new UnityException("Prefab " + name + " is null!");
        }
        return prefabs[name];
	}
}

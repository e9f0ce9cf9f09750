using UnityEngine;

public class Beacons : MonoBehaviour
{
    //Store a static reference so public calls can be made without finding this object specifically
    public static Beacons instance;

    GameObject starterPackBeacon;
    GameObject epicPackBeacon;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        // Find checks direct children only; a missing or renamed child makes .gameObject throw
        // here.
        starterPackBeacon = transform.Find("starterBeacon").gameObject;
        epicPackBeacon = transform.Find("epicBeacon").gameObject;

        UpdateBeaconsState();

    }

    /// <summary>
    /// Call only after Start; the beacon fields stay null until then.
    /// </summary>
    public void UpdateBeaconsState()
    {
        starterPackBeacon.SetActive(StorageManager.data.hasStarterPack);
        epicPackBeacon.SetActive(StorageManager.data.hasEpicPack);
    }
}

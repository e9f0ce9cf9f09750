/*
 * Drives one pooled background object. Start may mirror it randomly on each axis and puts it at
 * data.instancePoint height, and Update then moves it down by velocity per second. Crossing
 * instanceNewTriggerPoint asks the manager for the next object once; crossing destroyTriggerPoint
 * returns it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class BackgroundObjectController : MonoBehaviour {
    public ObjectInstanceInformation data;
    public float velocity;

    bool alreadyInstance = false;

	void Start () {
        if (data.flippeable) {
            transform.localScale = new Vector3(GetOneOrNegativeOne(), GetOneOrNegativeOne(), 1);
        }
        transform.position = new Vector3(transform.position.x, data.instancePoint, transform.position.z);
    }
	
	void Update () {
        transform.position += (velocity * Vector3.down * Time.deltaTime);

        if (!alreadyInstance) {
            if (transform.position.y < data.instanceNewTriggerPoint) {
                alreadyInstance = true;
                BackgroundManager.InstanceNewObject();
            }
        }

        if (transform.position.y < data.destroyTriggerPoint) {
            // Removes only this component, since the manager adds a new one each time it takes the
            // object from the pool.
            ObjectPool.instance.ReleaseObject(gameObject);
            Destroy(this);
        }
	}

    int GetOneOrNegativeOne() {
        List<int> numbers = new List<int>();
        numbers.Add(1);
        numbers.Add(-1);
        return numbers.mGetRandomListElement();
    }
}

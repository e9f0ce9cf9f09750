/*
 * Tooltip that destroys its own game object on the first primary mouse press.
 */
using UnityEngine;

public class Tooltip : MonoBehaviour {

	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            Destroy(this.gameObject);
        }
	}
}

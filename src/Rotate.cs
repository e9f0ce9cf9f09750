using UnityEngine;

public class Rotate : MonoBehaviour {

	private Vector3 angle;

	// Use this for initialization
	void Start () {
		angle = transform.eulerAngles;
	}
	
	// Update is called once per frame
	void Update () {
		// Turns 100 degrees per second about Y; half a second adds 50.
		angle.y += Time.deltaTime * 100;
		// The stored copy keeps X and Z as they were at Start.
		transform.eulerAngles = angle;
	}
}

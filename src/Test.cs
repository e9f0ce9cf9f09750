using UnityEngine;

/// <summary>
/// Places this object at the mouse's screen position, in pixels, at depth 10, each frame.
/// </summary>
public class Test : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        print("update");
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = 10;
        transform.position = mousePos;

    }
}

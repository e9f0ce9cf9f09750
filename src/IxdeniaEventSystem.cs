using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class IxdeniaEventSystem : MonoBehaviour {
	public static bool IsPointerOverUI() {
		#if UNITY_EDITOR
		return IsPointerOverUIEditor();
		#else
		return IsPointerOverUIMobile();
		#endif
	}	

	static bool IsPointerOverUIEditor() {
		return EventSystem.current.IsPointerOverGameObject();
	}

	static bool IsPointerOverUIMobile() {
		if (Input.touchCount > 0) {
			PointerEventData touchDown = new PointerEventData(EventSystem.current);
			touchDown.position = new Vector2(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
			
			var results = new List<RaycastResult>();
			EventSystem.current.RaycastAll(touchDown, results);
			return results.Count > 0;
		}
		return false;
	}
}

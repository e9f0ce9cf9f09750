using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Tells a tap on a field object from the end of a camera pan or pinch, so that dragging the field
/// opens nothing.
/// </summary>
public static class CloseClick
{
	/// <summary>
	/// Valid when one finger ends (or a mouse button, with no touches) no farther from where it
	/// went down than the event system's drag threshold. Two or more fingers are a pinch.
	/// </summary>
	public static bool IsValidClick()
	{
		if (Input.touchCount == 0) {
			return true;
		}
		if (Input.touchCount > 1) {
			return false;
		}
		Touch touch = Input.GetTouch(0);
		return (touch.position - touch.rawPosition).magnitude <= EventSystem.current.pixelDragThreshold;
	}
}

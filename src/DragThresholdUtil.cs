/*
 * On start, scales the event system's drag threshold up with screen DPI; for example, a threshold
 * of 10 at 260 DPI becomes 20.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragThresholdUtil : MonoBehaviour
{

	public DragThresholdUtil()
	{
	}


	void Start()
	{
		int initialDragThreshold = EventSystem.current.pixelDragThreshold;
		EventSystem.current.pixelDragThreshold = Mathf.Max(initialDragThreshold, (int) (initialDragThreshold * Screen.dpi / 130f));
	}

}

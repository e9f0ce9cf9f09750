/*
 * Raises TapEvent when a new touch casts a ray from the field camera that hits a collider on the
 * FieldTapRegion layer while the pointer is not over UI. The child objects are tap areas, one per
 * level. ChangeFieldTapArea keeps only the area for the given level active, and inactive colliders
 * are not hit by raycasts.
 */
using System.Collections.Generic;
using UnityEngine;

public class FieldTapNotifier : MonoBehaviour
{
    public event System.Action TapEvent;
    public static FieldTapNotifier instance;
    /// <summary>
    /// Filled once in Awake from the direct children in hierarchy order; index i serves level i +
    /// 1.
    /// </summary>
    List<GameObject> areas = new List<GameObject>();
    Vector3 touchPosWorld;
    Vector3 touchPosWorld2D;
    Touch touch;
    int layer_mask;

    void Awake()
    {
        instance = this;
        layer_mask = LayerMask.GetMask("FieldTapRegion");
        for (int i = 0; i < transform.childCount; i++)
        {
            areas.Add(transform.GetChild(i).gameObject);
        }
    }

    void Update()
    {
        int touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            
            Touch touch = Input.GetTouch(i);
            // Only the Began phase counts, so a held or moving finger raises at most one event.
            if (touch.phase == TouchPhase.Began)
            {
                Ray ray = FieldCameraManager.instance.cameraScrpit.ScreenPointToRay(Input.GetTouch(i).position);
                // Each new touch is tested separately, so two fingers landing in the same frame
                // can raise two events.
                if (Physics.Raycast(ray, 10000f, layer_mask) && !IxdeniaEventSystem.IsPointerOverUI())
                {
                    // Nobody may be listening, e.g. before the field's start subscribes.
                    if (TapEvent != null)
                    {
                        TapEvent();
                    }
                }
            }
            
        }
    }

    public void ChangeFieldTapArea(int level)
    {
        for (int i = 0; i < areas.Count; i++)
        {
            // Example: level 2 activates areas[1] and deactivates the rest; a level of 0 or one
            // above the child count leaves every area inactive.
            if (i == level - 1)
            {
                areas[i].SetActive(true);
            } else
            {
                areas[i].SetActive(false);
            }
        }
    }
}

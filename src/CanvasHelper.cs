/*
 * Fits the child RectTransform named SafeArea to the device safe area once at Start, by turning
 * Screen.safeArea pixels into normalized anchors. Without that child, it does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Canvas))]
public class CanvasHelper : MonoBehaviour
{
    private Canvas canvas;
    private RectTransform safeAreaTransform;
    
    private void Awake()
    {
        canvas = GetComponent<Canvas>();
        safeAreaTransform = transform.Find("SafeArea") as RectTransform;
    }

    void Start()
    {
        ApplySafeArea();
    }

    private void ApplySafeArea()
    {
        if (safeAreaTransform == null)
            return;
        
        var safeArea = Screen.safeArea;
        var anchorMin = safeArea.position;
        var anchorMax = safeArea.position + safeArea.size;
        // For example, a safe area spanning x 0 to 2000 on a 2200-pixel canvas gives anchors of 0
        // and about 0.909.
        anchorMin.x = anchorMin.x / canvas.pixelRect.width;
        anchorMin.y = anchorMin.y / canvas.pixelRect.height;
        anchorMax.x = anchorMax.x / canvas.pixelRect.width;
        anchorMax.y = anchorMax.y / canvas.pixelRect.height;

        safeAreaTransform.anchorMin = anchorMin;
        safeAreaTransform.anchorMax = anchorMax;
    }
}

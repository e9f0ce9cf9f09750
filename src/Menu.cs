/*
 * Base class for menu panels. Init caches the scroll content when HasScroll allows it. Show and
 * Hide register or clear a DarkOutside child as the current overlay. Other helpers place the panel
 * at a fixed top or bottom height, or switch its vertical scrolling on and off. The static
 * MoveField methods forward to the field camera, and only the downward one tolerates a missing
 * camera.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : IxdeniaBehaviour
{
    /// <summary>
    /// Anchored y values used by SetOnTop and SetOnBottom.
    /// </summary>
    private const float Y_WHEN_ON_TOP = 159f;
    private const float Y_WHEN_ON_BOTTOM = -11f;

    private Transform scrollContentTransform;

    public virtual void Init()
    {
        if (HasScroll())
        {
            // Stays null for menus that override HasScroll to return false, so
            // GetScrollContentTransform returns null for them.
            scrollContentTransform = Find("ScrollView/ScrollContent");
        }
    }

    protected virtual bool HasScroll()
    {
        return true;
    }

    protected virtual bool IsFullScreen()
    {
        return false;
    }

    protected Transform GetScrollContentTransform()
    {
        return scrollContentTransform;
    }

    public static void MoveFieldUp()
    {
        FieldCameraManager.instance.FieldUpAndLockZoom();
    }

    public static void MoveFieldDown()
    {
        if (FieldCameraManager.instance != null)
        {
            FieldCameraManager.instance.FieldDownAndUnlockZoom();
        }
    }

    public void SetOnTop()
    {
        IxdeniaUtils.SetAnchoredY(transform, Y_WHEN_ON_TOP);
    }

    public void SetOnBottom()
    {
        IxdeniaUtils.SetAnchoredY(transform, Y_WHEN_ON_BOTTOM);
    }

    public void Immobilize()
    {
        // Immobilize and Mobilize look up ScrollView on every call and expect it to exist,
        // whatever HasScroll returns.
        Find("ScrollView").GetComponent<ScrollRect>().vertical = false;
    }

    public void Mobilize()
    {
        Find("ScrollView").GetComponent<ScrollRect>().vertical = true;
    }

    public override void Show()
    {
        base.Show();
        Transform darkOutsideTr = transform.Find("DarkOutside");
        if (darkOutsideTr != null)
        {
            // Menus without a DarkOutside child leave the current overlay untouched on both Show
            // and Hide.
            DarkOutside.SetCurrentInstance(darkOutsideTr.GetComponent<DarkOutside>());
        }
    }

    public override void Hide()
    {
        base.Hide();
        Transform darkOutsideTr = transform.Find("DarkOutside");
        if (darkOutsideTr != null)
        {
            DarkOutside.ClearCurrentInstance();
        }
    }
}

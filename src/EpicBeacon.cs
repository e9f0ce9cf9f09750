/*
 * Opens the epic beacon menu on a valid click when slots are interactable and the pointer is off
 * the UI.
 */
using UnityEngine;

public class EpicBeacon : IxdeniaBehaviour
{
    void OnMouseUp()
    {
        if (WeaponSlot.AreSlotsInteractable() && CloseClick.IsValidClick() && !IxdeniaEventSystem.IsPointerOverUI()) {
            EpicBeaconMenu.instance.Show();
        }
    }
}

/// <summary>
/// Manage Starter Beacon click event and its settings panel.
/// </summary>
public class StarterBeacon : IxdeniaBehaviour 
{
	private void OnMouseUp()
	{
		// Needs usable slots, a click CloseClick accepts, and no UI under the pointer.
		if (WeaponSlot.AreSlotsInteractable() && CloseClick.IsValidClick() && !IxdeniaEventSystem.IsPointerOverUI()) 
		{
			Proxy.instance.ShowStarterBeaconMenu();
		}
	}
}

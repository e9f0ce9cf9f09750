/*
 * Store panel for drones: the plus button opens the bundle menu for the bundle item and the
 * per-drone menu otherwise, and the panel adds a localized specs line.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class DroneItemPanel : StoreItemPanel
{

	Text specsText;


	public DroneItemPanel()
	{
	}


	void Start()
	{
		AddButtonClickListener(
			"PlusButton",
			() => {
				if (GetStoreItemType() == StoreItemType.DroneBundle) {
					BuyDroneBundleMenu.instance.Show();
				}
				else {
					// Parses the store type's name as a drone type, so both enums have to share
					// these names.
					DroneType droneType = IxdeniaUtils.GetEnumFromString<DroneType>(GetStoreItemType().ToString());
					BuyDroneMenu.instance.SetInfo(droneType);
					BuyDroneMenu.instance.Show();
				}
			}
		);
	}


	public override void FetchComponents()
	{
		FetchTexts();
		specsText = Find("SpecsText").GetComponent<Text>();
	}


	public override void SetInfo(StoreItem item)
	{
		base.SetInfo(item);
		specsText.text = Localization.GetText("DRONE_SPECS_" + item.TYPE);
	}

}

/*
 * Shows a purchase popup for one drone type; SetInfo must run before the buy button is pressed,
 * because the click hands the stored type to the store menu.
 */
using UnityEngine;
using UnityEngine.Events;

public class BuyDroneMenu : Menu
{
	public static BuyDroneMenu instance;
	private DroneType droneType;

	public void Init()
	{
		AddButtonClickListener("BuyButton", () =>
		{
			Hide();
			StoreMenu.instance.ClickDroneItemBuyButton(droneType);
		});
	}

	public void SetInfo(DroneType droneType)
	{
		// Kept for the buy listener added in Init.
		this.droneType = droneType;
		SetTextPro("TitleText", Localization.GetText("STORE_ITEM_NAME_" + droneType, true));
		SetText("DescriptionText", Localization.GetText("BUY_DRONE_DESCRIPTION_" + droneType, true));
		SetText("DpsText", DroneDetailMenu.GetDpsText(droneType)); // 드론의 데미지 보여줌.

		var images = Find("Images"); // 들고있는 드론 이미지 선택해줌.
		DroneDetailMenu.SelectImage(images, droneType);
	}

	public void SetPrice(float price)
	{
		// The float's default formatting is used, so 4.5 shows as "$4.5".
		SetText("BuyButton/Text", "$" + price);
	}
}

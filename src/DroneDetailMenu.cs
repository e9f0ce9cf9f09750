/*
 * Detail menu for one drone type: SetInfo fills the name, specs and description from type-suffixed
 * localization keys, then the damage line and the matching image. The two helpers are static so
 * other code can call them without an instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneDetailMenu : Menu
{

	public static DroneDetailMenu instance;

	DroneType droneType;


	public DroneDetailMenu()
	{
	}


	public virtual void SetInfo(DroneType droneType)
	{
		this.droneType = droneType;
		SetTextPro("TitleText", Localization.GetText("STORE_ITEM_NAME_" + droneType));
		SetText("SpecsText", Localization.GetText("DRONE_SPECS_" + droneType));
		SetText("DescriptionText", Localization.GetText("STORE_ITEM_DESCRIPTION_" + droneType));
		SetText("DpsText", GetDpsText(droneType));
		SelectImage(Find("Images"), droneType);
	}


	public static string GetDpsText(DroneType droneType)
	{
		IxdeniaNumber droneDps = Proxy.instance.GetDroneDps(droneType);
		IxdeniaNumber totalDps = Proxy.instance.GetTotalDps() + Proxy.instance.GetEstimatedTurretDps();
		Dictionary<string, string> replacements = new Dictionary<string, string>();
		replacements["DPS"] = droneDps.ToFormattedString();
        // The drone's share of total DPS plus estimated turret DPS; for example, 50 of 200 gives
        // 25.
        replacements["PERCENT"] = (droneDps / totalDps * 100).ToFormattedString();
		return Localization.GetText("DRONE_DPS_TEXT", replacements);
	}


	public static void SelectImage(Transform imagesTransform, DroneType droneType)
	{
		int dronetypeIndex = IxdeniaUtils.GetEnumIndex(droneType);
		// Only the first three image children are toggled, and only the one at the enum index
		// stays active.
		for (int i = 0; i < 3; i++) {
			imagesTransform.GetChild(i).gameObject.SetActive(i == dronetypeIndex);
		}
	}

}

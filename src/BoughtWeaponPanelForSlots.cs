using UnityEngine;

/// <summary>
/// Bought-weapon panel of the slot menu: its move button takes that weapon out of its slot and
/// into the empty slot that opened the menu.
/// </summary>
public class BoughtWeaponPanelForSlots : BoughtWeaponPanel
{
	public override void Init()
	{
		base.Init();
		AddButtonClickListener("MoveButton", () => {
			WeaponSlotsManager.instance.MoveWeaponToLastClickedSlot(GetWeaponType());
			WeaponsMenuForSlots.instance.Hide();
		});
	}
}

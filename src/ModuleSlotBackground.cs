/*
 * Clicking a module slot background passes the slot's index to the MainBoughtWeaponPanel three
 * levels up.
 */
using UnityEngine;

public class ModuleSlotBackground : IxdeniaBehaviour {

	private void Start() {
		AddButtonClickListener(string.Empty, () => {
			GetPanel().OnModuleSlotClick(GetSlotIndex());
		});
	}

	private int GetSlotIndex() {
		return GetSlotIndex(transform.parent.name);
	}
	
	private MainBoughtWeaponPanel GetPanel() {
		return transform.parent.parent.parent.GetComponent<MainBoughtWeaponPanel>();
	}
	
	/// <summary>
	/// The index is the text after "Slot" in the name, for example "Slot2" gives 2.
	/// </summary>
	public static int GetSlotIndex(string slotName) {
		return int.Parse(slotName.Split(new[]{"Slot"}, System.StringSplitOptions.None)[1]);
	}
}

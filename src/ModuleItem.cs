/*
 * A clickable inventory entry standing for one or more identical modules (same buff, scope and
 * tier). Its click sends the module to whichever menu is waiting for one: a weapon slot, a free
 * combining slot, or else the module detail menu. The stack size lives only in the CountText label
 * and is parsed back when needed. Show must run before any click, because it is what sets the
 * module field.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleItem : IxdeniaBehaviour {

	private Module module;
	public GameObject spritePosition;
	
	private void Start() {
		// Menus are checked in a fixed priority: MainWeaponsMenu waiting first, then WeaponMenu,
		// then the combining menu. Only if none of them wants a module, and no confirm dialog is
		// open, does the click open the detail menu.
		GetComponent<IxdeniaButton>().onClick.AddListener(() => {
			if (MainWeaponsMenu.instance.IsWaitingForModule()) {
				WeaponType weaponType = (WeaponType) MainWeaponsMenu.instance.GetWeaponTypeWaitingForModule();
				int slotIndex = MainWeaponsMenu.instance.GetSlotIndexWaitingForModule();
				PutOrSwapModuleInWeapon(weaponType, slotIndex);
			} else if (WeaponMenu.instance.IsWaitingForModule()) {
				WeaponType weaponType = (WeaponType) WeaponMenu.instance.GetWeaponType();
				int slotIndex = WeaponMenu.instance.GetSlotIndexWaitingForModule();
				PutOrSwapModuleInWeapon(weaponType, slotIndex);
			} else if (ModuleCombiningMenu.instance.IsOn() && ModuleCombiningMenu.instance.IsThereEmptySlot()) {
				// Combining produces a module of TIER + 1, so only modules below
				// MODULE_TIERS_COUNT may be put in a combining slot.
				if (module.TIER < GlobalConstants.MODULE_TIERS_COUNT) {
					PutModuleToCombine();
				}
			} else if (!ConfirmMenu.instance.IsOn()) {
				MainModuleMenu.instance.SetModule(module);
				MainModuleMenu.instance.Show();
				ModulesTutorial.instance.OnModuleClick();
			}
		});
	}
	
	/// <summary>
	/// If the slot is occupied, its module goes back to the inventory first, so this is a swap
	/// rather than an overwrite. After that the waiting slot is deselected and the module list is
	/// closed.
	/// </summary>
	private void PutOrSwapModuleInWeapon(WeaponType waitingWeaponType, int waitingSlotIndex) {
		if (Proxy.instance.DoesWeaponHaveModule(waitingWeaponType, waitingSlotIndex)) {
			Module existingModule = Proxy.instance.RemoveModuleFromWeapon(waitingWeaponType, waitingSlotIndex);
			Proxy.instance.PutModuleInInventory(existingModule);
		}
		Proxy.instance.RemoveModuleFromInventory(module);
		Proxy.instance.PutModuleInWeapon(waitingWeaponType, module, waitingSlotIndex);
		WeaponPanel.DeselectWaitingSlot();
		WeaponModulesMenu.instance.Hide();
	}

	private void PutModuleToCombine() {
		ModuleCombiningMenu.instance.PutModule(module);
		// When the last copy leaves, the item is destroyed and dropped from both menus' item
		// lists, so later IsSame lookups cannot stack onto it.
		if (GetCount() > 1) {
			SetCount(GetCount()-1);
		} else {
			Destroy(gameObject);
			ModulesMenu.instance.RemoveModuleItem(module);
			WeaponModulesMenu.instance.RemoveModuleItem(module);
		}
	}
	
	public Module GetModule() {
		return module;
	}

	public void Show(Module module) {
		this.module = module;

		// For example, a Damage module loads the prefab "DamageModuleItemSprite".
		string prefabName = module.BUFF.ToString() + "ModuleItemSprite";
		GameObject moduleSprite = InstantiateFromPrefab(prefabName, transform);	
		moduleSprite.transform.SetAnchoredPosition(spritePosition.transform.GetAnchoredPosition());
		// The sprite is made the first sibling, so it draws behind the texts on this item.
		moduleSprite.transform.SetAsFirstSibling();
		
		// The count label stays hidden until AddOne adds a second copy.
		Find("CountText").gameObject.SetActive(false);
		string description = module.GetDescription();
		GetComponent<IxdeniaButton>().tooltipText = description;
		
		SetViewTierAndScope(this, module);
		ModuleMenu.SetScopeTextColor(GetText("ScopeText"), module.BUFF);
	}

	public static void SetViewTierAndScope(Transform moduleViewTransform, Module module) {
		moduleViewTransform.Find("TierText").GetComponent<Text>().text = string.Empty + module.TIER;
		// Scope is shown as the first letter of its enum name, for example Adjacent gives "A".
		moduleViewTransform.Find("ScopeText").GetComponent<Text>().text = string.Empty + module.SCOPE.ToString()[0];
	}
	
	public static void SetViewTierAndScope(IxdeniaBehaviour moduleViewBehaviour, Module module) {
		SetViewTierAndScope(moduleViewBehaviour.transform, module);
	}

	public void AddOne() {
		Find("CountText").gameObject.SetActive(true);
		SetCount(GetCount() + 1);
	}
	
	private void SetCount(int count) {
		GetText("CountText").text = string.Empty + count;
	}
	
	/// <summary>
	/// The label text is the only place the count is kept, so it must always hold an integer.
	/// </summary>
	public int GetCount() {
		return int.Parse(GetText("CountText").text);
	}

	public void SubtractOne() {
		SetCount(GetCount() - 1);
	}

	/// <summary>
	/// Only buff, scope and tier are compared, not VALUE, so modules that differ only in VALUE
	/// share one item. A null argument throws.
	/// </summary>
	public bool IsSame(Module module) {
		if (module == null) {
			throw new UnityException();
		}
		return this.module.BUFF == module.BUFF
		&& this.module.SCOPE == module.SCOPE	
		&& this.module.TIER == module.TIER;	
	}
}

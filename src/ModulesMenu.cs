/*
 * The module inventory list. Init creates one row per buff and scope pair, named for example
 * "DamageSoloRow". ShowModules rebuilds everything: it clears the rows, sorts by tier, stacks
 * identical modules into one ModuleItem in the row for their buff and scope, then hides the empty
 * rows. Hide closes the combining menu, raises OnHide and cancels any pending module wait in the
 * weapon menus. The WeaponModulesMenu subclass gets no combine button.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModulesMenu : Menu {

	public static ModulesMenu instance;
	
	private List<ModuleItem> inventoryItems;
	private GameObject combineButton;

	public event Action OnHide;

	public override void Init() {
		base.Init();
		foreach (ModuleBuff buff in ModulesModel.GetBuffs()) {
			foreach(ModuleScope scope in ModulesModel.GetScopes()) {
				GameObject row = InstantiateFromPrefab("ModuleRow", GetScrollContentTransform());
				row.name = GetRowName(buff, scope);
			}				
		}
		AddButtonClickListener("BuyButton", () => {
			Hide();
			SlideUpPanel.instance.ToggleIfAble(ModulesStoreMenu.instance);
			ModulesTutorial.instance.OnModulesBuyButtonClick();
		});
		// In WeaponModulesMenu, combineButton is never assigned.
		if (!(this is WeaponModulesMenu)) {
			AddButtonClickListener("CombineButton", () => {
				ModuleCombiningMenu.instance.Show();
			});			
			combineButton = FindGameObject("CombineButton");
		}
	}

	private string GetRowName(ModuleBuff buff, ModuleScope scope) {
		return buff.ToString() + scope.ToString() + "Row";
	}

	public void ShowModules(List<Module> modules) {
		EmptyAllRows();
		inventoryItems = new List<ModuleItem>();
		// The sort puts lower tiers first, which sets the order in which items are created within
		// each row.
		modules.Sort((Module module1, Module module2) =>
			module1.TIER.CompareTo(module2.TIER)
		);
		foreach (Module module in modules) {
			ShowModule(module);		
		}
		DisableEmptyRowsOnly();
	}

	public void ShowModule(Module module) {
		if (module == null) {
			throw new UnityException();
		}
		// A module equal in buff, scope and tier to an existing item only raises that item's
		// count. Otherwise a new item is created in its row.
		ModuleItem existingModuleItem = GetExistingModuleItem(module);
		if (existingModuleItem == null) {
			Transform row = GetModuleRowTransform(module);		
			GameObject itemGO = InstantiateFromPrefab("ModuleItem", row);
			ModuleItem item = itemGO.GetComponent<ModuleItem>();
			item.Show(module);		
			inventoryItems.Add(item);
		} else {
			existingModuleItem.AddOne();
		}		
	}

	private ModuleItem GetExistingModuleItem(Module module) {
		return inventoryItems.Find(x => x.IsSame(module));		
	}

	/// <summary>
	/// Destroy only takes effect later in the frame. DetachChildren empties each row at once, so
	/// childCount is already 0 when DisableEmptyRowsOnly runs.
	/// </summary>
	private void EmptyAllRows() {
		for (int i = 0; i < GetScrollContentTransform().childCount; i++) {
			Transform row = GetScrollContentTransform().GetChild(i);						
			for (int j = 0; j < row.childCount; j++) {
				if (row.GetChild(j).name == "ModuleItem(Clone)") {
					Destroy(row.GetChild(j).gameObject);
				}
			}
			row.DetachChildren();
		}
	}

	/// <summary>
	/// This only removes the item from the lookup list; the caller destroys the GameObject.
	/// </summary>
	public void RemoveModuleItem(Module module) {
		ModuleItem item = GetExistingModuleItem(module);
		inventoryItems.Remove(item);
	}

	private List<ModuleItem> GetAllItems() {
		List<ModuleItem> items = new List<ModuleItem>();
		foreach (Transform row in GetAllRowTransforms()) {
			for (int i = 0; i < row.childCount; i++) {
				ModuleItem item = row.GetChild(i).GetComponent<ModuleItem>();				
				items.Add(item);
			}
		}
		return items;
	}

	private List<Transform> GetAllRowTransforms() {
		List<Transform> rows = new List<Transform>();
		foreach (ModuleBuff buff in ModulesModel.GetBuffs()) {
			foreach(ModuleScope scope in ModulesModel.GetScopes()) {
				string rowName = GetRowName(buff, scope);
				Transform row = GetRowTransform(rowName);
				rows.Add(row);
			}
		}	
		return rows;
	}

	private Transform GetModuleRowTransform(Module module) {
		string rowName = GetRowName(module.BUFF, module.SCOPE);
		Transform row = GetRowTransform(rowName);
		return row;
	}

	private Transform GetRowTransform(string rowName) {
		return GetScrollContentTransform().Find(rowName);
	}

	private void DisableEmptyRowsOnly() {
		foreach (Transform row in GetAllRowTransforms()) {
			bool rowShouldBeHidden = row.childCount == 0;
			row.gameObject.SetActive(!rowShouldBeHidden);
		}
	}
	
	/// <summary>
	/// The combine button is turned on through the static instance, not through this object.
	/// </summary>
	public override void Show() {
		base.Show();
		instance.ShowCombineButton();
	}

	public override void Hide() {
		base.Hide();
		ModuleCombiningMenu.instance.Hide();
		if (OnHide != null) {
			OnHide();
		}
		// If both weapon menus are on and waiting, only MainWeaponsMenu is cancelled.
		if (MainWeaponsMenu.instance.IsOn() && MainWeaponsMenu.instance.IsWaitingForModule()) {
			MainWeaponsMenu.instance.StopWaitingForModule();
		} else if (WeaponMenu.instance.IsOn() && WeaponMenu.instance.IsWaitingForModule()) {
			WeaponMenu.instance.StopWaitingForModule();
		}
	}
	
	public void HideCombineButton() {
		combineButton.SetActive(false);
	}

	public void ShowCombineButton() {
		combineButton.SetActive(true);
	}
	
	public void LockButtons() {
		LockButton("CombineButton");
		LockButton("BuyButton");
	}

}

/*
 * Weapon panel that adds a level label, a reassemblies panel and an upgrade button to the base
 * panel, and routes clicks on empty module slots into the module picker. A valid slot click either
 * opens WeaponModulesMenu and records the waiting slot in whichever weapon menu is open, or closes
 * the picker if that menu is already waiting. FetchNumbers and UpdateUpgradeButton push the
 * model's level and next price into the children. Init must run before SetWeaponType or the number
 * updates, because those use the children it looks up.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainBoughtWeaponPanel : BoughtWeaponPanel
{
    Text levelText;
    ReassembliesPanel reassembliesPanel;
    WeaponUpgradeButton upgradeButton;
    
    public override void Init()
    {
        base.Init();

        levelText = transform.Find("LevelText").GetComponent<Text>();
		reassembliesPanel = transform.Find("ReassembliesPanel").GetComponent<ReassembliesPanel>();
		upgradeButton = transform.Find("UpgradeButton").GetComponent<WeaponUpgradeButton>();
		// The upgrade button is initialised here, before SetWeaponType or the price setters use
		// it.
		upgradeButton.Init();

		// Subscribes to the modules menu's hide event; OnDestroy unsubscribes, so a destroyed
		// panel receives no further calls.
		ModulesMenu.instance.OnHide += OnModulesMenuHide;
        
        AddButtonClickListener("WeaponImage", () => {
            // The single-weapon subclass opens the weapons list; other panels set their weapon
            // type on WeaponMenu and then open it.
            if (this is SingleBoughtWeaponPanel)
            {
                SlideUpPanel.instance.ToggleIfAble(MainWeaponsMenu.instance);
            } else
            {
                WeaponMenu.instance.SetWeaponType(GetWeaponType());
                SlideUpPanel.instance.ToggleIfAble(WeaponMenu.instance);
            }
            
        });

    }

    private void OnModulesMenuHide()
    {
        WeaponPanel.DeselectWaitingSlot();
    }

    private void OnDestroy()
    {
        ModulesMenu.instance.OnHide -= OnModulesMenuHide;
    }

    private bool IsCurrentMenuWaitingForModule()
    {
        if (MainWeaponsMenu.instance.IsOn())
        {
            // With the main weapons menu open, only a wait for this panel's own weapon type
            // counts; with WeaponMenu open, any waiting slot counts.
            return MainWeaponsMenu.instance.GetWeaponTypeWaitingForModule() == GetWeaponType() && MainWeaponsMenu.instance.GetWeaponTypeWaitingForModule() != null;
        } else if (WeaponMenu.instance.IsOn())
        {
            return WeaponMenu.instance.IsWaitingForModule();
        } else
        {
            return false;
        }
    }

    public void OnModuleSlotClick(int slotIndex)
    {
        // All three conditions must hold: the index is at most the last unlocked index, the slot
        // is empty, and the weapon is below its module cap. Any other click is ignored.
        if (IsSlotUnlocked(slotIndex) && GetWeaponModel().IsModuleSlotEmpty(slotIndex) && !Proxy.instance.DoesWeaponHaveMaxModules(GetWeaponType()))
        {
            OnEmptyModuleSlotClick(slotIndex);
        } 
    }

    private void OnEmptyModuleSlotClick(int slotIndex)
    {
        // A second click while a slot is already waiting acts as a cancel.
        if (IsCurrentMenuWaitingForModule())
        {
            WeaponModulesMenu.instance.Hide();
            WeaponPanel.DeselectWaitingSlot();
        } else
        {
            WeaponModulesMenu.instance.Show();
            // If neither menu is open, the picker still appears but no waiting slot is recorded.
            if (MainWeaponsMenu.instance.IsOn())
            {
                MainWeaponsMenu.instance.SetWeaponTypeAndSlotWaitingForModule(GetWeaponType(), slotIndex);
            } else if (WeaponMenu.instance.IsOn()) {
                WeaponMenu.instance.SetSlotWaitingForModule(slotIndex);
            }
        }
    }

    private bool IsSlotUnlocked(int i)
    {
        // Example: if the last unlocked index is 2, slots 0 to 2 count as unlocked and slot 3 does
        // not.
        return i <= GetWeaponModel().GetLastUnlockedModuleSlotIndex();
    }

    public override void SetWeaponType(WeaponType weaponType)
    {
        base.SetWeaponType(weaponType);
        // After the base class stores the type, the upgrade button and reassemblies panel are
        // refreshed for it.
        upgradeButton.UpdateBuyMultiplierAndForm();
		reassembliesPanel.Init(weaponType);
		// The primary turret has no module label; the Find check lets panels without that child pass.
		if (GetWeaponType() == WeaponType.PrimaryTurret && transform.Find("ModuleLabel") != null)
        {
            FindGameObject("ModuleLabel").SetActive(false);
		}
		// Updating ReassembliesButton on character set;
		Find("ReassembliesButton").GetComponent<ReassembliesButton>().Init(GetWeaponType());
    }

    private void SetPrice(IxdeniaNumber price)
    {
        upgradeButton.SetPrice(price);
    }

	public void ResetReassemblies()
	{
		reassembliesPanel.Reset();
	}

	public override void OnWeaponReassembled(int reassemblyNumber)
	{
		base.OnWeaponReassembled(reassemblyNumber);
		// After the base class handles a reassembly, both the upgrade button and the reassemblies
		// panel are updated.
		upgradeButton.OnWeaponReassembled();
	    reassembliesPanel.UpdatePanel();
	}

	public void OnBuyMultiplierChange(int multiplier)
    {
        upgradeButton.OnBuyMultiplierChange(multiplier);
    }

    public void UpdateUpgradeButtonEnabledStatus()
    {
        upgradeButton.UpdatePriceAndEnabledStatus();
    }

    private void SetLevel(int level)
    {
        // The label is the localized LVL string, a space, and the level number.
        levelText.text = Localization.GetText("LVL") + " " + level;
    }

    public override void FetchNumbers()
    {
        base.FetchNumbers();
        WeaponModel weaponModel = GetWeaponModel();
        SetLevel(weaponModel.GetLevel());
        // The price shown depends on IsIndividual from the base class.
        SetPrice(weaponModel.GetNextPrice(IsIndividual()));
    }

    public override void UpdateReassemblies()
    {
        base.UpdateReassemblies();
        reassembliesPanel.UpdatePanel();
    }

    public void UpdateUpgradeButton()
    {
        upgradeButton.UpdateBuyMultiplierAndForm();
        SetPrice(GetWeaponModel().GetNextPrice(IsIndividual()));
    }
}

/*
 * Main weapons menu that tracks which weapon and module slot are waiting for a module. It forwards
 * reassembly, buy-multiplier, price and module-slot updates to each weapon's bought panel. A
 * tagged attention dot lights when a newly affordable unbought weapon appears while the menu is
 * closed, and opening the menu clears the dot. Several loops cast bought panels to
 * MainBoughtWeaponPanel with as, so they depend on every bought panel being that type.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainWeaponsMenu : WeaponsMenu
{
    public static MainWeaponsMenu instance;
    public List<Sprite> weaponSprites;
    public List<Sprite> reassemblyIconSprites;
    /// <summary>
    /// Null means no weapon is waiting; slotIndexWaitingForModule only has meaning while this field
    /// holds a value.
    /// </summary>
    private WeaponType? weaponTypeWaitingForModule;
    private int slotIndexWaitingForModule;
    private BuyMultiplierButton buyMultiplierButton;
    private GameObject attentionDot;
    /// <summary>
    /// Remembers the last weapon that lit the dot, so the same weapon does not light it again after
    /// the menu is opened and the dot cleared.
    /// </summary>
    private WeaponType? lastAttentionWeapon;
    private WeaponType? newWeaponType;

    public override void Init()
    {
        base.Init();
        buyMultiplierButton = Find("BuyMultiplierButton").GetComponent<BuyMultiplierButton>();
        buyMultiplierButton.Init();
        weaponTypeWaitingForModule = null;

        GetAttentionDot().SetActive(false);
    }

    protected override string GetWeaponPanelPrefabName()
    {
        return "MainWeaponPanel";
    }

    private GameObject GetAttentionDot()
    {
        // The dot is found by tag across the whole scene on first use and then cached.
        if (attentionDot == null)
        {
            attentionDot = GameObject.FindGameObjectWithTag("WeaponsAttentionDot");
        }
        return attentionDot;
    }

    public bool IsWaitingForModule()
    {
        return weaponTypeWaitingForModule != null;
    }

    public WeaponType? GetWeaponTypeWaitingForModule()
    {
        return weaponTypeWaitingForModule;
    }

    public void SetWeaponTypeAndSlotWaitingForModule(WeaponType weaponType, int slotIndex)
    {
        weaponTypeWaitingForModule = weaponType;
        slotIndexWaitingForModule = slotIndex;
    }

    public void StopWaitingForModule()
    {
        if (weaponTypeWaitingForModule != null)
        {
            MainBoughtWeaponPanel boughtPanel = GetBoughtPanel(weaponTypeWaitingForModule.Value);
        }
        weaponTypeWaitingForModule = null;
    }

    public int GetBuyMultiplier()
    {
        return buyMultiplierButton.GetBuyMultiplier();
    }

    public void ResetReassemblies()
    {
        foreach (WeaponPanel panel in GetWeaponPanelsByType().Values)
        {
            (panel.GetBoughtPanel() as MainBoughtWeaponPanel).ResetReassemblies();
        }
    }

    public void OnWeaponReassembled(WeaponType weaponType, int reassemblyNumber)
    {
        MainBoughtWeaponPanel boughtPanel = GetBoughtPanel(weaponType);
        boughtPanel.OnWeaponReassembled(reassemblyNumber);
    }

    private MainBoughtWeaponPanel GetBoughtPanel(WeaponType weaponType)
    {
        // The indexer throws when the weapon type has no panel; OnWeaponBuyMultiplierChange checks
        // ContainsKey first to avoid this.
        BoughtWeaponPanel genericBoughtPanel = GetWeaponPanelsByType()[weaponType].GetBoughtPanel();
        return genericBoughtPanel as MainBoughtWeaponPanel;
    }

    public void OnWeaponBuyMultiplierChange(WeaponType weaponType, int multiplier)
    {
        if (GetWeaponPanelsByType().ContainsKey(weaponType))
        {
            MainBoughtWeaponPanel boughtPanel = GetBoughtPanel(weaponType);
            boughtPanel.OnBuyMultiplierChange(multiplier);
        }
    }

    public override void Hide()
    {
        base.Hide();
        ModulesMenu.instance.Hide();
    }

    public Sprite GetWeaponSprite(WeaponType weaponType)
    {
        int weaponIndex = IxdeniaUtils.GetEnumIndex<WeaponType>(weaponType);
        // The sprite list must follow the order of the WeaponType enum, because the enum index
        // picks the element.
        return weaponSprites[weaponIndex];
    }

    public override void Show()
    {
        base.Show();
        GetAttentionDot().SetActive(false);
        FirstTutorial.instance.OnMainWeaponsMenuShown();
    }

    public void DisablePrimaryTurretUpgradeButton()
    {
        GetWeaponPanelsByType()[WeaponType.PrimaryTurret].GetBoughtPanel().LockAllButtons(null);
    }

    public void EnablePrimaryTurretUpgradeButton()
    {
        GetWeaponPanelsByType()[WeaponType.PrimaryTurret].GetBoughtPanel().UnlockAllButtons();
    }

    public void ShowWeaponModuleSlots()
    {
        List<WeaponPanel> allPanels = new List<WeaponPanel>(GetWeaponPanelsByType().Values);
        // The primary turret is left out, so this call never shows the primary turret's module
        // slots.
        allPanels.FindAll(x => x.GetWeaponType() != WeaponType.PrimaryTurret).ForEach(x => x.GetBoughtPanel().ShowModuleSlots());
    }

    public override void UpdatePanels(bool onlyAffordabilities = false)
    {
        base.UpdatePanels(onlyAffordabilities);
        newWeaponType = Proxy.instance.GetFirstUnboughtAffordableWeaponType();
        // The dot lights only when an affordable unbought weapon exists, differs from the last one
        // flagged and the menu is closed. For example, if weapon A already lit the dot, a later
        // update that still returns A leaves it off.
        if (newWeaponType != null && newWeaponType != lastAttentionWeapon && !IsOn())
        {
            GetAttentionDot().SetActive(true);
            lastAttentionWeapon = newWeaponType;
        }
    }

    public void OnReassembliesLoaded()
    {
        List<WeaponType> types = GetWeaponTypes();
        foreach (WeaponType type in types)
        {
            GetBoughtPanel(type).UpdateReassemblies();
        }
    }

    public void UpdateBuyMultipliers()
    {
        foreach (WeaponPanel panel in GetWeaponPanelsByType().Values)
        {
            (panel.GetBoughtPanel() as MainBoughtWeaponPanel).UpdateUpgradeButton();
        }
    }

    public int GetSlotIndexWaitingForModule()
    {
        return slotIndexWaitingForModule;
    }

    public void PrestigeReset()
    {
        foreach (WeaponPanel panel in GetWeaponPanelsByType().Values)
        {
            panel.GetBoughtPanel().ShowModuleSlotsLockedStatus();
        }
    }

    public void UpdateWeaponUpgradePrice(WeaponType weaponType)
    {
        GetWeaponPanelsByType()[weaponType].UpdateUpgradePrice();
    }

}

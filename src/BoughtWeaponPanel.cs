/*
 * Base panel that shows one bought weapon. Init caches the name text, the DPS text, the module
 * icons and the slots, and it must run before anything else. SetWeaponType then loads the
 * WeaponModel from Proxy and fills in the name, image, module icons and lock overlays.
 * FetchNumbers writes damage or DPS text and lets the tutorial hide the slots. Subclasses are
 * detected with type checks, and only MainBoughtWeaponPanel wires the upgrade button.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public abstract class BoughtWeaponPanel : IxdeniaBehaviour
{
    WeaponModel weaponModel;

    Text nameText;
    Text dpsText;

    List<ModuleIcon> moduleIcons;
    List<GameObject> moduleSlots;

    public virtual void Init()
    {

        Transform nameTransform = transform.Find("NameText");

        // If the NameText child or its Text component is missing, Init stops with a
        // UnityException.
        if (nameTransform == null)
        {
            throw new UnityException();
        }

        nameText = nameTransform.GetComponent<Text>();

        if (nameText == null)
        {
            throw new UnityException("NameText has no Text component");
        }

        dpsText = transform.Find("DPSText").GetComponent<Text>();

        moduleIcons = new List<ModuleIcon>();

        // Slot children are found by the names Slot0 to SlotN-1, where N is MAX_MODULE_COUNT, and
        // each icon starts hidden until ShowModules fills it.
        for (int i = 0; i < WeaponModel.MAX_MODULE_COUNT; i++)
        {
            ModuleIcon moduleIcon = FindGameObject("ModuleSlots/Slot" + i + "/ModuleIcon").GetComponent<ModuleIcon>();
            moduleIcons.Add(moduleIcon);

            moduleIcon.gameObject.SetActive(false);
        }

        moduleSlots = new List<GameObject>();

        for (int i = 0; i < WeaponModel.MAX_MODULE_COUNT; i++)
        {
            GameObject moduleSlot = FindGameObject("ModuleSlots/Slot" + i);
            moduleSlots.Add(moduleSlot);
        }
    }

    /// <summary>
    /// Slots up to and including the last unlocked index lose their Locked overlay, and every later
    /// slot gets it. For example, if the last unlocked index is 1 and there are 4 slots, slots 0
    /// and 1 are open and slots 2 and 3 are locked.
    /// </summary>
    public void ShowModuleSlotsLockedStatus()
    {
        for (int i = 0; i <= weaponModel.GetLastUnlockedModuleSlotIndex(); i++)
        {
            moduleSlots[i].transform.Find("Locked").gameObject.SetActive(false);
        }

        for (int i = weaponModel.GetLastUnlockedModuleSlotIndex() + 1; i < WeaponModel.MAX_MODULE_COUNT; i++)
        {
            moduleSlots[i].transform.Find("Locked").gameObject.SetActive(true);
        }
    }

    public void ShowModuleSlots()
    {
        foreach (var item in moduleSlots)
        {
            item.SetActive(true);
        }
    }

    void HideModuleSlots()
    {
        foreach (var item in moduleSlots)
        {
            item.SetActive(false);
        }
    }

    public virtual void SetWeaponType(WeaponType weaponType)
    {
        weaponModel = Proxy.instance.GetWeaponModel(weaponType);

        if (this is MainBoughtWeaponPanel)
        {
            GetButton("UpgradeButton").GetComponent<WeaponUpgradeButton>().SetWeaponModel(weaponModel);
        }

        nameText.text = WeaponsModel.GetWeaponName(weaponType);

        // The primary turret shows no module slots, although its modules and locks are still
        // applied below.
        if (weaponType == WeaponType.PrimaryTurret)
        {
            HideModuleSlots();
        }

        Sprite weaponSprite = MainWeaponsMenu.instance.GetWeaponSprite(weaponType);
        Find("WeaponImage").GetComponent<Image>().sprite = weaponSprite;

        ShowModules(weaponModel.GetModulesBySlotIndex());
        ShowModuleSlotsLockedStatus();

    }

    public void SetDps(IxdeniaNumber dps)
    {
        dpsText.text = Localization.GetText("DPS", true) + ": " + NumberConverter.Convert(dps);
    }

    public void SetPrimaryTurretDamage(IxdeniaNumber damage)
    {
        // Only the primary turret may show plain damage, and any other weapon type throws here.
        if (GetWeaponType() != WeaponType.PrimaryTurret)
        {
            throw new UnityException();
        }

        dpsText.text = Localization.GetText("DAMAGE", true) + ": " + NumberConverter.Convert(damage);
    }

    public WeaponType GetWeaponType()
    {
        return weaponModel.TYPE;
    }

    /// <summary>
    /// Slot 0 must have an entry or this throws. Each key indexes moduleIcons directly, so every
    /// key must be below MAX_MODULE_COUNT. A null module hides its icon, and any other module
    /// initializes and shows it.
    /// </summary>
    public void ShowModules(Dictionary<int, Module> modulesBySlotIndex)
    {
        if (!modulesBySlotIndex.ContainsKey(0))
        {
            throw new UnityException();
        }

        foreach (var index in modulesBySlotIndex.Keys)
        {
            ModuleIcon moduleIcon = moduleIcons[index];
            Module module = modulesBySlotIndex[index];

            if (module == null)
            {
                moduleIcon.Hide();
            }
            else
            {
                moduleIcon.Init(module);
                moduleIcon.Show();
            }
        }
    }

    public virtual void FetchNumbers()
    {
        // The primary turret shows total damage instead of DPS. The tutorial check runs after the
        // numbers are set, so it can hide slots that SetWeaponType showed.
        if (weaponModel.TYPE == WeaponType.PrimaryTurret)
        {
            SetPrimaryTurretDamage(weaponModel.GetTotalDamage());

        }
        else
        {
            SetDps(weaponModel.CalculateDps(false));
        }

        if (!TutorialManager.instance.AllowsModuleSlots())
        {
            HideModuleSlots();
        }
    }

    protected bool IsIndividual()
    {
        return this is SingleBoughtWeaponPanel;
    }

    protected WeaponModel GetWeaponModel()
    {
        return weaponModel;
    }

    public virtual void OnWeaponReassembled(int reassemblyNumber)
    {
        ShowModuleSlotsLockedStatus();
    }

    public virtual void UpdateReassemblies()
    {
        ShowModuleSlotsLockedStatus();
    }
}

/*
 * Menu that combines a fixed number of modules into one new module. Each module goes into the
 * first empty slot, and the Combine button enables once all slots are full and hold the same tier
 * below the top tier. Combining removes the slotted modules from the inventory, asks the proxy for
 * the new module, buys it and shows it in NewModuleMenu. Hiding the menu returns any modules still
 * in slots to the module lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ModuleCombiningMenu : Menu
{
    public static ModuleCombiningMenu instance;
    [SerializeField]
    public Sprite damageModuleSprite;
    [SerializeField]
    public Sprite speedModuleSprite;
    [SerializeField]
    public Sprite moneyModuleSprite;
    [SerializeField]
    public Sprite criticalDamageModuleSprite;
    
    private List<ModuleCombiningSlot> slots;

    public override void Init()
    {
        base.Init();
        slots = new List<ModuleCombiningSlot>();
        // Slots are found by the names Slot1 through SlotN, where N is
        // MODULE_COMBINING_SLOT_COUNT, and kept in that order.
        for (int i = 1; i <= GlobalConstants.MODULE_COMBINING_SLOT_COUNT; ++i)
        {
            ModuleCombiningSlot slot = Find("Slot" + i).GetComponent<ModuleCombiningSlot>();
            slots.Add(slot);
        }
        AddButtonClickListener("CombineButton", OnCombineButtonClick);
    }

    private void OnCombineButtonClick()
    {
        // The order of steps matters. Modules leave the inventory while the slots still hold them.
        // The views are then cleared with RemoveModule rather than PutModuleBack, so nothing is
        // shown again. When Hide runs, it finds every slot empty and returns nothing.
        RemoveSlottedModulesFromModel();
        Module newModule = Proxy.instance.CombineModulesToCreateNew(GetSlottedModules());
        RemoveSlottedModuleViews();
        NewModuleMenu.instance.SetModule(newModule);
        Proxy.instance.BuyModule(newModule);
        Hide();
        NewModuleMenu.instance.Show();
        WeaponsMenuForSlots.instance.Hide();
    }

    private void RemoveSlottedModulesFromModel()
    {
        // Throws if any slot is empty, so combining needs every slot filled.
        if (slots.Exists(slot => slot.IsEmpty()))
        {
            throw new UnityException();
        }
        slots.ForEach(slot => {
            Proxy.instance.RemoveModuleFromInventory(slot.GetModule());
        });
    }

    private List<Module> GetSlottedModules()
    {
        return slots.ConvertAll(x => x.GetModule());
    }

    private void RemoveSlottedModuleViews()
    {
        slots.ForEach(x => {
            if (!x.IsEmpty())
            {
                x.RemoveModule();
            }
        });
    }

    public bool IsThereEmptySlot()
    {
        return slots.Exists(x => x.IsEmpty());
    }

    private int GetFilledSlotsCount()
    {
        return slots.FindAll(x => !x.IsEmpty()).Count;
    }

    public void PutModule(Module module)
    {
        if (!IsThereEmptySlot())
        {
            throw new UnityException();
        }
        ModuleCombiningSlot emptySlot = slots.Find(x => x.IsEmpty());
        emptySlot.PutModule(module);
        // The count check runs first, so AreAllSlotsCombinable, whose GetTier throws on an empty
        // slot, runs only when every slot is filled.
        if (GetFilledSlotsCount() == GlobalConstants.MODULE_COMBINING_SLOT_COUNT && AreAllSlotsCombinable())
        {
            EnableCombineButton();
        }
    }

    private bool AreAllSlotsCombinable()
    {
        int firstModuleTier = slots[0].GetTier();
        // Every tier must match the first slot and be below MODULE_TIERS_COUNT. For example, with
        // a count of 3, three tier 2 modules pass but three tier 3 modules do not.
        return slots.TrueForAll(slot => slot.GetTier() == firstModuleTier && slot.GetTier() < GlobalConstants.MODULE_TIERS_COUNT);
    }

    private void EnableCombineButton()
    {
        GetButton("CombineButton").interactable = true;
    }

    public void DisableCombineButton()
    {
        GetButton("CombineButton").interactable = false;
    }

    public Sprite GetModuleSprite(ModuleBuff buff)
    {
        Sprite sprite;
        switch (buff)
        {
            case ModuleBuff.Damage:
                sprite = damageModuleSprite;
                break;
            case ModuleBuff.Speed:
                sprite = speedModuleSprite;
                break;
            case ModuleBuff.Money:
                sprite = moneyModuleSprite;
                break;
            case ModuleBuff.CriticalDamage:
                sprite = criticalDamageModuleSprite;
                break;
            default:
                throw new UnityException();
        }
        return sprite;
    }

    public override void Hide()
    {
        base.Hide();
        PutSlottedModulesBack();
        DisableCombineButton();
    }

    private void PutSlottedModulesBack()
    {
        slots.ForEach(x => {
            if (!x.IsEmpty())
            {
                x.PutModuleBack();
            }
        });
    }

    protected override bool HasScroll()
    {
        return false;
    }

    public override void Show()
    {
        base.Show();
        AudioManager.PlaySound(SoundEffectName.open_menu, false);
    }

}

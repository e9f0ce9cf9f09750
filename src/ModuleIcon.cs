/*
 * Icon for a module attached to a weapon slot. Init sets its tooltip, tier and scope text and the
 * one visible buff image. A click hides the modules menu and opens WeaponModuleMenu for this
 * module, weapon and slot.
 */
using UnityEngine;

public class ModuleIcon : IxdeniaBehaviour
{
    public GameObject buffImages;
    private GameObject locked;

    public void Init(Module module)
    {
        string tooltipText = module.GetDescription();
        IxdeniaButton button = this.GetComponent<IxdeniaButton>();
        button.tooltipText = tooltipText;
        ModuleItem.SetViewTierAndScope(transform, module);
        SetBuffImage(module.BUFF);
        GetComponent<IxdeniaButton>().onClick.AddListener((() =>
        {
            WeaponPanel.DeselectWaitingSlot();
            ModulesMenu.instance.Hide();
            // Weapon and slot are set before the module and before Show, so the menu already has
            // them when it opens.
            WeaponModuleMenu.instance.SetWeaponTypeAndSlot(GetWeaponType(), GetSlotIndex());
            WeaponModuleMenu.instance.SetModule(module);
            WeaponModuleMenu.instance.Show();
        }));
        ModuleMenu.SetScopeTextColor(GetText("ScopeText"), module.BUFF);
    }

    private WeaponType GetWeaponType()
    {
        // Depends on the BoughtWeaponPanel sitting exactly three levels above this icon in the
        // hierarchy.
        return transform.parent.parent.parent.GetComponent<BoughtWeaponPanel>().GetWeaponType();
    }

    private void SetBuffImage(ModuleBuff aBuff)
    {
        buffImages.SetActive(true);
        foreach (ModuleBuff buff in System.Enum.GetValues(typeof(ModuleBuff)))
        {
            // Every ModuleBuff value needs a child named after it, and a missing one throws; only
            // the child that matches aBuff stays active.
            Transform buffChild = buffImages.transform.Find(buff.ToString());
            if (buffChild == null)
            {
                throw new UnityException("no buff image " + buff);
            }
            buffChild.gameObject.SetActive(buff == aBuff);
        }
    }

    private int GetSlotIndex()
    {
        return ModuleSlotBackground.GetSlotIndex(transform.parent.name);
    }

}

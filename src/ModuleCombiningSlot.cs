/*
 * One combining slot that holds at most one module and its view. Clicking a filled slot returns
 * the module to the module lists and disables the menu's Combine button, because the set is no
 * longer full.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModuleCombiningSlot : IxdeniaBehaviour
{
    private Module module;
    private GameObject moduleView;

    void Start()
    {
        moduleView = FindGameObject("ModuleView");
        moduleView.SetActive(false);
        GetComponent<IxdeniaButton>().onClick.AddListener((() =>
        {
            if (!IsEmpty())
            {
                PutModuleBack();
                ModuleCombiningMenu.instance.DisableCombineButton();
            }
        }));
    }

    public void PutModule(Module module)
    {
        this.module = module;
        Image image = moduleView.transform.Find("Image").GetComponent<Image>();
        // Start must have run first, because moduleView is found there; the image is the menu's
        // sprite for this buff.
        image.sprite = ModuleCombiningMenu.instance.GetModuleSprite(module.BUFF);
        ModuleItem.SetViewTierAndScope(Find("ModuleView"), module);
        moduleView.SetActive(true);
        ModuleMenu.SetScopeTextColor(GetText("ModuleView/ScopeText"), module.BUFF);
    }

    public void PutModuleBack()
    {
        // Both module menus show the module again before the slot is cleared, because the module
        // field is still read here.
        ModulesMenu.instance.ShowModule(module);
        WeaponModulesMenu.instance.ShowModule(module);
        RemoveModule();
    }

    public void RemoveModule()
    {
        module = null;
        moduleView.SetActive(false);
    }

    public bool IsEmpty()
    {
        return module == null;
    }

    public int GetTier()
    {
        if (module == null)
        {
            throw new UnityException();
        }
        else
        {
            return module.TIER;
        }
    }

    public Module GetModule()
    {
        return module;
    }

}

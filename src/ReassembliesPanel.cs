/*
 * Holds one icon for each reassembly number of the weapon in its parent BoughtWeaponPanel, and
 * shows only the bought ones. Init must run before UpdatePanel or Reset.
 */
using System.Collections.Generic;
using UnityEngine;

public class ReassembliesPanel : IxdeniaBehaviour
{
    private List<GameObject> reassemblies;

    public void Init(WeaponType weaponType)
    {
        reassemblies = new List<GameObject>();
        // Index 0 holds null so that list indices match reassembly numbers, which start at 1.
        // Reset skips that entry.
        reassemblies.Add(null);

        for (int i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
        {
            // Children must be named Reassembly1 through ReassemblyN. Each icon gets its weapon
            // type from the parent panel through GetWeaponType.
            var reassemblyButton = FindGameObject("Reassembly" + i);
            reassemblies.Add(reassemblyButton);
            reassemblyButton.GetComponent<ReassemblyIcon>().Init(GetWeaponType(), i);
        }

        UpdatePanel();
    }

    public void UpdatePanel()
    {
        for (int i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
        {
            var reassemblyButton = reassemblies[i];
            reassemblyButton.GetComponent<ReassemblyIcon>().mUpdate();
        }
    }

    private WeaponType GetWeaponType()
    {
        // Throws unless the direct parent has a BoughtWeaponPanel.
        if (transform.parent.GetComponent<BoughtWeaponPanel>() == null)
        {
            throw new UnityException("parent doesn't have a BoughtWeaponPanel");
        }
        return transform.parent.GetComponent<BoughtWeaponPanel>().GetWeaponType();
    }

    /// <summary>
    /// Deactivates every icon. The next UpdatePanel turns the bought ones back on.
    /// </summary>
    public void Reset()
    {
        foreach (var reassembliy in reassemblies)
        {
            if (reassembliy != null)
            {
                reassembliy.SetActive(false);
            }
        }
    }
}

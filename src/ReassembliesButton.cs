/*
 * A button that shows a tooltip listing the reassemblies bought for its weapon type. Init must set
 * that type before the first click.
 */
using UnityEngine;

public class ReassembliesButton : IxdeniaButton
{
    private WeaponType weaponType;

    void Awake()
    {
        onClick.AddListener(() =>
        {
            ShowTooltipWithListOfBoughtReassemblies();
        });
    }

    private void ShowTooltipWithListOfBoughtReassemblies()
    {
        var text = string.Empty;
        // Reassembly numbers run from 1 to REASSEMBLIES_COUNT inclusive. A bought entry gets a
        // newline after it unless its number equals the count.
        for (var i = 1; i <= ModelConfiguration.data.REASSEMBLIES_COUNT; i++)
        {
            if (Proxy.instance.HasReassembly(weaponType, i))
            {
                text += Proxy.instance.GetReassemblyDescription(weaponType, i);
                if (i < ModelConfiguration.data.REASSEMBLIES_COUNT)
                {
                    text += "\n";
                }
            }
        }
        // If nothing is bought, no tooltip is shown.
        if (text != string.Empty)
        {
            TooltipController.AddTooltip(text, true, this.gameObject);
        }
    }

    public void Init(WeaponType weaponType)
    {
        this.weaponType = weaponType;
    }
}

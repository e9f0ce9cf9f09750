/*
 * An icon for one reassembly number of one weapon type. mUpdate sets its sprite by that number and
 * shows the icon only when that reassembly is bought.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReassemblyIcon : Button
{
    private WeaponType weaponType;
    private int number;

    public void Init(WeaponType weaponType, int number)
    {      
        this.weaponType = weaponType;
        this.number = number;
    }

    public void mUpdate()
    {
        var icon = transform.Find("Icon");
        // The sprite list is indexed by reassembly number, so it needs an entry at every number
        // from 1 up to the count.
        icon.GetComponent<Image>().sprite = MainWeaponsMenu.instance.reassemblyIconSprites[number];
        var hasReassembly = Proxy.instance.HasReassembly(weaponType, number);
        gameObject.SetActive(hasReassembly);
    }
}

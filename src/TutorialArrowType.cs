/*
 * The nine user interface targets a tutorial arrow can point at, numbered 0 to 8 in declared
 * order.
 */
using UnityEngine;

public enum TutorialArrowType
{
    MainWeaponsMenu,
    SecondWeapon, 
    ModulesButton,
    BuyButton,
    SmallModuleBuyButton, 
    Module,
    AttachToWeaponButton,
    FreedomFightersButton,
    BoostsButton
}

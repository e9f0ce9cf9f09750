/*
 * A clickable ship slot that holds at most one Weapon, shows that weapon on a linked module
 * graphic, and routes clicks according to the placement state held by WeaponSlotsManager and
 * Proxy. Init must run before a weapon is placed, because it finds the paired module graphic from
 * the slot's own GameObject name. A click does one of four things, in this order of priority: it
 * reports an empty slot, swaps the held weapon with the one waiting to be placed, attaches a
 * waiting module, or opens the weapon menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponSlot : IxdeniaBehaviour {

	private ModuleShipGraphic moduleShipGraphic;
    private Weapon weapon;
    private bool isLocked = false;

    public float radius = 0.5f;

    private int index = -1;

    public void Init() {
        // The second space-separated token of this object's name picks the module slot. A name
        // whose second token is 3 maps to "ModuleSlot 3" under Model/Modules of the grandparent
        // transform.
        string[] split = this.name.Split(' ');
        string moduleSlotName = "ModuleSlot " + split[1];
        Transform moduleSlot = this.transform.parent.parent.Find("Model/Modules/" + moduleSlotName);
        if(moduleSlot == null) {
            throw new UnityException();
        }
        if(moduleSlot.GetChild(0) == null) {
            throw new UnityException();
        }
        moduleShipGraphic = moduleSlot.GetChild(0).GetComponent<ModuleShipGraphic>();
        if (moduleShipGraphic == null) {
            throw new UnityException("NULL");
        }
    }

    public List<WeaponSlot> GetAdjacentSlots() {
        return WeaponSlotsManager.instance.GetAdjacentSlots(this);
    }

    public static bool AreSlotsInteractable() {
        return !CheatsBar.instance.IsOn() && !ModuleCombiningMenu.instance.IsOn();
    }

    WeaponType GetWeaponType() {
        return GetWeapon().GetWeaponType();
    }

    bool DoesWeaponHaveEmptyModuleSlot() {
        WeaponModel weaponModel = Proxy.instance.GetWeaponModel(GetWeaponType());
        return weaponModel.HasEmptyModuleSlot();
    }

    /// <summary>
    /// The order matters. If the waiting weapon were set here first, GetWeapon would then return
    /// it, and that same weapon would be sent to its own old slot.
    /// </summary>
    void SwapWeapons(WeaponType weaponType) {
        MoveThisWeaponToOtherWeaponsSlot(weaponType);
        MoveOtherWeaponToThisSlot(weaponType);
        
        AudioManager.PlaySound(SoundEffectName.move_weapon);
    }

    void MoveThisWeaponToOtherWeaponsSlot(WeaponType otherWeaponType) {
        Weapon otherWeapon = WeaponManager.instance.GetWeapon(otherWeaponType);
        var otherSlot = otherWeapon.GetSlot();
        // isFirstPlace false suppresses the placement sounds, and SwapWeapons plays a single move
        // sound afterwards.
        otherSlot.SetAndPlaceWeapon(GetWeapon(), isFirstPlace: false);
        weapon = null;
    }

    void MoveOtherWeaponToThisSlot(WeaponType otherWeaponType) {

        Weapon otherWeapon = WeaponManager.instance.GetWeapon(otherWeaponType);
        SetAndPlaceWeapon(otherWeapon, isFirstPlace: false);
    }

    public void SetAndPlaceWeapon(Weapon weapon, bool isFirstPlace) {

        // The field is assigned before the null check, so passing null empties the slot and clears
        // the module display.
        this.weapon = weapon;
        if(this.weapon == null) {
            if(moduleShipGraphic == null) {
                throw new UnityException("moduleShipGraphic is null in slot " + transform.name + ", grandchild of " + transform.parent.parent.name);
            }
            moduleShipGraphic.ShowWeaponModules(null);
        } else {
            weapon.transform.position = this.transform.position;
            // The weapon keeps a reference back to its slot, which swaps use to find where another
            // weapon sits.
            weapon.SetSlot(this);
            if(moduleShipGraphic == null) {
                throw new UnityException("WeaponSlot " + this.name + " has null moduleShipGraphic");
            }
            moduleShipGraphic.ShowWeaponModules(weapon.GetModel());

            if (isFirstPlace) {
                AudioManager.PlaySound(SoundEffectName.move_weapon);
                AudioManager.PlaySound(weapon.GetPlaceSound());
            }
        }
    }

    public Weapon GetWeapon() {
        return weapon;
    }

    public ModuleShipGraphic GetModuleShipGraphic() {
        return moduleShipGraphic;
    }

    public void OnMouseUp() {

        // Clicks that fail the CloseClick check or land on UI do nothing.
        if (!CloseClick.IsValidClick()) {
            return;
        }
        if (IxdeniaEventSystem.IsPointerOverUI()) {
            return;
        }

        // Locked slots, or any slot while the cheats bar or module combining menu is on, ignore
        // clicks.
        if (AreSlotsInteractable() && !isLocked) {
            if (this.weapon == null) {
                WeaponSlotsManager.instance.EmptySlotGotClicked(this);
            } 
            else if (WeaponSlotsManager.instance.IsWaitingToMoveWeapon()) {
                // If the types match, the waiting weapon is this slot's own weapon, so nothing
                // moves, but the waiting state still ends below.
                if(WeaponSlotsManager.instance.GetTypeOfWeaponToPlace() != GetWeapon().GetWeaponType()) {
                    SwapWeapons(WeaponSlotsManager.instance.GetTypeOfWeaponToPlace());
                } else {
                    //Trying to put the weapon back to its place
                }
                WeaponSlotsManager.instance.StopWaitingToPlaceWeapon();
                InstructionsSign.instance.Hide();
                Proxy.instance.WeaponPlaced();
            } 
            else if (Proxy.instance.IsWaitingToAttachModule()) {
                // If the weapon has no empty module slot, the click does nothing and the module
                // keeps waiting.
                if (DoesWeaponHaveEmptyModuleSlot()) {
					Proxy.instance.PutWaitingModuleInWeapon(GetWeaponType());
                    InstructionsSign.instance.Hide();
                    Proxy.instance.StopWaitingToAttachModule();
                }                
            }
            else {
                WeaponMenu.instance.SetWeaponType(weapon.GetWeaponType());
                // With the menu already open, only the type changes and a tap sound plays, so the
                // panel is not toggled closed.
                if(WeaponMenu.instance.IsOn()) {
                    AudioManager.PlaySound(SoundEffectName.button_tap);
                } else {
                    SlideUpPanel.instance.ToggleIfAble(WeaponMenu.instance);
                }
                WeaponBrackets.instance.ShowOnWeaponSlot(this);
            }
        }
    }
    public void Lock() {
        isLocked = true;
    }
    public void Unlock() {
        isLocked = false;
    }
    public int GetIndex() {
        if(index == -1) {
            // Parsed once and cached, with -1 meaning not yet parsed. A name containing "(4)"
            // gives 4, and a name without parentheses makes the parse throw.
            index = int.Parse(this.name.Split('(')[1].Split(')')[0]);
        }
        return index;
    }
}

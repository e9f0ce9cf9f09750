/*
 * Owns the weapon slots of the current helicarrier. AfterLoadingField groups the slots into trios
 * that define adjacency and initialises each slot. A small state machine, set by SetWeaponToCreate
 * or SetWeaponToMove, decides what a click on an empty slot does. Slots are found by their
 * "WeaponSlot (n)" names, either in the slots list or among this object's children, and missing
 * names throw. lastClickedSlot, recorded on each click, is the target for buying, moving and
 * placing weapons.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponSlotsManager : MonoBehaviour
{

    public static WeaponSlotsManager instance;

    public List<WeaponSlot> slots;
    public List<List<WeaponSlot>> slotGroups;
    public GameObject primaryTurretSpawnPoint;

    WeaponType typeOfWeaponToPlace;

    State state;

    WeaponSlot lastClickedSlot;



    /// <summary>
    /// Needs to be called after creating the Helicarrier instance
    /// </summary>
    /// <param name="helicarrierLevel"></param>
    public void AfterLoadingField(int helicarrierLevel)
    {
        slotGroups = new List<List<WeaponSlot>>();

        // I recently created a special helicarrier level which requires an special way of creating trios for the last group. Here I create the trios for the regular helicarriers ones
        int slotCount = GetTrioGroupedSlotCount(helicarrierLevel);
        // Integer division drops any remainder: a count of 10 gives 3 trios, and slot 9 belongs to
        // none. Trio i holds slots 3i to 3i+2, e.g. trio 2 is slots 6, 7 and 8, and a missing slot
        // name makes FindSlotByName throw.
        int groupCount = slotCount / 3;
        for (int i = 0; i < groupCount; i++)
        {
            List<WeaponSlot> trio = CreateSlotTrio(i);
            slotGroups.Add(trio);
            if (trio == null)
            {
                throw new UnityException();
            }
        }
        // Now create the exception
        if (helicarrierLevel == 7)
        {
            // Level 7 groups 24 slots as trios and adds slots 24 and 25 as a ninth group at index
            // 8. That is where GetSlotGroup's index / 3 sends both of them.
            List<WeaponSlot> lastHelicarrierSlotDuo = CreateLastHelicarrierSlotDuo();
            if (lastHelicarrierSlotDuo == null)
            {
                throw new UnityException();
            }
            slotGroups.Add(lastHelicarrierSlotDuo);
        }

        state = State.NotWaiting;
        InitSlots(helicarrierLevel);
    }

    void InitSlots(int helicarrierLevel)
    {
        int slotCount = HelicarrierManager.GetHelicarrierSlotCount(helicarrierLevel);
        for (int i = 0; i < slotCount; i++)
        {
            string slotName = "WeaponSlot (" + i + ")";
            // Transform.Find looks only at direct children by exact name. A missing child leaves
            // slotTransform null, and GetComponent then throws.
            Transform slotTransform = this.transform.Find(slotName);
            WeaponSlot slot = slotTransform.GetComponent<WeaponSlot>();
            slot.Init();
        }
    }

    static int GetTrioGroupedSlotCount(int helicarrierLevel)
    {
        // Level 7 is upside down for sorting purpouses
        return helicarrierLevel == 7 ? 24 : HelicarrierManager.GetHelicarrierSlotCount(helicarrierLevel); 
    }

    List<WeaponSlot> CreateSlotTrio(int trioIndex)
    {
        List<WeaponSlot> trio = new List<WeaponSlot>();

        int firstSlotIndex = trioIndex * 3;
        for (int i = firstSlotIndex; i <= firstSlotIndex + 2; i++)
        {
            trio.Add(GetSlot(i));
        }

        return trio;
    }

    /// <summary>
    /// Even though the last group has two slots, I force them to be treated as trios for the other sorting purposes
    /// </summary>
    /// <returns></returns>
    List<WeaponSlot> CreateLastHelicarrierSlotDuo()
    {
        var duo = new List<WeaponSlot>();
        duo.Add(FindSlotByName("WeaponSlot (24)"));
        duo.Add(FindSlotByName("WeaponSlot (25)"));
        return duo;
    }
    /// <summary>
    /// Gets the slot with the specified index. Does not work for the last helicarrier (no slot 24 in the trio leg)
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    WeaponSlot GetSlot(int index)
    {
        return FindSlotByName("WeaponSlot (" + index + ")");
    }

    public void EmptySlotGotClicked(WeaponSlot slot)
    {
        lastClickedSlot = slot;

        // The slot is recorded first because both branches act on lastClickedSlot.
        // Proxy.WeaponPlaced is called after either branch, whether or not the slot was free. With
        // no pending placement and no module waiting to attach, the click opens the weapons menu,
        // closing the slide-up panel first if it is open.
        if (state == State.WaitingToCreateWeapon)
        {
            BuyAndPlaceWeapon(typeOfWeaponToPlace);
            Proxy.instance.WeaponPlaced();
        }
        else if (state == State.WaitingToMoveWeapon)
        {
            MoveWeapon(typeOfWeaponToPlace);
            Proxy.instance.WeaponPlaced();
        }
        else if (!Proxy.instance.IsWaitingToAttachModule())
        {
            if (SlideUpPanel.instance.IsOpened())
            {
                SlideUpPanel.instance.CloseAndMoveFieldDown();
            }
            WeaponsMenuForSlots.instance.Show();
        }
    }

    void MoveWeapon(WeaponType weaponType)
    {
        // This acts only on an empty slot, and the old slot is cleared before the weapon is placed
        // in the new one. If the slot is occupied, nothing happens and state stays
        // WaitingToMoveWeapon.
        if (lastClickedSlot.GetWeapon() == null)
        {
            Weapon weapon = WeaponManager.instance.GetWeapon(weaponType);
            weapon.GetSlot().SetAndPlaceWeapon(null, false);
            lastClickedSlot.SetAndPlaceWeapon(weapon, false);
            state = State.NotWaiting;
            Proxy.instance.OnWeaponPlaced(weaponType);
            InstructionsSign.instance.Hide();

			AudioManager.PlaySound(SoundEffectName.move_weapon);
		}
	}

    public bool BuyAndPlaceWeapon(WeaponType weaponType)
    {
        // Returns false without changing state when the slot is occupied. On success the weapon is
        // created and placed with the second flag true (moves pass false) and the state is reset.
        // The proxy, instructions sign and menu panels are then updated.
        bool canPlaceWeapon = lastClickedSlot.GetWeapon() == null;
        if (canPlaceWeapon)
        {
            Weapon weapon = WeaponManager.instance.CreateWeapon(weaponType);
            lastClickedSlot.SetAndPlaceWeapon(weapon, true);
            state = State.NotWaiting;
            Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(weaponType, true);
            Proxy.instance.OnWeaponPlaced(weaponType);
            InstructionsSign.instance.Hide();
            WeaponsMenuForSlots.instance.UpdatePanels(false);
            return true;
        }
        else
        {
            return false;
        }
    }

    public void ShowWeaponModules(WeaponModel weaponModel)
    {
        GetWeaponSlot(weaponModel.TYPE).GetModuleShipGraphic().ShowWeaponModules(weaponModel);
    }

    public void MoveWeaponToLastClickedSlot(WeaponType weaponType)
    {
        // This is the same move as MoveWeapon, but it leaves state and the instructions sign
        // unchanged.
        if (lastClickedSlot.GetWeapon() == null)
        {
            Weapon weapon = WeaponManager.instance.GetWeapon(weaponType);
            weapon.GetSlot().SetAndPlaceWeapon(null, false);
            lastClickedSlot.SetAndPlaceWeapon(weapon, false);
            Proxy.instance.OnWeaponPlaced(weaponType);

			AudioManager.PlaySound(SoundEffectName.move_weapon);
		}
	}

    /// <summary>
    /// Save the arguments as private variables, to be used when an slot is pressed
    /// </summary>
    /// <param name="weaponType"></param>
    public void SetWeaponToCreate(WeaponType weaponType)
    {
        // Only one pending placement is held: a later call to this or to SetWeaponToMove replaces
        // both the type and the mode.
        typeOfWeaponToPlace = weaponType;
        state = State.WaitingToCreateWeapon;
    }

    public void SetWeaponToMove(WeaponType weaponType)
    {
        typeOfWeaponToPlace = weaponType;
        state = State.WaitingToMoveWeapon;
    }

    public bool IsWaitingToMoveWeapon()
    {
        return state == State.WaitingToMoveWeapon;
    }

    public void StopWaitingToPlaceWeapon()
    {
        state = State.NotWaiting;
    }

    public WeaponType GetTypeOfWeaponToPlace()
    {
        return typeOfWeaponToPlace;
    }

    public void LockAllSlots()
    {
        foreach (WeaponSlot slot in slots) slot.Lock();
    }

    public void UnlockAllSlots()
    {
        foreach (WeaponSlot slot in slots) slot.Unlock();
    }

    public void PrestigeReset()
    {
        foreach (WeaponSlot slot in slots)
        {
            slot.SetAndPlaceWeapon(null, false);
        }
    }

    /// <summary>
    /// Returns null if the weapon is not placed in the helicarrier
    /// </summary>
    /// <param name="weaponType"></param>
    /// <returns></returns>
    public WeaponSlot GetWeaponSlot(WeaponType weaponType)
    {
        Weapon w = WeaponManager.instance.GetWeapon(weaponType);
        return w.GetSlot();
    }

    public List<WeaponSlot> GetAdjacentSlots(WeaponSlot slot)
    {
        // Copies the slot's group and removes the slot itself, so a trio yields two neighbours and
        // a level 7 duo yields one. Changing the result leaves slotGroups unchanged.
        List<WeaponSlot> adjacents = new List<WeaponSlot>(GetSlotGroup(slot));
        adjacents.Remove(slot);
        return adjacents;
    }

    List<WeaponSlot> GetSlotGroup(WeaponSlot slot)
    {
        int index = slot.GetIndex();
        return GetSlotGroup(index);
    }

    List<WeaponSlot> GetSlotGroup(int slotIndex)
    {
        // Slot 7 gives group 2. This throws if AfterLoadingField has not built slotGroups yet.
        int groupIndex = slotIndex / 3;
        if (slotGroups == null)
        {
            throw new UnityException();
        }
        return slotGroups[groupIndex];
    }

    

    public WeaponSlot FindSlotByName(string slotName)
    {
        if(slotName == null)
        {
            throw new UnityException("slotName is null");
        }

        // Matches the first list entry whose GameObject name equals slotName exactly.
        WeaponSlot slot = slots.Find(x => x.name == slotName);
        if (slot == null)
        {
            throw new UnityException("Couldn't find slot with name " + slotName);
        }
        return slot;
    }

    public GameObject GetPrimaryTurretSpawnPoint()
    {
        return primaryTurretSpawnPoint;
    }
}

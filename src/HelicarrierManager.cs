using UnityEngine;


public class HelicarrierManager : IxdeniaBehaviour
{
    public Color criticalColor;
    public Color damageColor;
    public Color moneyColor;
    public Color speedColor;

    public static HelicarrierManager instance;

    GameObject currentHelicarrier;
    int currentHelicarrierLevel;


    public static int GetHelicarrierSlotCount(int helicarrierLevel)
    {
        // Slot count per level comes from configuration keys named
        // HELICARRIER_LEVEL_<n>_SLOT_COUNT.
        int slotCount = ModelConfiguration.data.GetValueByName<int>("HELICARRIER_LEVEL_" + helicarrierLevel + "_SLOT_COUNT");
        return slotCount;
    }

    public void AfterLoadingField()
    {
        CreateHelicarrier(StorageManager.data.helicarrierLevel);
    }

    public void UpgradeHelicarrier()
    {
        int currentLevel = GetCurrentHelicarrierLevel();
        int nextLevel = currentLevel + 1;

        Destroy(currentHelicarrier);
        CreateHelicarrier(nextLevel);

        // The new helicarrier carries its own WeaponSlotsManager, so the singleton is re-pointed
        // before slots are rebuilt and weapons are moved into them. It is taken from the new
        // helicarrier, since the old one is only destroyed at the end of the frame.
        WeaponSlotsManager.instance = currentHelicarrier.GetComponentInChildren<WeaponSlotsManager>();
        WeaponSlotsManager.instance.AfterLoadingField(nextLevel);

        if (GetCurrentHelicarrierLevel() == 2 || GetCurrentHelicarrierLevel() == 3)
        {
            WeaponManager.instance.DestroyAndCreatePrimaryTurret(); // Otherwise it will not be spawned where it should
        }
        else
        {
            MovePrimaryTurretToNewSpawnPoint();
        }

        MoveAllNonPrimaryWeaponsToNewSlots();
    }


    void MovePrimaryTurretToNewSpawnPoint()
    {
        WeaponManager.instance.MovePrimaryTurretToSpawnPoint(WeaponManager.instance.GetWeapon(WeaponType.PrimaryTurret).transform);
    }

    void MoveAllNonPrimaryWeaponsToNewSlots()
    {
        foreach (WeaponType weaponType in WeaponsModel.GetWeaponTypesArray()) // using this iteration method 'cause I need to just move some weapons, not all of them
        {
            WeaponModel weaponModel = Proxy.instance.GetWeaponModel(weaponType);
            // Only weapons already owned (level > 0) are re-placed. A placed weapon without a slot
            // name is treated as an error.
            if (weaponType != WeaponType.PrimaryTurret && weaponModel.GetLevel() > 0)
            {
                string slotName = WeaponManager.instance.GetWeaponSlotName(weaponType);
                if (slotName == null)
                {
                    throw new UnityException();
                }
                WeaponManager.instance.PutWeaponInSlot(weaponType, slotName);
            }
        }
    }




    public int GetCurrentHelicarrierLevel()
    {
        // The level is parsed from the instance name "HelicarrierLevel<n>(Clone)". Renaming the
        // prefab or the instance breaks this.
        string[] strings = currentHelicarrier.name.Split(new string[] { "HelicarrierLevel", "(Clone)" }, System.StringSplitOptions.None);
        string levelText = strings[1];
        return int.Parse(levelText);
    }

    /// <summary>
    /// Creates the helicarrier for the stored level
    /// </summary>
    public void LoadHelicarrier()
    {
        CreateHelicarrier(StorageManager.data.helicarrierLevel);
    }

    void CreateHelicarrier(int level)
    {
        currentHelicarrier = Instantiate(PrefabManager.instance.GetPrefab("HelicarrierLevel" + level));
		FieldTapNotifier.instance.ChangeFieldTapArea(level);// When creating an helicarrier the notifier area may change
    }

    public bool IsThereAnyEmptyWeaponSlot()
    {
        return WeaponManager.instance.GetNonPrimaryWeaponCount() < GetHelicarrierSlotCount(StorageManager.data.helicarrierLevel);
    }
}

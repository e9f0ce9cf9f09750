/*
 * Plays weapon tasks in the real scene: buying and placing, upgrading with the buy multiplier,
 * reassembly, the weapon menu, moving and swapping, and the helicarrier upgrade. It also plays
 * refusals when money or prisoners run short. StartGame writes a save past the tutorials, applies
 * setUp, starts the game and then sets the money. Prices are checked by formatting the money
 * actually spent with NumberConverter and comparing it with the price text.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Weapons: buy and place, upgrade with the buy multiplier, reassembly, inspect, move and swap, helicarrier upgrade.
/// </summary>
public class WeaponJobTests
{
	/// <summary>
	/// Scene paths of the weapons menu panels, the primary turret's bought panel in it, and the
	/// weapon slots of the level-1 helicarrier.
	/// </summary>
	const string Panels = "HUD/SlideUpPanel/MainWeaponsMenu/ScrollView/ScrollContent/";
	const string Turret = Panels + "PrimaryTurret/BoughtPanel/";
	const string Slots = "HelicarrierLevel1(Clone)/WeaponSlots/";

	/// <summary>A game past the tutorials, set up by setUp in its save, with the given money.</summary>
	static void StartGame(IxdeniaNumber money, Action<StorageData> setUp = null)
	{
		// Each call takes a new save folder, so a second StartGame in one test starts over from a
		// cleared save.
		string folder = Play.NewSaveFolder();
		Application.persistentDataPath = folder;
		StorageManager.Clear();
		StorageManager.data.tutorialState = TutorialStorageState.AllDone;
		StorageManager.data.gdprAgreed = true;
		setUp?.Invoke(StorageManager.data);
		StorageManager.Store();
		Play.Start(folder);
		// Start errors are checked before the money is set. The money is set after start through
		// SetPostOfflineMoney, not in the save. Callers pass plain ints such as 100, so
		// IxdeniaNumber converts implicitly from int.
		Play.NoErrors();
		Model.instance.SetPostOfflineMoney(money);
	}

	static void Place(StorageData data, WeaponType type, int slot)
	{
		// Level 1 with empty modules, no reassembly, no kills and no damage, in "WeaponSlot (n)".
		data.weaponStorablesByType[type] = new WeaponStorable(1, WeaponModel.GetEmptyModulesBySlotIndex(), "WeaponSlot (" + slot + ")", false, 0, 0);
	}

	static string Text(string path)
	{
		return Engine.Find(path).GetComponent<Text>().text;
	}

	static IxdeniaNumber Money()
	{
		return Model.instance.GetMoney();
	}

	static WeaponModel Weapon(WeaponType type)
	{
		return Model.instance.GetWeaponModel(type);
	}

	static WeaponType? InSlot(int slot)
	{
		Weapon weapon = WeaponSlotsManager.instance.FindSlotByName("WeaponSlot (" + slot + ")").GetWeapon();
		// Gives null when the slot holds no weapon.
		return weapon == null ? (WeaponType?)null : weapon.GetWeaponType();
	}

	[Fact]
	public void BuyAWeaponInTheWeaponsMenuAndPlaceItOnASlot()
	{
		StartGame(100);
		Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1");
		string price = Text(Panels + "MachineGun/UnboughtPanel/BuyButton/Text");

		// Empty output means both the Buy click and the slot tap found their targets.
		Assert.Equal("", Play.Do("click " + Panels + "MachineGun/UnboughtPanel/BuyButton", "tap " + Slots + "WeaponSlot (0)"));

		// The price text must equal the formatted money spent: 100 minus what is left.
		Assert.Equal(price, NumberConverter.Convert(new IxdeniaNumber(100) - Money()));
		Assert.Equal(WeaponType.MachineGun, InSlot(0));
		Assert.Equal(1, Weapon(WeaponType.MachineGun).GetLevel());
		Play.NoErrors();

		// The last free slot can be bought for with a drone flying: drones take no slot.
		StartGame(new IxdeniaNumber("1e6"), data =>
		{
			// Slots 1 to 5 are filled and a drone is owned, yet the purchase must still reach slot
			// 0.
			data.isStoreItemBought[StoreItemType.ReaperDrone] = true;
			WeaponType[] placed = { WeaponType.PlasmaRepeater, WeaponType.Howitzer, WeaponType.RocketLauncher, WeaponType.MagneticFlak, WeaponType.EMP };
			for (int i = 0; i < placed.Length; i++) Place(data, placed[i], i + 1);
		});
		Assert.Equal("", Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1", "click " + Panels + "MachineGun/UnboughtPanel/BuyButton", "tap " + Slots + "WeaponSlot (0)"));
		Assert.Equal(WeaponType.MachineGun, InSlot(0));
		Play.NoErrors();
	}

	[Fact]
	public void UpgradeWithTheGeneralBuyMultiplierBuysThatManyLevels()
	{
		StartGame(new IxdeniaNumber("1e9"));
		Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1", "click HUD/SlideUpPanel/MainWeaponsMenu/BuyMultiplierButton");
		// One click shows x10, and the turret's upgrade button offers 10 levels.
		Assert.Equal("x10", Text("HUD/SlideUpPanel/MainWeaponsMenu/BuyMultiplierButton/MultiplierText"));
		Assert.Equal("Lvl +10", Text(Turret + "UpgradeButton/Title"));
		IxdeniaNumber before = Money();
		string price = Text(Turret + "UpgradeButton/Price");

		Play.Do("click " + Turret + "UpgradeButton");

		// Level 1 plus 10 gives 11, and the money spent matches the price shown.
		Assert.Equal(11, Weapon(WeaponType.PrimaryTurret).GetLevel());
		Assert.Equal(price, NumberConverter.Convert(before - Money()));
		Assert.Equal("Lvl 11", Text(Turret + "LevelText"));

		// x25, x50, x100, x500, x1000, then MAX: as many levels as the money buys.
		for (int i = 0; i < 6; i++) Play.Do("click HUD/SlideUpPanel/MainWeaponsMenu/BuyMultiplierButton");
		Assert.Equal(Localization.GetText("BUY_MAX"), Text("HUD/SlideUpPanel/MainWeaponsMenu/BuyMultiplierButton/MultiplierText"));
		// The number of levels MAX will buy is read from the title after the '+'.
		int levels = int.Parse(Text(Turret + "UpgradeButton/Title").Split('+')[1]);
		before = Money();
		price = Text(Turret + "UpgradeButton/Price");

		Play.Do("click " + Turret + "UpgradeButton");

		Assert.Equal(11 + levels, Weapon(WeaponType.PrimaryTurret).GetLevel());
		Assert.Equal(price, NumberConverter.Convert(before - Money()));
		// After a MAX purchase, the money left cannot cover one more level.
		Assert.True(Weapon(WeaponType.PrimaryTurret).CalculateNextUpgradePrice(false) > Money());
		// Each reassembly passed on the way is bought, one at the level reached waits for its purchase.
		for (int stage = 1; stage <= ModelConfiguration.data.REASSEMBLIES_COUNT; stage++)
		{
			int level = ReassembliesConfiguration.data.GetInt("LevelRequirement", "R" + stage);
			if (level <= 11 + levels)
			{
				// Example: with 11 + levels = 60, a reassembly at 50 must be bought and one at 60
				// must not. Reassemblies above 60 are not checked.
				Assert.Equal(level < 11 + levels, Model.instance.GetReassembliesModel().IsReassemblyBought(WeaponType.PrimaryTurret, level));
			}
		}
		Play.NoErrors();
	}

	[Fact]
	public void ReassembleAWeaponAtItsReassemblyLevel()
	{
		// At level 10 with 1000 money, the turret's upgrade button offers a reassembly instead of
		// a level.
		StartGame(1000, data => data.weaponStorablesByType[WeaponType.PrimaryTurret].level = 10);
		IxdeniaNumber damage = Weapon(WeaponType.PrimaryTurret).GetTotalDamage();
		Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1");
		Assert.Equal(Localization.GetText("REASSEMBLE"), Text(Turret + "UpgradeButton/Title"));
		Assert.Equal("Damage x2", Text(Turret + "UpgradeButton/ReassembleDescription"));
		string price = Text(Turret + "UpgradeButton/Price");

		Play.Do("click " + Turret + "UpgradeButton");

		// Reassembling keeps level 10, marks the reassembly bought and doubles the total damage.
		// The damage is compared as formatted text.
		Assert.Equal(10, Weapon(WeaponType.PrimaryTurret).GetLevel());
		Assert.True(Model.instance.GetReassembliesModel().IsCurrentReassemblyBought(WeaponType.PrimaryTurret));
		Assert.Equal(NumberConverter.Convert(damage * 2), NumberConverter.Convert(Weapon(WeaponType.PrimaryTurret).GetTotalDamage()));
		Assert.Equal(price, NumberConverter.Convert(new IxdeniaNumber(1000) - Money()));
		// Once the reassembly is bought, the button offers level upgrades again.
		Assert.Equal("Lvl +1", Text(Turret + "UpgradeButton/Title"));
		Play.NoErrors();

		// A level below the first reassembly, the one about to become buyable is described.
		Weapon(WeaponType.MachineGun).LoadLevel(9);
		// The level is set through the model and the text comes from Proxy, with no UI involved.
		Assert.Equal("Damage x2", Proxy.instance.GetBuyableReassemblyDescription(WeaponType.MachineGun));
	}

	[Fact]
	public void TappingAPlacedWeaponOpensItsMenuWithBrackets()
	{
		// Zero money is enough, since nothing is bought.
		StartGame(0, data => Place(data, WeaponType.MachineGun, 4));

		Play.Do("tap " + Slots + "WeaponSlot (4)", "wait 1");

		Assert.Equal("MACHINE GUN", Text("HUD/SlideUpPanel/WeaponMenu/Content/MachineGun/BoughtPanel/NameText"));
		Assert.True(WeaponMenu.instance.IsOn());
		GameObject brackets = Engine.Find("Field/WeaponBrackets");
		Assert.True(brackets.activeInHierarchy);
		Vector3 slot = Engine.Find(Slots + "WeaponSlot (4)").transform.position;
		// Only x and y are compared, so the brackets may sit at another depth.
		Assert.Equal((slot.x, slot.y), (brackets.transform.position.x, brackets.transform.position.y));

		// A locked module slot tells at which level it opens.
		Play.Do("click HUD/SlideUpPanel/WeaponMenu/Content/MachineGun/BoughtPanel/ModuleSlots/Slot1/Locked");
		// The tooltip clone tells the level at which module slot 1 opens.
		Assert.Equal("Unlocked at level 50", Text("HUD/Tooltip(Clone)/Text"));
		Play.NoErrors();
	}

	[Fact]
	public void MoveAWeaponToAnEmptySlotThenSwapItWithAnother()
	{
		StartGame(0, data =>
		{
			Place(data, WeaponType.MachineGun, 0);
			Place(data, WeaponType.PlasmaRepeater, 1);
		});
		const string Move = "click HUD/SlideUpPanel/WeaponMenu/Content/MachineGun/BoughtPanel/MoveButton";

		// Tapping the weapon, pressing Move and tapping an empty slot moves the weapon from slot 0
		// to slot 4.
		Play.Do("tap " + Slots + "WeaponSlot (0)", "wait 1", Move, "wait 1", "tap " + Slots + "WeaponSlot (4)", "wait 1");
		Assert.Null(InSlot(0));
		Assert.Equal(WeaponType.MachineGun, InSlot(4));

		// Moving onto a taken slot swaps the two weapons: the machine gun goes to slot 1 and the
		// plasma repeater to slot 4, where the machine gun was.
		Play.Do("tap " + Slots + "WeaponSlot (4)", "wait 1", Move, "wait 1", "tap " + Slots + "WeaponSlot (1)", "wait 1");
		Assert.Equal(WeaponType.MachineGun, InSlot(1));
		Assert.Equal(WeaponType.PlasmaRepeater, InSlot(4));

		// After a pause, the save data's slot names must follow both moves.
		Play.Do("pause");
		Assert.Equal("WeaponSlot (1)", StorageManager.data.weaponStorablesByType[WeaponType.MachineGun].slotName);
		Assert.Equal("WeaponSlot (4)", StorageManager.data.weaponStorablesByType[WeaponType.PlasmaRepeater].slotName);
		Play.NoErrors();
	}

	[Fact]
	public void HelicarrierUpgradeGivesMoreSlotsAndKeepsTheWeaponsInTheirSlots()
	{
		StartGame(0, data =>
		{
			// 25 prisoners against the upgrade's price of 20, as stated in the refusal test, leave
			// 5.
			data.prisoners = 25;
			Place(data, WeaponType.MachineGun, 5);
		});

		Play.Do("click HUD/MenusBar/FreedomFightersButton", "wait 1",
			"click HUD/SlideUpPanel/FreedomFightersMenu/ScrollView/ScrollContent/UpgradeHelicarrierPanel(Clone)/UpgradeButton", "wait 1");

		// The level-1 helicarrier is replaced by the level-2 one, whose slots run to WeaponSlot
		// (8), nine in all. The weapon in slot 5 stays there.
		Assert.Null(Engine.Find("HelicarrierLevel1(Clone)"));
		Assert.NotNull(Engine.Find("HelicarrierLevel2(Clone)/WeaponSlots/WeaponSlot (8)"));
		Assert.Equal(2, StorageManager.data.helicarrierLevel);
		Assert.Equal(9, WeaponSlotsManager.instance.slots.Count);
		Assert.Equal(WeaponType.MachineGun, InSlot(5));
		Assert.Equal(new IxdeniaNumber(5), Model.instance.GetPrisonersModel().GetPrisoners());
		Assert.True(HelicarrierUpgradedMenu.instance.IsOn());
		Play.NoErrors();
	}

	[Fact]
	public void TooLittleMoneyOrTooFewPrisonersIsRefusedAndChangesNothing()
	{
		// The machine gun costs 15, a turret level 5, the helicarrier 20 prisoners.
		StartGame(4, data => data.prisoners = 19);
		// The helicarrier upgrade button in the freedom fighters menu, used at the end.
		const string Heli = "HUD/SlideUpPanel/FreedomFightersMenu/ScrollView/ScrollContent/UpgradeHelicarrierPanel(Clone)/UpgradeButton";

		// Play.Do carries on after a refused click and prints "not interactable: " with the path,
		// so the output is searched for both buttons.
		string printed = Play.Do("click HUD/MenusBar/MainWeaponsButton", "wait 1", "click " + Panels + "MachineGun/UnboughtPanel/BuyButton",
			"click " + Turret + "UpgradeButton", "click HUD/SlideUpPanel/ExitButton", "wait 1");
		Assert.Contains("not interactable: " + Panels + "MachineGun/UnboughtPanel/BuyButton", printed);
		Assert.Contains("not interactable: " + Turret + "UpgradeButton", printed);
		// What those buttons call, refused by the model itself.
		Proxy.instance.SelectWeaponForCreationIfEnoughMoney(WeaponType.MachineGun);
		// Called directly, past the disabled buttons, with only 4 money neither call may select
		// the gun or upgrade the turret.
		Proxy.instance.UpgradeOrReassembleWeaponIfEnoughMoney(WeaponType.PrimaryTurret, false);
		// Nothing waits to be placed: the empty slot opens its own menu, where buying is refused too.
		Play.Do("tap " + Slots + "WeaponSlot (0)", "wait 1");
		Assert.True(WeaponsMenuForSlots.instance.IsOn());
		printed = Play.Do("click HUD/WeaponsMenuForSlots/ScrollView/ScrollContent/MachineGun/UnboughtPanel/BuyButton", "wait 1");
		// The slot menu's Buy button is refused the same way, so its output starts with the
		// refusal.
		Assert.StartsWith("not interactable", printed);

		// After every attempt, no weapon is placed, the machine gun is not owned, the turret is at
		// level 1 and the money is still 4.
		Assert.Null(InSlot(0));
		Assert.Equal(0, Weapon(WeaponType.MachineGun).GetLevel());
		Assert.Equal(1, Weapon(WeaponType.PrimaryTurret).GetLevel());
		Assert.Equal(new IxdeniaNumber(4), Money());

		// The menu exits, then the helicarrier upgrade is tried with 19 prisoners. It is refused,
		// level 1 is kept and the prisoners are unchanged.
		printed = Play.Do("click HUD/WeaponsMenuForSlots/ExitButton", "click HUD/MenusBar/FreedomFightersButton", "wait 1", "click " + Heli, "wait 1");
		Assert.Contains("not interactable: " + Heli, printed);
		Assert.Equal(1, StorageManager.data.helicarrierLevel);
		Assert.NotNull(Engine.Find("HelicarrierLevel1(Clone)"));
		Assert.Equal(new IxdeniaNumber(19), Model.instance.GetPrisonersModel().GetPrisoners());
		Play.NoErrors();
	}
}

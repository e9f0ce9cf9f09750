/*
 * Builds every prefab at run time from tables of spec lines that SceneBuilder.Fill reads, then
 * registers the results with Resources as PrefabManagerData and two pipe materials. Build must run
 * before Get, GetEnemyPrefabs or GetZoneInformation, because they read the prefabs dictionary it
 * fills. It first copies the fragment tables into SceneBuilder.fragments, then makes the world
 * prefabs, the UI prefabs, one weapon per WeaponType and one prefab per helicarrier level. A name
 * met a second time is filled again on top of the existing prefab rather than replaced.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs that PrefabManagerData lists and the code asks for by name (PrefabManager,
/// InstantiateFromPrefab, ObjectPool), the enemy planes Globals holds per zone, the background
/// props, the pipe materials and the animator controllers. Tables as in SceneBuilder.Fill.
/// </summary>
public static class PrefabBuilder
{
	/// <summary>
	/// Shared pieces that other specs name, such as "&lt;Bought"; Build only copies them into
	/// SceneBuilder.fragments and makes no prefab from them. The REASSEMBLIES token is replaced
	/// there by the configured count, so with a count of 3, "Reassembly{1..REASSEMBLIES}" becomes
	/// "Reassembly{1..3}".
	/// </summary>
	static readonly Dictionary<string, string[]> fragments = new Dictionary<string, string[]>
	{
		{ "Bought", new[] { "NameText:Text", "DPSText:Text", "WeaponImage:Image,IxdeniaButton", "ModuleSlots/Slot0/Locked", "ModuleSlots/Slot{1..3}/Locked:LockedModuleButton",
			"ModuleSlots/Slot{0..3}/Background:Image,IxdeniaButton,ModuleSlotBackground",
			"ModuleSlots/Slot{0..3}/ModuleIcon:ModuleIcon,IxdeniaButton", "ModuleSlots/Slot{0..3}/ModuleIcon<ModuleView",
			"ModuleSlots/Slot{0..3}/ModuleIcon/BuffImages/{Damage,Speed,Money,CriticalDamage}",
			"@ModuleSlots/Slot{0..3}/ModuleIcon:ModuleIcon.buffImages=BuffImages" } },
		{ "MainBought", new[] { "<Bought", "LevelText:Text", "ModuleLabel", "ReassembliesButton:ReassembliesButton",
			"ReassembliesPanel:ReassembliesPanel", "ReassembliesPanel/Reassembly{1..REASSEMBLIES}:ReassemblyIcon", "ReassembliesPanel/Reassembly{1..REASSEMBLIES}/Icon:Image",
			"UpgradeButton:WeaponUpgradeButton", "UpgradeButton/{UpgradeBackground,ReassembleBackground}:Image",
			"UpgradeButton/{Title,ReassembleDescription,Price}:Text" } },
		{ "Unbought", new[] { "NameText:Text", "DpsText:Text", "WeaponImage:Image", "BuyButton<Button" } },
		{ "StoreItem", new[] { "BuyButton<Button", "BuyButton/{Gem,Discount}", "BuyButton/Discount/Text:Text", "NameText:TextMeshProUGUI",
			"DescriptionText:Text", "Highlight", "{Image,ImageFrame}:Image" } },
		{ "Shot", new[] { ":Shot,CircleCollider2D", "Sprite", "@:CircleCollider2D.radius=0.2" } },
		{ "Weapon", new[] { ":ShooterComponent,BoxCollider", "SpawnPoint", "@:ShooterComponent.shotSpawnPoints=SpawnPoint", "@:ShooterComponent.shotPrefab=$SimpleShot" } },
		{ "Beam", new[] { "Beam:LineRenderer,LaserShot" } },
		{ "Plane", new[] { ":EnemyMeasurements,CircleCollider2D", "HPBarPrefab:HPBarGraphic", "HPBarPrefab/Foreground",
			"@HPBarPrefab:HPBarGraphic.foreground=Foreground" } },
	};

	/// <summary>
	/// Made with isUi true. Each key goes through SceneBuilder.Expand, so a key such as
	/// "{Damage,Speed,Money,CriticalDamage}ModuleItemSprite" makes four prefabs with the same spec.
	/// </summary>
	static readonly Dictionary<string, string[]> ui = new Dictionary<string, string[]>
	{
		{ "Tooltip", new[] { ":Image,Tooltip", "Text:Text" } },
		{ "MainWeaponPanel", new[] { ":WeaponPanel", "BoughtPanel:MainBoughtWeaponPanel", "BoughtPanel<MainBought", "UnboughtPanel:MainUnboughtWeaponPanel", "UnboughtPanel<Unbought" } },
		{ "SingleWeaponPanel", new[] { ":SingleWeaponPanel", "BoughtPanel:SingleBoughtWeaponPanel", "BoughtPanel<MainBought", "BoughtPanel/MoveButton<Button",
			"BoughtPanel/MoreInfo/Numbers/{Kills,BaseDps,ModuleDps,CriticalDamageMultiplier,CriticalRate,CashMultiplier,DamageDealt}:Text",
			"UnboughtPanel:MainUnboughtWeaponPanel", "UnboughtPanel<Unbought" } },
		{ "WeaponPanelForSlots", new[] { ":WeaponPanel", "BoughtPanel:BoughtWeaponPanelForSlots", "BoughtPanel<Bought", "BoughtPanel/MoveButton<Button",
			"UnboughtPanel:UnboughtWeaponPanelForSlots", "UnboughtPanel<Unbought" } },
		{ "PackItemPanel", new[] { ":PackItemPanel", "<StoreItem", "Icons/{StarterPack,EpicPack,DroneBundle}" } },
		{ "EpicPackItemPanel", new[] { ":PackItemPanel", "<StoreItem" } },
		{ "StarterPackItemPanel", new[] { ":PackItemPanel", "<StoreItem" } },
		{ "GemPackItemPanel", new[] { ":GemPackItemPanel", "<StoreItem" } },
		{ "DroneItemPanel", new[] { ":DroneItemPanel", "<StoreItem", "PlusButton<Button", "SpecsText:Text" } },
		{ "TapjoyItemPanel", new[] { ":TapjoyItemPanel", "<StoreItem" } },
		{ "ModuleItemPanel", new[] { ":ModuleItemPanel", "<StoreItem" } },
		{ "EmptyItemPanel", new[] { ":Image" } },
		{ "StoreSectionPanel", new[] { ":StoreSectionPanel", "TitleText:TextMeshProUGUI" } },
		{ "FreedomFighterPanel", new[] { ":FreedomFighterPanel", "{NameText,DescriptionText,LevelText,MaxedText}:Text", "Image:Image",
			"Unbought/BuyButton<Button", "Unbought/BuyButton/PriceText:Text", "Bought/UpgradeButton<Button", "Bought/UpgradeButton/PriceText:Text" } },
		{ "UpgradeHelicarrierPanel", new[] { ":UpgradeHelicarrierPanel", "{MaxedText,LevelText,DescriptionText}:Text", "HelicarrierImage:Image",
			"UpgradeButton<Button", "UpgradeButton/PriceText:Text" } },
		{ "ModuleRow", new[] { "" } },
		{ "ModuleItem", new[] { ":ModuleItem,IxdeniaButton", "<ModuleView", "CountText:Text", "@CountText:Text.text=1", "SpritePosition",
			"@:ModuleItem.spritePosition=SpritePosition" } },
		{ "{Damage,Speed,Money,CriticalDamage}ModuleItemSprite", new[] { ":Image" } },
		{ "BoostPanel", new[] { "{NameText,DescriptionText,ActiveText}:Text", "BuyButton:IxdeniaButton", "BuyButton/PriceText:Text", "BuyButton/{GemIcon,VideoIcon}" } },
		{ "AchievementPanel", new[] { "{NameText,TierText,CountText,RewardText}:Text", "CollectButton<Button" } },
	};

	/// <summary>
	/// Made first, with isUi false. BombardDrone is named twice: the drone pattern sets shotPrefab
	/// to $DroneShot, then its own entry fills the same prefab again and sets it to
	/// $BombardDroneShot. PiercerDrone likewise gains its beam parts on top of the shared drone
	/// spec.
	/// </summary>
	static readonly Dictionary<string, string[]> world = new Dictionary<string, string[]>
	{
		{ "AudioSource", new[] { ":AudioSource" } },
		{ "EmptyEnemy", new[] { ":EnemyGraphic,Enemy" } },
		{ "{Small,Medium,Large,Boss,ExtraLarge}Explosion", new[] { ":ParticleSystem" } },
		{ "SimpleShotExplosion", new[] { ":ParticleSystem" } },
		{ "RocketExplosion", new[] { "Particles:ParticleSystem" } },
		{ "RocketRadius", new[] { "" } },
		{ "ShotlessExplosion", new[] { ":GravityDistortionFieldExplotion", "Particles:ParticleSystem" } },
		{ "{Simple,Drone}Shot", new[] { "<Shot" } },
		{ "{Rocket,BombardDrone}Shot", new[] { "<Shot", ":Rocket" } },
		{ "SonicBlastWave", new[] { ":LargeWaveShot,CircleCollider2D", "Sprite", "@:CircleCollider2D.radius=2.5" } },
		{ "{Money,Crit}Text", new[] { ":TextMeshPro" } },
		{ "{Cloud,CloudTransitionClouds}", new[] { "" } },
		{ "{Islands,Desert,Airport,City,Forest,Space}Prop", new[] { "" } },
		{ "{Reaper,Bombard,Piercer}Drone", new[] { ":Drone", "<Weapon", "@:ShooterComponent.shotPrefab=$DroneShot" } },
		{ "BombardDrone", new[] { "@:ShooterComponent.shotPrefab=$BombardDroneShot" } },
		{ "PiercerDrone", new[] { ":LaserWeaponForDrones", "<Beam", "@:LaserWeaponForDrones.shots=Beam", "@:LaserWeaponForDrones.drone=/", "@:Drone.laserWeapon=/" } },
		{ "SmallPlane", new[] { "<Plane", "@:EnemyMeasurements.sizeInGrid=1,1", "@:EnemyMeasurements.radius=0.5", "@:CircleCollider2D.radius=0.8" } },
		{ "BigPlane", new[] { "<Plane", "@:EnemyMeasurements.sizeInGrid=2,2", "@:EnemyMeasurements.radius=1", "@:CircleCollider2D.radius=1.5" } },
		{ "BossPlane", new[] { "<Plane", "@:EnemyMeasurements.sizeInGrid=3,3", "@:EnemyMeasurements.radius=1.5", "@:CircleCollider2D.radius=2.2" } },
	};

	/// <summary>
	/// The weapon component per configured WeaponClass; the shotless and beam types by name.
	/// </summary>
	static readonly Dictionary<string, string[]> weaponParts = new Dictionary<string, string[]>
	{
		{ "PrimaryTurret", new[] { ":PrimaryTurretWeapon", "Cannon{One,Two}", "@:PrimaryTurretWeapon.cannonOne=CannonOne", "@:PrimaryTurretWeapon.cannonTwo=CannonTwo" } },
		{ "Simple", new[] { ":Weapon" } },
		{ "Spread", new[] { ":SpreadWeapon" } },
		{ "Rocket", new[] { ":Weapon", "@:ShooterComponent.shotPrefab=$RocketShot" } },
		{ "Shotless", new[] { ":ShotLessWeapon", "@:ShooterComponent.shotPrefab=$ShotlessExplosion" } },
		{ "FlameThrower", new[] { ":FlameThrowerWeapon", "Fire:ParticleSystem", "@:FlameThrowerWeapon.fireParticlesObject=Fire" } },
		{ "Laser", new[] { ":LaserWeapon", "<Beam", "@:LaserWeapon.shots=Beam" } },
		{ "LargeWave", new[] { ":LargeWaveWeapon" } },
		{ "EyeOfGod", new[] { ":EyeOfGodWeapon", "Eye:Animator,EyeOfGodAnimatorScrpit", "Beam{0..3}:LineRenderer", "@Eye:EyeOfGodAnimatorScrpit.weapon=/",
			"@:EyeOfGodWeapon.animator=Eye", "@:EyeOfGodWeapon.lineRenderers=Beam0;Beam1;Beam2;Beam3" } },
	};

	/// <summary>
	/// Null until Build runs; each Build replaces it with a new dictionary.
	/// </summary>
	static Dictionary<string, GameObject> prefabs;

	public static GameObject Get(string name)
	{
		// An unknown name throws KeyNotFoundException, and so does any call made before Build.
		return prefabs[name];
	}

	/// <summary>
	/// Makes every prefab and registers the assets; run again at each start, after an engine reset.
	/// </summary>
	public static void Build()
	{
		// Every list and the dictionary are new on each run, so a second Build never adds to the
		// prefabs of an earlier one.
		prefabs = new Dictionary<string, GameObject>();
		PrefabManagerData data = ScriptableObject.CreateInstance<PrefabManagerData>();
		data.prefabs = new List<GameObject>();
		data.weaponPrefabs = new List<GameObject>();
		data.oldPlanes = new List<GameObject>();
		data.ModernPlanes = new List<GameObject>();
		data.Helicarriers = new List<GameObject>();
		foreach (KeyValuePair<string, string[]> fragment in fragments)
		{
			// Array.ConvertAll gives new arrays, so the static fragments table keeps its
			// REASSEMBLIES token for the next Build.
			SceneBuilder.fragments[fragment.Key] = Array.ConvertAll(fragment.Value, line => line.Replace("REASSEMBLIES", ModelConfiguration.data.REASSEMBLIES_COUNT.ToString()));
		}
		// Shots and effects first, since the weapons' and drones' fields point at them.
		Make(world, false, data.prefabs);
		// UI prefabs go after the world ones and before the weapons, which take their base parts
		// from the Weapon fragment.
		Make(ui, true, data.prefabs);
		foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)))
		{
			// The class comes from the weapons configuration under CLASS. It must be a key of
			// weaponParts, or the lookup in the Fill call below throws.
			string weaponClass = WeaponsConfiguration.data.GetString(type.ToString(), "CLASS");
			// These three types and EyeOfGod get their parts by type, whatever class the
			// configuration gives them.
			if (type == WeaponType.GravityDistortionField || type == WeaponType.DimensionalBreach || type == WeaponType.LightSpeedMunitions)
			{
				weaponClass = "Shotless";
			}
			else if (type == WeaponType.EyeOfGod)
			{
				weaponClass = "EyeOfGod";
			}
			// Each weapon prefab is named after its type, starts from the shared Weapon fragment
			// and is listed in weaponPrefabs.
			GameObject weapon = Prefab(type.ToString(), false, new[] { "<Weapon" }, data.weaponPrefabs);
			// The class parts are added on top of the Weapon fragment, for example the Rocket
			// class replaces its shotPrefab with $RocketShot.
			SceneBuilder.Fill(weapon, weaponParts[weaponClass], false);
		}
		// Needs the EyeOfGod weapon made in the loop above, with the Eye child that its
		// weaponParts entry creates; the animator controller is set here in code, not through a
		// spec line.
		prefabs["EyeOfGod"].transform.Find("Eye").GetComponent<Animator>().runtimeAnimatorController = EyeOfGodController();
		// Levels run from 1 to HELICARRIER_LEVELS_COUNT inclusive, each made from the spec that
		// Helicarrier builds for that level.
		for (int level = 1; level <= GlobalConstants.HELICARRIER_LEVELS_COUNT; level++)
		{
			Prefab("HelicarrierLevel" + level, false, Helicarrier(level), data.Helicarriers);
		}
		// Takes the three planes from the world table.
		data.oldPlanes.AddRange(new[] { Get("SmallPlane"), Get("BigPlane"), Get("BossPlane") });
		Resources.Register("PrefabManagerData", data);
		Resources.Register("PipeMaterialOFF", SceneBuilder.Blank(typeof(Material), "PipeMaterialOFF"));
		Resources.Register("PipeMaterialOn", SceneBuilder.Blank(typeof(Material), "PipeMaterialOn"));
		PrefabManager.instance = null;
	}

	/// <summary>
	/// The slide-up panel: closed at the bottom, opened at the top; closing slides for 0.3 s and
	/// ends with OnCloseAnimationEnd. The default state carries the layer's name so that waking
	/// closed sends no event.
	/// </summary>
	public static RuntimeAnimatorController SlideUpPanelController()
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController { defaultState = "Base Layer.SlideUpPanelClosed" };
		controller.states.Add(new AnimatorState { name = "Base Layer.SlideUpPanelClosed", anchoredPosition = new Vector2(0, -69.5f) });
		controller.states.Add(new AnimatorState { name = "SlideUpPanelOpened", anchoredPosition = new Vector2(0, 105) });
		// The closing pose holds for 0.3 s, then moves through next to the SlideUpPanelClosed
		// state that carries the end event.
		controller.states.Add(new AnimatorState { name = "SlideUpPanelClosing", anchoredPosition = new Vector2(0, 17.75f), duration = 0.3f, next = "SlideUpPanelClosed" });
		controller.states.Add(new AnimatorState { name = "SlideUpPanelClosed", anchoredPosition = new Vector2(0, -69.5f), events = { "OnCloseAnimationEnd" } });
		// Both closed states answer Open, so the panel opens from its first state as well as after
		// any close.
		controller.transitions.Add(new AnimatorTransition { from = "Base Layer.SlideUpPanelClosed", trigger = "Open", to = "SlideUpPanelOpened" });
		controller.transitions.Add(new AnimatorTransition { from = "SlideUpPanelClosed", trigger = "Open", to = "SlideUpPanelOpened" });
		controller.transitions.Add(new AnimatorTransition { from = "SlideUpPanelOpened", trigger = "Close", to = "SlideUpPanelClosing" });
		return controller;
	}

	/// <summary>
	/// The Eye of God: the shooting animation's event switches the laser on.
	/// </summary>
	static RuntimeAnimatorController EyeOfGodController()
	{
		RuntimeAnimatorController controller = new RuntimeAnimatorController { defaultState = "Idle" };
		controller.states.Add(new AnimatorState { name = "Idle" });
		controller.states.Add(new AnimatorState { name = "Shooting", events = { "StartCountToDisable" } });
		controller.transitions.Add(new AnimatorTransition { boolName = "isShooting", boolValue = true, to = "Shooting" });
		controller.transitions.Add(new AnimatorTransition { boolName = "isShooting", boolValue = false, to = "Idle" });
		return controller;
	}

	/// <summary>
	/// Runs each table entry through Prefab once for every name that the entry's key expands to.
	/// </summary>
	static void Make(Dictionary<string, string[]> table, bool isUi, List<GameObject> list)
	{
		foreach (KeyValuePair<string, string[]> entry in table)
		{
			foreach (string name in SceneBuilder.Expand(new[] { entry.Key }))
			{
				Prefab(name, isUi, entry.Value, list);
			}
		}
	}

	/// <summary>
	/// The prefab of that name, made on first use; a later table entry of the same name adds to it.
	/// </summary>
	static GameObject Prefab(string name, bool isUi, string[] spec, List<GameObject> list)
	{
		// Only the first entry of a name creates the prefab and lists it, so a prefab is never
		// listed twice.
		if (!prefabs.ContainsKey(name))
		{
			prefabs[name] = GameObject.CreatePrefab(name);
			list.Add(prefabs[name]);
		}
		// Fill runs on every call, so a repeated name adds its spec lines to the prefab already
		// made.
		SceneBuilder.Fill(prefabs[name], spec, isUi);
		return prefabs[name];
	}

	/// <summary>
	/// Slots in rows of six below the enemies, each with its module slot; level 7 has its last two
	/// slots (24 and 25) apart, as WeaponSlotsManager expects.
	/// </summary>
	static string[] Helicarrier(int level)
	{
		// The slot count for this level, from HelicarrierManager.
		int count = HelicarrierManager.GetHelicarrierSlotCount(level);
		// The slot ranges follow the count: with 8 slots, "{0..7}" makes WeaponSlot (0) to
		// WeaponSlot (7) and the same module slots.
		List<string> spec = new List<string> { ":ModuleGraphicManager", "WeaponSlots:WeaponSlotsManager", "PrimaryTurretSpawnPoint",
			"@WeaponSlots:WeaponSlotsManager.primaryTurretSpawnPoint=/PrimaryTurretSpawnPoint", "@PrimaryTurretSpawnPoint:Transform.localPosition=2.5,-2,0",
			"Beacons:Beacons", "Beacons/starterBeacon:StarterBeacon,BoxCollider", "Beacons/epicBeacon:EpicBeacon,BoxCollider",
			"WeaponSlots/WeaponSlot ({0.." + (count - 1) + "}):WeaponSlot,BoxCollider",
			"Model/Modules/ModuleSlot ({0.." + (count - 1) + "})/Graphic:ModuleShipGraphic,MeshFilter,MeshRenderer",
			"Model/Modules/ModuleSlot ({0.." + (count - 1) + "})/Graphic/Light:Light" };
		string slots = "", pipes = "";
		for (int i = 0; i < count; i++)
		{
			// A semicolon-joined list, e.g. "WeaponSlot (0);WeaponSlot (1);WeaponSlot (2)", later
			// assigned to WeaponSlotsManager.slots.
			slots += (i == 0 ? "" : ";") + "WeaponSlot (" + i + ")";
			// Column is i % 6 and row is -3 - i / 6, so slot 13 lands at (1, -5, 0).
			spec.Add("@WeaponSlots/WeaponSlot (" + i + "):Transform.localPosition=" + (i % 6) + "," + (-3 - i / 6) + ",0");
			// A pipe group per trio of slots.
			spec.Add("Model/Pipes/Group" + i / 3 + ":MeshRenderer");
			// Module slot i takes pipe group i / 3, so slots 0 to 2 share Group0 and slots 3 to 5
			// share Group1.
			spec.Add("@Model/Modules/ModuleSlot (" + i + ")/Graphic:ModuleShipGraphic.pipeGroupMeshRenderer=/Model/Pipes/Group" + i / 3);
			// A group is added only at the first slot of its trio, so each group appears once; 7
			// slots give Group0;Group1;Group2.
			pipes += i % 3 != 0 ? "" : (i == 0 ? "" : ";") + "Model/Pipes/Group" + i / 3;
		}
		spec.Add("@WeaponSlots:WeaponSlotsManager.slots=" + slots);
		spec.Add("@:ModuleGraphicManager.pipesMeshRenderer=" + pipes);
		return spec.ToArray();
	}

	/// <summary>
	/// The same three planes in every zone.
	/// </summary>
	public static EnemyPrefabs GetEnemyPrefabs()
	{
		EnemyPrefabs enemyPrefabs = new EnemyPrefabs();
		enemyPrefabs.zones = new List<ZoneEnemyPrefabs>();
		// One zone per configured background, every zone holding the same three plane prefabs.
		for (int i = 0; i < ModelConfiguration.data.BACKGROUND_COUNT; i++)
		{
			ZoneEnemyPrefabs zone = new ZoneEnemyPrefabs();
			zone.smallPlanes = new List<GameObject> { Get("SmallPlane") };
			zone.bigPlanes = new List<GameObject> { Get("BigPlane") };
			zone.bosses = new List<GameObject> { Get("BossPlane") };
			enemyPrefabs.zones.Add(zone);
		}
		return enemyPrefabs;
	}

	/// <summary>
	/// One prop per zone, streaming down from y 10 to -10, a new one each 4 units.
	/// </summary>
	public static ZoneInformation GetZoneInformation(string zoneName)
	{
		ZoneInformation zone = new ZoneInformation();
		ObjectInstanceInformation prop = new ObjectInstanceInformation();
		// The zone name plus "Prop" must be one of the prop names in the world table, or Get
		// throws.
		prop.prefab = Get(zoneName + "Prop");
		prop.instancePoint = 10f;
		// A new prop is triggered when the last one reaches 6, 4 units below the instance point of
		// 10; a prop is destroyed at -10.
		prop.instanceNewTriggerPoint = 6f;
		prop.destroyTriggerPoint = -10f;
		zone.objects = new[] { prop };
		zone.velocity = 1f;
		zone.fogInformation = new FogInformation();
		zone.fogInformation.brightness = 1f;
		zone.fogInformation.contrast = 1f;
		zone.fogInformation.fogIntensity = 0.5f;
		return zone;
	}
}

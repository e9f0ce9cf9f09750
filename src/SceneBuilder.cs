/*
 * Builds each scene's object tree from the string tables below, then brings it to life. Build
 * picks a table by scene name, and Make creates an inactive root for Fill to read it into. Fill
 * has Expand turn brace and fragment lines into plain lines, has Child find or create each path,
 * and resolves component names through GetType; field lines are applied only after every object
 * exists, with Parse converting their values. SetDefaults then fills serialized fields still left
 * null, and Activate assigns static instance fields before switching the root on. "$" values fetch
 * prefabs from PrefabBuilder, which only the "startup" branch builds, and GetType keeps its name
 * table in a static cache shared by all scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The project's start: creates what the scenes "startup", "HUD", "Field" and "Background" hold
/// (the engine's SceneManager calls Build with the scene name), sets the singletons nothing else
/// sets and runs the HUD's Init and PostInit steps. FieldStartUp runs the field's.
/// Objects are described by tables of lines, read by Fill:
/// "[-]path[:Type,Type,#layer,%tag]" makes the object at path (relative to the root; "-" starts it
/// inactive) with those components; "path&lt;Fragment" puts a fragment's lines under path;
/// "@path:Type.field=value[;value]" sets an inspector field, the value being a path from the
/// owner ("/..." from the root, "$Name" a prefab) or a literal. "{0..3}" and "{a,b}" expand (the
/// same braces twice in a line take the same choice).
/// Art (sprites, materials, meshes, clips) gets blank placeholders, as Unity leaves no serialized
/// list or [Serializable] field null.
/// </summary>
public static class SceneBuilder
{
	/// <summary>
	/// Fragment lines are relative to the path before "&lt;", and a line starting with ":" adds
	/// components to that object itself. Example: "StoreMenu&lt;Scroll" becomes
	/// "StoreMenu/ScrollView:ScrollRect" and "StoreMenu/ScrollView/ScrollContent". An unknown
	/// fragment name throws KeyNotFoundException in Expand.
	/// </summary>
	internal static readonly Dictionary<string, string[]> fragments = new Dictionary<string, string[]>
	{
		{ "Scroll", new[] { "ScrollView:ScrollRect", "ScrollView/ScrollContent" } },
		{ "Popup", new[] { "DarkOutside:DarkOutside", "ExitButton:IxdeniaButton,ExitButton" } },
		{ "Button", new[] { ":IxdeniaButton", "Text:Text" } },
		{ "Gift", new[] { ":DailyGiftView", "ClaimedForeground", "Gem", "Module", "SelectedFrame", "NumberText:Text", "DayText:Text" } },
		{ "ModuleView", new[] { "TierText:Text", "ScopeText:Text" } },
	};

	/// <summary>
	/// Every path here is relative to the root, and the "@:" lines set fields on the root's own
	/// StartUpScript, so the owner path before the colon is empty.
	/// </summary>
	static readonly string[] startup =
	{
		":StartUpScript", "Canvas:Canvas", "Canvas/LoadingScreen/ProgressBar/Fill:Image",
		"@:StartUpScript.loadingScreen=Canvas/LoadingScreen", "@:StartUpScript.canvas=Canvas",
		"@:StartUpScript.progressBarFill=Canvas/LoadingScreen/ProgressBar/Fill",
	};

	/// <summary>
	/// Built with ui set, so each object gets a RectTransform. Field lines may name objects that
	/// come later in the table, such as the menus that receive /RaysBackground, because Fill
	/// applies them only after all objects exist. Objects marked "-" still get their children and
	/// components, then start inactive.
	/// </summary>
	static readonly string[] hud =
	{
		":Canvas,CanvasHelper,TooltipController", "@:TooltipController.tooltipPrefab=$Tooltip", "@:RectTransform.sizeDelta=360,640",
		"SafeArea",
		"Game:Proxy,Model,IdleSpacePurchaser,AppsflayerIxdenia",
		"EventSystem:EventSystem",
		"Tutorials:TutorialManager,FirstTutorial,ModulesTutorial,PrestigeTutorial",
		"MoneyBar:MoneyBar", "MoneyBar/Text:Text",
		"GemsBar:GemsBar", "GemsBar/Text:Text",
		"PrisonersBar:PrisonersBar", "PrisonersBar/Text:Text",
		"TotalDPSBar:TotalDPSBar", "TotalDPSBar/Text:Text",
		"SectorsBar:SectorsBar", "SectorsBar/SectorText:TextMeshProUGUI", "SectorsBar/WavesText:Text",
		"SectorsBar/{Previous,Next,Autonext}Button:IxdeniaButton", "SectorsBar/AutonextButton/On",
		"@SectorsBar:SectorsBar.sectorText=SectorText", "@SectorsBar:SectorsBar.wavesUntilNextSectorText=WavesText",
		"@SectorsBar:SectorsBar.autonextOnGraphic=AutonextButton/On",
		"WaveHPBar:WaveHPBar", "WaveHPBar/{HPText,WavesText}:Text", "WaveHPBar/Foreground:Image",
		"@WaveHPBar:WaveHPBar.waveHpText=HPText", "@WaveHPBar:WaveHPBar.wavesUntilNextSectorText=WavesText",
		"@WaveHPBar:WaveHPBar.foreground=Foreground",
		"BossTimeBar:BossTimeBar", "BossTimeBar/{Background,Foreground}:Image",
		"@BossTimeBar:BossTimeBar.foreground=Foreground", "@BossTimeBar:BossTimeBar.background=Background",
		"BossButton:BossButton,IxdeniaButton",
		"OverdriveBar:OverdriveBar", "OverdriveBar/FactorText:Text", "OverdriveBar/Foreground:Image",
		"@OverdriveBar:OverdriveBar.factorText=FactorText", "@OverdriveBar:OverdriveBar.foreground=Foreground",
		"Map:Map", "Map/You",
		"MenusBar:MenusBar", "MenusBar/{Boosts,Store,MainWeapons,Modules,FreedomFighters}Button:IxdeniaButton",
		"MenusBar/MainWeaponsButton/AttentionDot:%WeaponsAttentionDot",
		"AchievementsButton:AchievementsButton", "@AchievementsButton:AchievementsButton.interactable=false", "SettingsButton:IxdeniaButton", "CheatsButton:CheatsButton,IxdeniaButton",
		"FPSDisplay:FPSDisplay,Text",
		"SpecialButton:SpecialButton,IxdeniaButton", "VideoAdButton:VideoAdButton,IxdeniaButton",
		"TutorialArrows:TutorialArrows",
		"TutorialArrows/{MainWeaponsMenu,SecondWeapon,ModulesButton,SmallModuleBuyButton,AttachToWeaponButton,FreedomFightersButton,BoostsButton,Module,BuyButton}Arrow",
		"@TutorialArrows:TutorialArrows.moduleArrow=ModuleArrow", "@TutorialArrows:TutorialArrows.buyButtonArrow=BuyButtonArrow",
		"TutorialSign:TutorialSign", "TutorialSign/Text:Text",
		"-InstructionsSign:InstructionsSign", "InstructionsSign/CancelButton<Button", "InstructionsSign/Text:Text",
		"-RaysBackground:RaysBackground", "@{NewModule,Notification,WelcomeBack,HelicarrierUpgraded}Menu:{NewModule,Notification,WelcomeBack,HelicarrierUpgraded}Menu.raysBackground=/RaysBackground",
		"SlideUpPanel:SlideUpPanel,Animator", "SlideUpPanel/ExitButton:IxdeniaButton", "@SlideUpPanel:RectTransform.anchoredPosition=0,-69.5",
		"-StoreMenu:StoreMenu,SlideUpMenuComponent", "StoreMenu<Scroll", "StoreMenu/Bar/{Bundles,Gems,Drones}Button:IxdeniaButton",
		"StoreMenu/Bar/{Bundles,Gems,Drones}Button/Highlight",
		"-ModulesStoreMenu:ModulesStoreMenu,SlideUpMenuComponent", "ModulesStoreMenu<Scroll",
		"-MainWeaponsMenu:MainWeaponsMenu,SlideUpMenuComponent", "MainWeaponsMenu<Scroll",
		"MainWeaponsMenu/BuyMultiplierButton:GeneralBuyMultiplierButton", "MainWeaponsMenu/BuyMultiplierButton/MultiplierText:Text",
		"-WeaponMenu:WeaponMenu,SlideUpMenuComponent", "WeaponMenu/Content",
		"WeaponMenu/BuyMultiplierButton:IndividualBuyMultiplierButton", "WeaponMenu/BuyMultiplierButton/MultiplierText:Text",
		"-WeaponsMenuForSlots:WeaponsMenuForSlots", "WeaponsMenuForSlots<Scroll", "WeaponsMenuForSlots<Popup",
		"-ModulesMenu:ModulesMenu,SlideUpMenuComponent", "ModulesMenu<Scroll", "ModulesMenu/{Buy,Combine}Button<Button",
		"-WeaponModulesMenu:WeaponModulesMenu", "WeaponModulesMenu<Scroll", "WeaponModulesMenu<Popup", "WeaponModulesMenu/BuyButton<Button",
		"-{Main,Weapon,New}ModuleMenu:{Main,Weapon,New}ModuleMenu",
		"{Main,Weapon,New}ModuleMenu/{Name,Description,BuffText,ScopeText,TierText}:Text",
		"{Main,Weapon,New}ModuleMenu/Images/{Damage,Speed,Money,CriticalDamage}Module",
		"{Main,Weapon}ModuleMenu/DiscardButton<Button", "MainModuleMenu/AttachToWeaponButton<Button", "{Main,Weapon}ModuleMenu/Outside<Button",
		"WeaponModuleMenu/{Remove,Swap}Button<Button", "NewModuleMenu/{AttachToWeapon,Ok}Button<Button",
		"-ModuleCombiningMenu:ModuleCombiningMenu", "ModuleCombiningMenu<Popup", "ModuleCombiningMenu/CombineButton<Button", "@ModuleCombiningMenu/CombineButton:IxdeniaButton.interactable=false",
		"ModuleCombiningMenu/Slot{1..3}:ModuleCombiningSlot,IxdeniaButton", "ModuleCombiningMenu/Slot{1..3}/ModuleView<ModuleView",
		"ModuleCombiningMenu/Slot{1..3}/ModuleView/Image:Image",
		"-FreedomFightersMenu:FreedomFightersMenu,SlideUpMenuComponent", "FreedomFightersMenu<Scroll", "FreedomFightersMenu/PrestigeButton<Button",
		"-BoostsMenu:BoostsMenu,SlideUpMenuComponent", "BoostsMenu<Scroll",
		"-AchievementsMenu:AchievementsMenu", "AchievementsMenu<Scroll", "AchievementsMenu<Popup",
		"-SettingsMenu:SettingsMenu", "SettingsMenu<Popup", "SettingsMenu/{Sound,Music,Language}Button<Button", "SettingsMenu/{Sound,Music}Button/Off",
		"SettingsMenu/{Sound,Music}Button/Text:LocalizationItem", "@SettingsMenu/SoundButton/Text:LocalizationItem.key=SETTINGS_SOUND",
		"@SettingsMenu/MusicButton/Text:LocalizationItem.key=SETTINGS_MUSIC",
		"@SettingsMenu:SettingsMenu.openButton=/SettingsButton",
		"-{Confirm,ResetConfirm}Menu:{Confirm,ResetConfirm}Menu", "{Confirm,ResetConfirm}Menu<Popup",
		"{Confirm,ResetConfirm}Menu/{Confirm,Cancel}Button<Button", "{Confirm,ResetConfirm}Menu/QuestionText:Text",
		"ResetConfirmMenu/{RequirementText,RewardText}:Text", "ResetConfirmMenu/DoubleButton<Button",
		"-NotificationMenu:NotificationMenu", "NotificationMenu<Popup", "NotificationMenu/OkButton<Button", "NotificationMenu/Text:Text",
		"-DailyGiftsMenu:DailyGiftsMenu", "DailyGiftsMenu<Popup", "DailyGiftsMenu/ClaimButton<Button",
		"DailyGiftsMenu/FirstRow/Gift{0..3}<Gift", "DailyGiftsMenu/SecondRow/Gift{4..6}<Gift",
		"-WelcomeBackMenu:WelcomeBackMenu", "WelcomeBackMenu<Popup", "WelcomeBackMenu/AdsEnabledParts/{WatchAd,Collect,DisableAds}Button<Button",
		"WelcomeBackMenu/AdsDisabledParts/CollectX2Button<Button", "WelcomeBackMenu/CommonParts/{TimeOfflineText,YouTraveledText,EarningsText}:Text",
		"-FeedbackMenu:FeedbackMenu", "FeedbackMenu/DarkOutside:DarkOutside", "FeedbackMenu/{No,Yes}Button<Button",
		"-HelicarrierUpgradedMenu:HelicarrierUpgradedMenu", "HelicarrierUpgradedMenu<Popup", "HelicarrierUpgradedMenu/OkButton<Button",
		"HelicarrierUpgradedMenu/HelicarrierImage:Image", "HelicarrierUpgradedMenu/DescriptionText:Text",
		"-{BuyStarterPack,BuyEpicPack,BuyDroneBundle,BuyDrone}Menu:{BuyStarterPack,BuyEpicPack,BuyDroneBundle,BuyDrone}Menu",
		"{BuyStarterPack,BuyEpicPack,BuyDroneBundle,BuyDrone}Menu<Popup",
		"{BuyStarterPack,BuyEpicPack,BuyDroneBundle,BuyDrone}Menu/BuyButton<Button",
		"-DroneDetailMenu:DroneDetailMenu", "DroneDetailMenu<Popup", "{BuyDrone,DroneDetail}Menu/TitleText:TextMeshProUGUI",
		"{BuyDrone,DroneDetail}Menu/{SpecsText,DescriptionText,DpsText}:Text", "{BuyDrone,DroneDetail}Menu/Images/{Reaper,Bombard,Piercer}Drone:Image",
		"-{Epic,Starter}BeaconMenu:{Epic,Starter}BeaconMenu", "{Epic,Starter}BeaconMenu<Popup",
		"-CheatsBar:CheatsBar",
		"CheatsBar/{SkipSector,SkipSectors,SkipWave,AddMoney,AddMoreMoney,AddPrisoners,RestartGame,Time,ClearSave,OneDay,TwoDays,Tutorial,ModulesTutorial,Fps,SkipTutorial,Ad,RemoveCheats,Fog,FreeIaps,Kills}Button<Button",
		"GDPRDisclaimer:GDPRDiscaimer", "GDPRDisclaimer/PopUp", "GDPRDisclaimer/PopUp/{Eula,Privacy,Agree,Play,Disagree}Button<Button",
		"@GDPRDisclaimer:GDPRDiscaimer.popUpDisclaimer=PopUp", "@GDPRDisclaimer:GDPRDiscaimer.playButton=PopUp/PlayButton",
	};

	/// <summary>
	/// Built without ui, so objects keep a plain Transform. List values are separated by ";", as in
	/// the five explosion prefabs; comma lists such as "1,0.5,0,1" are read as r, g, b, a when the
	/// field is a Color, and "5,7" as x, y when it is a Vector2 or Vector2Int.
	/// </summary>
	static readonly string[] field =
	{
		"Camera:Camera,FieldCameraManager,ResoScaler", "FieldBackground",
		"@Camera:FieldCameraManager.background=/FieldBackground", "@Camera:FieldCameraManager.cameraScrpit=",
		"TapAreas:FieldTapNotifier", "TapAreas/TapArea{1..7}:BoxCollider,#FieldTapRegion",
		"Managers:ObjectPool,AudioManager,AudioPoolManager,HelicarrierManager,WeaponManager,EnemyManager,DroneManager,ExplosionManager,Globals",
		"@Managers:AudioPoolManager.audioSourcePrefab=$AudioSource", "@Managers:EnemyManager.emptyEnemyTemplate=$EmptyEnemy",
		"@Managers:EnemyManager.spawnY=12", "@Managers:EnemyManager.GridSize=5,7",
		"@Managers:ExplosionManager.explosions=$SmallExplosion;$MediumExplosion;$LargeExplosion;$BossExplosion;$ExtraLargeExplosion",
		"@Managers:HelicarrierManager.criticalColor=1,0.5,0,1", "@Managers:HelicarrierManager.damageColor=1,0,0,1",
		"@Managers:HelicarrierManager.moneyColor=1,1,0,1", "@Managers:HelicarrierManager.speedColor=0,0.6,1,1",
		"PrimaryTurretTap:PrimaryTurretTap", "WeaponBrackets:WeaponBrackets",
		"CloudTransition:CloudTransition", "MoneyTexts:MoneyTextManager",
		"@MoneyTexts:MoneyTextManager.moneyTextPrefab=$MoneyText", "@MoneyTexts:MoneyTextManager.critTextPrefab=$CritText",
	};

	/// <summary>
	/// Each of the six zone objects gets a BackgroundObject; Build later passes each object's name
	/// to PrefabBuilder.GetZoneInformation, so renaming a zone here changes what that call
	/// receives.
	/// </summary>
	static readonly string[] background =
	{
		":BackgroundManager", "{Islands,Desert,Airport,City,Forest,Space}:BackgroundObject",
		"@:BackgroundManager.islandsBackground=Islands", "@:BackgroundManager.desertBackground=Desert",
		"@:BackgroundManager.airportBackground=Airport", "@:BackgroundManager.cityBackground=City",
		"@:BackgroundManager.forestBackground=Forest", "@:BackgroundManager.spaceBackground=Space",
		"@:BackgroundManager.cloudPrefabs=$Cloud", "@:BackgroundManager.cloudTranstitionPrefab=$CloudTransitionClouds",
	};

	/// <summary>
	/// The scene loader of the engine: creates the named scene's objects.
	/// </summary>
	public static void Build(string sceneName)
	{
		// Names are compared exactly, and any other scene name builds nothing.
		if (sceneName == "startup")
		{
			StorageManager.Load();
			// Prefabs must exist before any table line with a "$" value is parsed, and this is the
			// only branch that builds them, so later scenes depend on "startup" having run first.
			PrefabBuilder.Build();
			Activate(Make("StartUp", startup, true));
		}
		else if (sceneName == "HUD")
		{
			GameObject root = Make("HUD", hud, true);
			// Done while the root is still inactive, so the Animator already has its controller
			// when Activate wakes it. Find looks only at the root's direct children.
			root.transform.Find("SlideUpPanel").GetComponent<Animator>().runtimeAnimatorController = PrefabBuilder.SlideUpPanelController();
			Activate(root);
			// Wired after Activate, once the root is active and the singletons are set;
			// popUpDisclaimer and playButton come from the table's GDPRDisclaimer field lines.
			WireGdprButtons(root.transform.Find("GDPRDisclaimer").GetComponent<GDPRDiscaimer>());
			// InitHud reads the instance fields that Activate has just assigned, so it must come
			// after it.
			InitHud(root);
		}
		else if (sceneName == "Field")
		{
			GameObject root = Make("Field", field, false);
			root.transform.Find("Camera").position = new Vector3(2.5f, -1f, -10f);
			// includeInactive is true because the root is still inactive here; without it
			// GetComponentInChildren would find nothing.
			Globals globals = root.GetComponentInChildren<Globals>(true);
			globals.enemyPrefabs = PrefabBuilder.GetEnemyPrefabs();
			// A blank clip for every sound and music name the code plays.
			AudioManager audio = root.GetComponentInChildren<AudioManager>(true);
			foreach (SoundEffectName sound in Enum.GetValues(typeof(SoundEffectName)))
			{
				// otherSfx and music are added to, not assigned, so they must already be lists.
				// Fill's SetDefaults gives them empty ones when they are serialized and were left
				// null.
				audio.otherSfx.Add(new SoundEffectItem { name = sound, clip = (AudioClip)Blank(typeof(AudioClip), sound.ToString()) });
			}
			foreach (MusicName music in Enum.GetValues(typeof(MusicName)))
			{
				audio.music.Add(new MusicItem { name = music, clip = (AudioClip)Blank(typeof(AudioClip), music.ToString()) });
			}
			Activate(root);
		}
		else if (sceneName == "Background")
		{
			GameObject root = Make("Background", background, false);
			// Inactive objects are included again, since the zones are searched before Activate
			// switches the root on.
			foreach (BackgroundObject zone in root.GetComponentsInChildren<BackgroundObject>(true))
			{
				zone.zoneInformation = PrefabBuilder.GetZoneInformation(zone.name);
			}
			Activate(root);
		}
	}

	/// <summary>
	/// The HUD's steps, in the order Model.cs binds: the views' Init before Model.Init and
	/// PostInit (the store model fills the store menus), the views' PostInit after.
	/// </summary>
	static void InitHud(GameObject root)
	{
		// Runs once, before any view's Init below.
		BuyMultiplierButton.StaticInit();
		// Components are visited in hierarchy order, inactive ones included, so menus marked "-"
		// are initialised too. Each matching type must have a public Init with no parameters,
		// since that is the only signature GetMethod asks for.
		foreach (Component component in root.GetComponentsInChildren<Component>(true))
		{
			if (component is Menu || component is SectorsBar || component is Map || component is TutorialArrows || component is TutorialSign)
			{
				component.GetType().GetMethod("Init", Type.EmptyTypes).Invoke(component, null);
			}
		}
		// Model.Init and PostInit run after every view's Init and before the other PostInit calls
		// below, in this order; each instance read here is the one Activate stored from the HUD
		// table.
		Model.instance.Init();
		Model.instance.PostInit();
		IdleSpacePurchaser.instance.PostInit();
		FreedomFightersMenu.instance.PostInit();
		OverdriveBar.instance.PostInit();
		VideoAdButton.instance.PostInit();
		SpecialButton.instance.PostInit();
		CheatsBar.instance.PostInit();
	}

	/// <summary>
	/// The disclaimer's buttons, which the scene wires in the inspector.
	/// </summary>
	static void WireGdprButtons(GDPRDiscaimer gdpr)
	{
		// Find matches PopUp's direct children by name, so these names must agree with the table's
		// "GDPRDisclaimer/PopUp/{...}Button" line.
		Transform popUp = gdpr.popUpDisclaimer.transform;
		popUp.Find("EulaButton").GetComponent<Button>().onClick.AddListener(gdpr.EndUserLicenceAgreement);
		popUp.Find("PrivacyButton").GetComponent<Button>().onClick.AddListener(gdpr.PrivacyPolicy);
		// onClick listeners take no arguments, so a lambda supplies the true that Agree expects.
		popUp.Find("AgreeButton").GetComponent<Button>().onClick.AddListener(() => gdpr.Agree(true));
		popUp.Find("PlayButton").GetComponent<Button>().onClick.AddListener(gdpr.Play);
		popUp.Find("DisagreeButton").GetComponent<Button>().onClick.AddListener(gdpr.Deseagree);
		gdpr.playButton.interactable = false;
	}

	/// <summary>
	/// A scene root, kept inactive while it is filled so that its behaviours wake, as in a loaded
	/// scene, only once every object and field is in place.
	/// </summary>
	static GameObject Make(string name, string[] spec, bool ui)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		Fill(root, spec, ui);
		return root;
	}

	/// <summary>
	/// Sets the singletons of the root's behaviours (a subclass's own static first, a base class's
	/// only when no object of that base class sets it), then wakes the root.
	/// </summary>
	static void Activate(GameObject root)
	{
		// Collected once, inactive objects included, so both passes see the same list.
		Component[] components = root.GetComponentsInChildren<Component>(true);
		// Pass 0 assigns each component to the instance field its own class declares; pass 1 walks
		// its base classes and assigns theirs only if still empty. Example: with B deriving from A
		// and both declaring instance, a B object sets B.instance in pass 0, and in pass 1 it sets
		// A.instance only when no object of exact type A did. Among several objects of one class,
		// the last in hierarchy order wins pass 0 and the first wins pass 1.
		for (int pass = 0; pass < 2; pass++)
		{
			foreach (Component component in components)
			{
				// The walk stops at MonoBehaviour, so engine base classes are never searched;
				// DeclaredOnly keeps each step to the field that class declares itself.
				for (Type type = component.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
				{
					FieldInfo instance = type.GetField("instance", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly);
					bool own = type == component.GetType();
					// IsInstanceOfType skips a static named instance whose type cannot hold this
					// component. The cast to UnityEngine.Object makes == use Unity's equality, so
					// a destroyed object counts as empty while a live one keeps its place.
					if (instance != null && instance.FieldType.IsInstanceOfType(component) && (pass == 0) == own && (own || instance.GetValue(null) as UnityEngine.Object == null))
					{
						instance.SetValue(null, component);
					}
				}
			}
		}
		// Only the root is switched on, so objects marked "-" stay inactive afterwards.
		root.SetActive(true);
	}

	/// <summary>
	/// Builds spec's objects under root; ui objects get a RectTransform, as under a canvas.
	/// </summary>
	public static void Fill(GameObject root, IEnumerable<string> spec, bool ui)
	{
		if (ui)
		{
			// AddComponent<RectTransform> replaces the root's Transform, giving UI roots the same
			// transform type as their children.
			root.AddComponent<RectTransform>();
		}
		// Field lines wait here until every object exists, so a value may point to an object
		// defined further down the table.
		List<string> fields = new List<string>();
		foreach (string line in Expand(spec))
		{
			// Tested on expanded lines, so "@" lines that come from fragments or brace groups are
			// deferred as well.
			if (line.StartsWith("@"))
			{
				fields.Add(line.Substring(1));
				continue;
			}
			// The "-" is trimmed before splitting on ":", leaving the path in parts[0] and the
			// comma list in parts[1]. Example: "TapAreas/TapArea3:BoxCollider,#FieldTapRegion"
			// makes or finds TapAreas/TapArea3, adds a BoxCollider and sets the layer. A line with
			// no ":", such as "Map/You", only makes the object.
			string[] parts = line.TrimStart('-').Split(':');
			GameObject go = Child(root, parts[0], ui);
			if (parts.Length > 1)
			{
				foreach (string token in parts[1].Split(','))
				{
					if (token.StartsWith("#"))
					{
						int layer;
						// A number is taken as the layer index itself; anything else is looked up
						// as a layer name.
						go.layer = int.TryParse(token.Substring(1), out layer) ? layer : LayerMask.NameToLayer(token.Substring(1));
					}
					else if (token.StartsWith("%"))
					{
						// Unity throws when the tag is not defined in the project's tag list.
						go.tag = token.Substring(1);
					}
					else if (go.GetComponent(GetType(token)) == null)
					{
						go.AddComponent(GetType(token));
					}
				}
			}
			// Deactivation comes after the components are added. The "-" is read from the expanded
			// line, and Expand copies a "-" on a "<" line onto every fragment line.
			if (line.StartsWith("-"))
			{
				go.SetActive(false);
			}
		}
		foreach (string line in fields)
		{
			// Each search starts after the previous mark, so the value may itself hold ":", "." or
			// "=". Example: "SlideUpPanel:RectTransform.anchoredPosition=0,-69.5" gives owner
			// "SlideUpPanel", type RectTransform, name anchoredPosition and value "0,-69.5".
			int colon = line.IndexOf(':'), dot = line.IndexOf('.', colon), equals = line.IndexOf('=', dot);
			// Passing null means a missing owner throws instead of being made.
			GameObject owner = Child(root, line.Substring(0, colon), null);
			// The owner must already carry this component from an earlier line, or GetComponent
			// returns null.
			Component component = owner.GetComponent(GetType(line.Substring(colon + 1, dot - colon - 1)));
			string name = line.Substring(dot + 1, equals - dot - 1);
			// A field is tried first, then a public property, which is how RectTransform's
			// sizeDelta and anchoredPosition are reached.
			FieldInfo field = GetField(component.GetType(), name);
			PropertyInfo property = field == null ? component.GetType().GetProperty(name) : null;
			object value = Parse(field != null ? field.FieldType : property.PropertyType, line.Substring(equals + 1), owner, root);
			if (field != null)
			{
				field.SetValue(component, value);
			}
			else
			{
				property.SetValue(component, value);
			}
		}
		// Runs after the field lines, and SetDefaults skips fields that are not null, so table
		// values are kept. Engine components are passed too, but SetDefaults' type loop ends at
		// once for them.
		foreach (Component component in root.GetComponentsInChildren<Component>(true))
		{
			SetDefaults(component, 0);
		}
	}

	/// <summary>
	/// Yields plain lines lazily: brace groups and "&lt;" fragment lines are replaced by their
	/// expansions, recursively, until neither is left, so a bad line throws only when Fill reaches
	/// it.
	/// </summary>
	public static IEnumerable<string> Expand(IEnumerable<string> spec)
	{
		foreach (string line in spec)
		{
			// Only the first "{" is expanded per pass, and the recursive call handles any later
			// group. Example:
			// "{Main,Weapon,New}ModuleMenu/{Name,Description,BuffText,ScopeText,TierText}:Text"
			// gives three lines, each of which gives five, fifteen in all.
			int open = line.IndexOf('{');
			if (open >= 0)
			{
				// Braces cannot nest: close is the first "}" after open.
				int close = line.IndexOf('}', open);
				string inside = line.Substring(open + 1, close - open - 1);
				List<string> choices = new List<string>();
				if (inside.Contains(".."))
				{
					string[] range = inside.Split(new[] { ".." }, StringSplitOptions.None);
					// Both bounds are inclusive, so "1..3" yields "1", "2" and "3"; a lower bound
					// above the upper yields no lines.
					for (int i = int.Parse(range[0]); i <= int.Parse(range[1]); i++)
					{
						choices.Add(i.ToString());
					}
				}
				else
				{
					choices.AddRange(inside.Split(','));
				}
				// Every occurrence of the same braces takes the same choice.
				foreach (string expanded in Expand(choices.ConvertAll(c => line.Replace(line.Substring(open, close - open + 1), c))))
				{
					yield return expanded;
				}
			}
			else if (line.Contains("<"))
			{
				// parts[1] is the fragment name, and only one "<" is read per line.
				string[] parts = line.Split('<');
				string prefix = line.StartsWith("-") ? "-" : "";
				string path = parts[0].TrimStart('-');
				foreach (string fragmentLine in Expand(fragments[parts[1]]))
				{
					// "-" and "@" marks on a fragment line are moved in front of the joined path.
					// Example: "ModuleCombiningMenu/Slot1/ModuleView<ModuleView" yields
					// "ModuleCombiningMenu/Slot1/ModuleView/TierText:Text" and
					// ".../ScopeText:Text".
					string sub = fragmentLine.TrimStart('-', '@');
					string mark = fragmentLine.Substring(0, fragmentLine.Length - sub.Length);
					// A ":" line attaches to the path itself, as
					// "DailyGiftsMenu/FirstRow/Gift0<Gift" gives
					// "DailyGiftsMenu/FirstRow/Gift0:DailyGiftView"; an empty path, a fragment at
					// the root, takes no "/".
					yield return prefix + mark + (sub.StartsWith(":") || path == "" ? path + sub : path + "/" + sub);
				}
			}
			else
			{
				yield return line;
			}
		}
	}

	/// <summary>
	/// The object at path under root, made when ui is not null (parented before any component is
	/// added, and with a RectTransform when ui is set).
	/// </summary>
	static GameObject Child(GameObject root, string path, bool? ui)
	{
		Transform current = root.transform;
		// An empty path names the root itself, as in "@:Type.field" lines.
		if (path == "")
		{
			return root;
		}
		// Each segment is searched among the current object's direct children, and the first with
		// that name is reused, so a second line with the same path reaches the same object.
		foreach (string name in path.Split('/'))
		{
			Transform next = current.Find(name);
			if (next == null)
			{
				if (ui == null)
				{
					// Only field lookups pass null, so a path that no earlier line made is
					// reported with the full path and the root's name.
					throw new UnityException("No object " + path + " under " + root.name);
				}
				GameObject go = new GameObject(name);
				// worldPositionStays is false, so the new object sits at its parent's local
				// origin.
				go.transform.SetParent(current, false);
				if (ui == true)
				{
					go.AddComponent<RectTransform>();
				}
				next = go.transform;
			}
			current = next;
		}
		return current.gameObject;
	}

	/// <summary>
	/// Maps component names to types; it is built on the first call and kept for all later scenes.
	/// </summary>
	static Dictionary<string, Type> types;

	public static Type GetType(string name)
	{
		if (types == null)
		{
			types = new Dictionary<string, Type>();
			// Only the assembly holding SceneBuilder is scanned, and only Component subclasses are
			// kept, keyed by simple name.
			foreach (Type type in typeof(SceneBuilder).Assembly.GetTypes())
			{
				// On a name clash a type without a namespace replaces an earlier one; of two
				// namespaced types, the first enumerated stays.
				if (typeof(Component).IsAssignableFrom(type) && (!types.ContainsKey(type.Name) || type.Namespace == null))
				{
					types[type.Name] = type;
				}
			}
		}
		if (!types.ContainsKey(name))
		{
			throw new UnityException("No component type " + name);
		}
		return types[name];
	}

	static FieldInfo GetField(Type type, string name)
	{
		for (; type != null; type = type.BaseType)
		{
			// DeclaredOnly on each step is needed because Type.GetField never returns a private
			// field declared on a base class; the nearest declaration wins when names repeat.
			FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (field != null)
			{
				return field;
			}
		}
		return null;
	}

	static object Parse(Type type, string value, GameObject owner, GameObject root)
	{
		// Arrays and List<T> are recognised; other collections fall through to the single-value
		// cases.
		Type element = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
		if (element != null)
		{
			// Items are split on ";" and each is parsed by the same rules, so "$A;$B;$C" makes
			// three prefab references.
			string[] values = value.Split(';');
			IList list = type.IsArray ? (IList)Array.CreateInstance(element, values.Length) : (IList)Activator.CreateInstance(type);
			for (int i = 0; i < values.Length; i++)
			{
				object item = Parse(element, values[i], owner, root);
				if (type.IsArray)
				{
					list[i] = item;
				}
				else
				{
					list.Add(item);
				}
			}
			return list;
		}
		if (typeof(UnityEngine.Object).IsAssignableFrom(type))
		{
			// "$" reads a prefab by name from PrefabBuilder, a leading "/" is a path from the
			// root, and anything else is a path from the owner; paths that do not exist throw.
			GameObject go = value.StartsWith("$") ? PrefabBuilder.Get(value.Substring(1)) : value.StartsWith("/") ? Child(root, value.Substring(1), null) : Child(owner, value, null);
			// A GameObject or Transform field gets the object itself; any other type gets that
			// component, or null when the object lacks it.
			return type == typeof(GameObject) ? (object)go : type == typeof(Transform) ? go.transform : go.GetComponent(type);
		}
		if (type.IsEnum)
		{
			// Enum names are matched case-sensitively.
			return Enum.Parse(type, value);
		}
		if (type == typeof(string))
		{
			return value;
		}
		if (type == typeof(bool))
		{
			// bool.Parse accepts "true" or "false" in any letter case.
			return bool.Parse(value);
		}
		// Every remaining value is split on "," and read as floats first, so its text must be
		// numeric; the invariant culture keeps "0.5" meaning one half on devices that use a
		// decimal comma.
		float[] n = Array.ConvertAll(value.Split(','), s => float.Parse(s, CultureInfo.InvariantCulture));
		if (type == typeof(Vector2Int))
		{
			// The cast truncates toward zero, so "5.9,7" would give (5, 7).
			return new Vector2Int((int)n[0], (int)n[1]);
		}
		if (type == typeof(Vector2))
		{
			return new Vector2(n[0], n[1]);
		}
		if (type == typeof(Vector3))
		{
			return new Vector3(n[0], n[1], n[2]);
		}
		if (type == typeof(Color))
		{
			return new Color(n[0], n[1], n[2], n[3]);
		}
		// Single numbers end here, so "12" becomes 12 of the field's own type; n is not used for
		// them, but its parse above still has to succeed.
		return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Matched by exact type, so a field declared as a base or derived type of these is not filled.
	/// </summary>
	static readonly Type[] artTypes = { typeof(Sprite), typeof(Material), typeof(Mesh), typeof(AudioClip), typeof(UnityEngine.Audio.AudioMixer), typeof(UnityEngine.Audio.AudioMixerGroup) };

	/// <summary>
	/// What Unity's deserialization leaves in a serialized field that the scene doesn't set:
	/// empty lists and arrays, new [Serializable] objects, and here blank art. A sprite list gets
	/// enough blanks for the code that indexes it by enum position.
	/// </summary>
	static void SetDefaults(object target, int depth)
	{
		// Walks from the object's class up through its bases while they belong to this assembly
		// and have no namespace, so engine base classes and engine components are left alone.
		for (Type type = target.GetType(); type != null && type.Assembly == typeof(SceneBuilder).Assembly && type.Namespace == null; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				// Skips what Unity would not serialize (NonSerialized, or non-public without
				// SerializeField) and anything already set, such as table values and initialisers;
				// value types are never null, so they are skipped too.
				if (field.IsDefined(typeof(NonSerializedAttribute), false) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), false)) || field.GetValue(target) != null)
				{
					continue;
				}
				Type fieldType = field.FieldType;
				Type element = fieldType.IsArray ? fieldType.GetElementType() : (fieldType.IsGenericType && fieldType.GetGenericTypeDefinition() == typeof(List<>) ? fieldType.GetGenericArguments()[0] : null);
				if (Array.IndexOf(artTypes, fieldType) >= 0)
				{
					field.SetValue(target, Blank(fieldType, field.Name));
				}
				else if (fieldType == typeof(string))
				{
					field.SetValue(target, string.Empty);
				}
				else if (element != null)
				{
					// Sprite lists and arrays get 32 blanks named after the field followed by 0 to
					// 31; every other element type gets an empty collection, art types such as
					// AudioClip included.
					int count = element == typeof(Sprite) ? 32 : 0;
					IList list = fieldType.IsArray ? (IList)Array.CreateInstance(element, count) : (IList)Activator.CreateInstance(fieldType);
					for (int i = 0; i < count; i++)
					{
						if (fieldType.IsArray)
						{
							list[i] = Blank(element, field.Name + i);
						}
						else
						{
							list.Add(Blank(element, field.Name + i));
						}
					}
					field.SetValue(target, list);
				}
				else if (depth < 3 && fieldType.IsClass && !fieldType.IsAbstract && fieldType.IsDefined(typeof(SerializableAttribute), false)
					&& !typeof(UnityEngine.Object).IsAssignableFrom(fieldType) && fieldType.GetConstructor(Type.EmptyTypes) != null)
				{
					object value = Activator.CreateInstance(fieldType);
					// Nested defaults are filled by the same rules before the object is stored in
					// the field.
					SetDefaults(value, depth + 1);
					field.SetValue(target, value);
				}
			}
		}
	}

	public static UnityEngine.Object Blank(Type type, string name)
	{
		// Passing true lets CreateInstance use a non-public parameterless constructor.
		UnityEngine.Object blank = (UnityEngine.Object)Activator.CreateInstance(type, true);
		// The name labels the placeholder with a field name, a field name plus index, or a sound
		// or music name.
		blank.name = name;
		return blank;
	}
}

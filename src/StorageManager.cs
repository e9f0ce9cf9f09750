using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using UnityEngine;

/// <summary>
/// The save. Every model reads and writes StorageManager.data; Store writes it as JSON to a file in
/// Application.persistentDataPath. The file is read back on the first use of data (and again when
/// persistentDataPath points elsewhere, or on Load); no file means a new game.
/// </summary>
public static class StorageManager
{
	const string FILE_NAME = "save.json";

	static StorageData _data;
	// The file _data was read from, so a save folder set later gets its own game.
	static string loadedFilePath;

	static JsonSerializerOptions jsonOptions;

	public static StorageData data
	{
		get
		{
			if (_data == null || loadedFilePath != GetFilePath())
			{
				Load();
			}

			return _data;
		}
	}

	/// <summary>
	/// Reads the save file, or starts a new game when there is none.
	/// </summary>
	public static void Load()
	{
		string filePath = GetFilePath();
		if (File.Exists(filePath))
		{
			_data = JsonSerializer.Deserialize<StorageData>(File.ReadAllText(filePath), GetJsonOptions());
		}
		else
		{
			_data = new StorageData();
		}
		loadedFilePath = filePath;
	}

	public static void Store()
	{
		StorageData dataToStore = data;
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(GetFilePath(), JsonSerializer.Serialize(dataToStore, GetJsonOptions()));
	}

	/// <summary>
	/// A new game: the data goes back to its defaults and the file is removed until the next Store.
	/// </summary>
	public static void Clear()
	{
		_data = new StorageData();
		loadedFilePath = GetFilePath();
		if (File.Exists(loadedFilePath))
		{
			File.Delete(loadedFilePath);
		}
	}

	/// <summary>
	/// Stored at once, so a restart resumes the tutorial where it was.
	/// </summary>
	public static void StoreTutorialState(TutorialStorageState tutorialState)
	{
		data.tutorialState = tutorialState;
		Store();
	}

	static string GetFilePath()
	{
		return Path.Combine(Application.persistentDataPath, FILE_NAME);
	}

	/// <summary>
	/// Public fields by name, enums by name (dictionary keys too), IxdeniaNumber through its own
	/// converter. Saved classes without a parameterless constructor (WeaponStorable) are created
	/// empty and filled from their fields.
	/// </summary>
	static JsonSerializerOptions GetJsonOptions()
	{
		if (jsonOptions == null)
		{
			jsonOptions = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
			jsonOptions.Converters.Add(new JsonStringEnumConverter());
			DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(typeInfo =>
			{
				if (typeInfo.Kind == JsonTypeInfoKind.Object && typeInfo.CreateObject == null && !typeInfo.Type.IsValueType && !typeInfo.Type.IsAbstract)
				{
					Type type = typeInfo.Type;
					typeInfo.CreateObject = () => RuntimeHelpers.GetUninitializedObject(type);
				}
			});
			jsonOptions.TypeInfoResolver = resolver;
		}

		return jsonOptions;
	}
}

/// <summary>
/// Everything the save holds, with the values of a new game. A field missing from an older file
/// keeps its new-game value.
/// </summary>
[Serializable]
public class StorageData
{
	// Model sets money to 0 (plus the StartingMoney buff) and reads this back only after a Store.
	public IxdeniaNumber money = 0;
	public int gems;
	public IxdeniaNumber prisoners = 0;

	public int sector = WavesAndSectorsModel.GetStartingSector();
	public int lastUnlockedSector = WavesAndSectorsModel.GetStartingSector();
	public int wavesUntilNextSector = ModelConfiguration.data.WAVES_PER_NON_BOSS_SECTOR;
	// As after a prestige reset, clearing a sector moves on to the next.
	public bool isAutonextSectorOn = true;

	// LoadWeapons reads an entry for every type: the primary turret starts owned at level 1, the
	// rest locked at level 0 (as WeaponModel.SetBaseValues).
	public Dictionary<WeaponType, WeaponStorable> weaponStorablesByType = NewWeaponStorables();
	// Modules owned and not attached to a weapon.
	public List<Module> modules = new List<Module>();
	public Dictionary<FreedomFighterType, int> freedomFighterLevelsByType = NewDictionary<FreedomFighterType, int>(0);
	public int helicarrierLevel = 1;

	public Dictionary<StoreItemType, bool> isStoreItemBought = NewDictionary<StoreItemType, bool>(false);
	public bool hasStarterPack;
	public bool hasEpicPack;
	public bool disableAds;
	public Dictionary<BoostType, float> boostTimesLeft = NewDictionary<BoostType, float>(0f);
	public Dictionary<AchievementType, AchievementStorable> achievementStorablesByType = NewAchievementStorables();

	// Null until the first save with the game running: no offline time to credit.
	public DateTime? lastQuitDateTime = null;
	// -1: no daily gift claimed yet, so the next one is day 0.
	public int lastClaimedDailyGiftIndex = -1;
	public FirstGiftState firstGiftState = FirstGiftState.WaitingForSector;

	public TutorialStorageState tutorialState = TutorialStorageState.DoingFirstTutorial;
	public ModulesTutorialState modulesTutorialState = ModulesTutorialState.PointingToModulesButton;
	public SpecialButtonState specialButtonState = SpecialButtonState.WaitingForSector;
	public VideoAdButtonState videoAdButtonState = VideoAdButtonState.WaitingForSector;
	public FeedbackMenuState feedbackMenuState = FeedbackMenuState.WaitingForSector;
	public int feedbackMenuShowCount;
	public bool gdprAgreed;

	// Settings (SettingsMenu).
	public bool isSoundMuted;
	public bool isMusicMuted;
	public Lang language = Lang.en;

	// Counters of StatsTracker.
	public StatsData stats = new StatsData();

	static Dictionary<WeaponType, WeaponStorable> NewWeaponStorables()
	{
		Dictionary<WeaponType, WeaponStorable> storables = new Dictionary<WeaponType, WeaponStorable>();
		foreach (WeaponType weaponType in IxdeniaUtils.GetEnumList<WeaponType>())
		{
			int level = weaponType == WeaponType.PrimaryTurret ? 1 : 0;
			storables[weaponType] = new WeaponStorable(level, new Dictionary<int, Module>(), null, false, 0, 0);
		}

		return storables;
	}

	static Dictionary<AchievementType, AchievementStorable> NewAchievementStorables()
	{
		Dictionary<AchievementType, AchievementStorable> storables = new Dictionary<AchievementType, AchievementStorable>();
		foreach (AchievementType achievementType in IxdeniaUtils.GetEnumList<AchievementType>())
		{
			storables[achievementType] = new AchievementStorable();
		}

		return storables;
	}

	static Dictionary<TKey, TValue> NewDictionary<TKey, TValue>(TValue value)
	{
		Dictionary<TKey, TValue> dictionary = new Dictionary<TKey, TValue>();
		foreach (TKey key in IxdeniaUtils.GetEnumList<TKey>())
		{
			dictionary[key] = value;
		}

		return dictionary;
	}
}

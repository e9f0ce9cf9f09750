using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Localization item.
/// </summary>
public class LocalizationItem : MonoBehaviour
{
	public string key = string.Empty;
	public List<string> parameters = new List<string>();

	/// <summary>
	/// Shared by all items; each resolver keeps no state.
	/// </summary>
	public static Dictionary<LocalizationItemType, ILocalizationResolver> resolvers = new Dictionary<LocalizationItemType, ILocalizationResolver>{
		{LocalizationItemType.Auto, new AutoResolver()},
		{LocalizationItemType.Text, new TextResolver()}, 
		{LocalizationItemType.Toolip, new TooltipResolver()}, 
		{LocalizationItemType.TextMeshPro, new TextMeshProResolver()}
	};

	public LocalizationItemType localizationItemType;

	private void Start()
	{
		Resolve();
		// Subscribed after the first resolve so text is current both now and after each language
		// switch.
		Localization.onLanguageChange += Resolve;
	}

	private void Resolve()
	{
		string text = Localization.GetText(key, parameters);
		// Throws if the item type has no entry in the resolver table.
		resolvers[localizationItemType].setString(this, text);
	}

	private void OnDestroy()
	{
		// Unsubscribing keeps the static event from calling into a destroyed item.
		Localization.onLanguageChange -= Resolve;
	}
}

public class TextResolver : ILocalizationResolver
{
	public void setString(MonoBehaviour mono, string text)
	{
        mono.GetComponent<Text>().text = text;
    }
}

public class TextMeshProResolver : ILocalizationResolver
{
    public void setString(MonoBehaviour mono, string text)
    {
        mono.GetComponent<TextMeshProUGUI>().text = text;
    }
}

public class TooltipResolver : ILocalizationResolver
{
	public void setString(MonoBehaviour mono, string text)
	{
		mono.GetComponent<IxdeniaButton>().tooltipText = text;
	}
}

public class AutoResolver : ILocalizationResolver
{
    public void setString(MonoBehaviour mono, string text)
    {
		// Both checks run, so an object with Text and a button gets both the text and the tooltip
		// set.
		if (mono.GetComponent<Text>() != null)
			new TextResolver().setString(mono, text);

		if (mono.GetComponent<IxdeniaButton>() != null)
			new TooltipResolver().setString(mono, text);
    }
}

/// <summary>
/// The texts of the game, by key, in the current language. They are read from
/// StreamingAssets/localization.csv (the sheet LocalizationUpdater downloads): a header row, then
/// a key column and one column per Lang member, in Lang order. Marks in a text are replaced by name
/// ("{DAY}") or by position ("{0}").
/// </summary>
public static class Localization
{
	public static event System.Action onLanguageChange;

	// Texts per key, one per Lang member.
	static Dictionary<string, string[]> textsByKey;
	static Lang _language;

	/// <summary>
	/// At start, the language kept in the save.
	/// </summary>
	public static Lang language
	{
		get
		{
			LoadIfNeeded();
			return _language;
		}
	}

	/// <summary>
	/// Every shown text resolves again through onLanguageChange.
	/// </summary>
	public static void SetLanguage(Lang newLanguage)
	{
		LoadIfNeeded();
		_language = newLanguage;
		if (onLanguageChange != null)
		{
			onLanguageChange();
		}
	}

	/// <summary>
	/// A key that is not in the file gives the key itself; a cell left empty gives the text of the
	/// first language.
	/// </summary>
	public static string GetText(string key)
	{
		LoadIfNeeded();
		string[] texts;
		if (!textsByKey.TryGetValue(key, out texts))
		{
			return key;
		}

		return texts[(int)_language] ?? texts[0] ?? string.Empty;
	}

	/// <summary>
	/// toUpper gives the text in capitals ("1.5 HOURS").
	/// </summary>
	public static string GetText(string key, bool toUpper)
	{
		string text = GetText(key);
		return toUpper ? text.ToUpperInvariant() : text;
	}

	/// <summary>
	/// Each "{NAME}" in the text becomes replacements["NAME"].
	/// </summary>
	public static string GetText(string key, Dictionary<string, string> replacements)
	{
		string text = GetText(key);
		foreach (KeyValuePair<string, string> replacement in replacements)
		{
			text = text.Replace("{" + replacement.Key + "}", replacement.Value);
		}

		return text;
	}

	/// <summary>
	/// Each "{i}" in the text becomes parameters[i].
	/// </summary>
	public static string GetText(string key, List<string> parameters)
	{
		string text = GetText(key);
		for (int i = 0; i < parameters.Count; i++)
		{
			text = text.Replace("{" + i + "}", parameters[i]);
		}

		return text;
	}

	static void LoadIfNeeded()
	{
		if (textsByKey != null)
		{
			return;
		}

		textsByKey = new Dictionary<string, string[]>();
		int languageCount = System.Enum.GetValues(typeof(Lang)).Length;
		string filePath = System.IO.Path.Combine(Application.streamingAssetsPath, "localization.csv");
		LINQtoCSV.CsvFileDescription fileDescription = new LINQtoCSV.CsvFileDescription { FirstLineHasColumnNames = true };
		using (System.IO.StreamReader stream = new System.IO.StreamReader(filePath))
		{
			foreach (MyDataRow row in new LINQtoCSV.CsvContext().Read<MyDataRow>(stream, fileDescription))
			{
				if (row[0].Value == null)
				{
					continue;
				}
				string[] texts = new string[languageCount];
				for (int i = 0; i < languageCount && i + 1 < row.Count; i++)
				{
					texts[i] = row[i + 1].Value;
				}
				textsByKey[row[0].Value] = texts;
			}
		}

		_language = StorageManager.data.language;
	}
}

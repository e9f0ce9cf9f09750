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

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup with sound and music on/off and the language. The choices are kept in the save and
/// applied again at start through LoadDataFromStorage.
/// </summary>
public class SettingsMenu : Menu
{
	public static SettingsMenu instance;

	/// <summary>
	/// The HUD button that opens and closes this menu.
	/// </summary>
	public IxdeniaButton openButton;


	public override void Init()
	{
		base.Init();
		instance = this;
		openButton.onClick.AddListener(() => {
			if (IsOn()) {
				Hide();
			}
			else {
				Show();
			}
		});
		AddButtonClickListener("SoundButton", () => {
			AudioManager.TogglMuteSFX();
			StorageManager.data.isSoundMuted = AudioManager.IsSFXMuted();
			StorageManager.Store();
			UpdateButtons();
		});
		AddButtonClickListener("MusicButton", () => {
			AudioManager.TogglMuteMusic();
			StorageManager.data.isMusicMuted = AudioManager.IsMusicMuted();
			StorageManager.Store();
			UpdateButtons();
		});
		AddButtonClickListener("LanguageButton", () => {
			StorageManager.data.language = GetNextLanguage(StorageManager.data.language);
			StorageManager.Store();
			ApplyLanguage();
		});
	}


	protected override bool HasScroll()
	{
		return false;
	}


	public override void Show()
	{
		base.Show();
		UpdateButtons();
	}


	/// <summary>
	/// Called by AudioManager once it is set up, so the mixer can be muted. Nothing is stored here.
	/// </summary>
	public void LoadDataFromStorage()
	{
		if (StorageManager.data.isSoundMuted) {
			AudioManager.MuteSFX();
		}
		if (StorageManager.data.isMusicMuted) {
			AudioManager.MuteMusic();
		}
		ApplyLanguage();
	}


	/// <summary>
	/// Localization raises onLanguageChange, which re-resolves every localized text.
	/// </summary>
	void ApplyLanguage()
	{
		Localization.SetLanguage(StorageManager.data.language);
		UpdateButtons();
	}


	/// <summary>
	/// Languages cycle in Lang order, the last one going back to the first.
	/// </summary>
	Lang GetNextLanguage(Lang language)
	{
		List<Lang> languages = IxdeniaUtils.GetEnumList<Lang>();
		return languages[(languages.IndexOf(language) + 1) % languages.Count];
	}


	/// <summary>
	/// Each button's "Off" child shows while its sound is muted.
	/// </summary>
	void UpdateButtons()
	{
		FindGameObject("SoundButton/Off").SetActive(AudioManager.IsSFXMuted());
		FindGameObject("MusicButton/Off").SetActive(AudioManager.IsMusicMuted());
		SetText("LanguageButton/Text", StorageManager.data.language.ToString().ToUpper());
	}
}

/*
 * One freedom fighter row: Init caches the children and wires the buy and upgrade buttons, and
 * ChangeFreedomFighter redraws the row from a fighter's data. Both buttons upgrade the current
 * type through the proxy. The row stays bound to the last fighter passed in, so the buttons act on
 * that fighter's type.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreedomFighterPanel : IxdeniaBehaviour
{

	private FreedomFighterType freedomFighterType;
	private GameObject unbought;
	private GameObject bought;
	private IxdeniaButton buyButton;
	private IxdeniaButton upgradeButton;
	private GameObject levelText;
	private GameObject maxedText;


	public FreedomFighterPanel()
	{
	}


	public void Init()
	{
		bought = FindGameObject("Bought");
		unbought = FindGameObject("Unbought");
		levelText = FindGameObject("LevelText");
		maxedText = FindGameObject("MaxedText");
		buyButton = GetButton("Unbought/BuyButton");
		upgradeButton = GetButton("Bought/UpgradeButton");
		AddButtonClickListener(
			"Unbought/BuyButton",
			() => {
				// Buying goes through the same upgrade call; it also counts an enlistment and
				// plays a sound whose enum name is built from the type.
				Proxy.instance.UpgradeFreedomFighter(freedomFighterType);
				StatsTracker.GetData().totalFreedomFightersEnlisted++;
				AudioManager.PlaySound(IxdeniaUtils.GetEnumFromString<SoundEffectName>("new_freedom_fighter_" + freedomFighterType));
			}
		);
		AddButtonClickListener(
			"Bought/UpgradeButton",
			() => {
				Proxy.instance.UpgradeFreedomFighter(freedomFighterType);
				AudioManager.PlaySound(SoundEffectName.upgrade_weapon);
			}
		);
	}


	public void ChangeFreedomFighter(FreedomFighter freedomFighter)
	{
		freedomFighterType = freedomFighter.TYPE;
		GetText("NameText").text = freedomFighter.NAME;
		string buffText = Localization.GetText("FF_BUFF_" + freedomFighter.BUFF);
		string benefitString;
		if (freedomFighter.BUFF == FreedomFighterBuffType.WavesPerSector) {
			// Get rid of decimals (ugly hack :D).
			IxdeniaNumber benefit = freedomFighter.GetBenefit();
			// The wave benefit goes through int parsing of its natural string and is shown as a
			// whole number.
			benefitString = int.Parse(benefit.NaturalString()) + "";
		}
		else {
			benefitString = freedomFighter.GetBenefit().ToFormattedString();
		}
		// The description is the buff label, the operation sign and the benefit, separated by
		// spaces.
		SetText("DescriptionText", buffText + " " + freedomFighter.GetOperationChar() + " " + benefitString);
		SetText("LevelText", Localization.GetText("LEVEL_SHORT") + freedomFighter.GetLevel());
		if (freedomFighter.IsBought()) {
			bought.SetActive(true);
			unbought.SetActive(false);
			levelText.SetActive(true);
			string compactNumberString = NumberConverter.Convert(freedomFighter.GetNextUpgradePrice());
			SetText("Bought/UpgradeButton/PriceText", "" + compactNumberString);
		}
		else {
			bought.SetActive(false);
			unbought.SetActive(true);
			levelText.SetActive(false);
			string compactNumberString = NumberConverter.Convert(freedomFighter.UNLOCK_PRICE);
			SetText("Unbought/BuyButton/PriceText", "" + compactNumberString);
		}
		UpdateBuyAndUpgradeButtonsEnabledStatus();
		// At max level the upgrade button is hidden in favour of the maxed label, after its
		// interactable state was already set above.
		if (freedomFighter.GetLevel() == freedomFighter.MAX_LEVEL) {
			upgradeButton.gameObject.SetActive(false);
			maxedText.SetActive(true);
		}
		else {
			upgradeButton.gameObject.SetActive(true);
			maxedText.SetActive(false);
		}
	}


	public void UpdateBuyAndUpgradeButtonsEnabledStatus()
	{
		buyButton.interactable = Proxy.instance.IsFreedomFighterAffordable(freedomFighterType);
		// Both buttons use the same single affordability check.
		upgradeButton.interactable = buyButton.interactable;
	}


	public void SetSprite(Sprite sprite)
	{
		Find("Image").GetComponent<Image>().sprite = sprite;
	}

}

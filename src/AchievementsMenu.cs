using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup listing every achievement with its tier, its count towards the next tier and the gems
/// waiting to be collected. Rows come from the "AchievementPanel" prefab and are named after their
/// type.
/// </summary>
public class AchievementsMenu : Menu
{
	public static AchievementsMenu instance;

	private const string ROWS_PATH = "ScrollView/ScrollContent/";

	private Dictionary<AchievementType, Achievement> achievementsByType;


	public override void Init()
	{
		base.Init();
		instance = this;
	}


	/// <summary>
	/// Called once the achievements model has loaded; the rows are made here.
	/// </summary>
	public void OnAchievementsChange(Dictionary<AchievementType, Achievement> achievementsByType)
	{
		this.achievementsByType = achievementsByType;
		foreach (AchievementType type in IxdeniaUtils.GetEnumList<AchievementType>()) {
			CreateRow(achievementsByType[type]);
			UpdateRow(achievementsByType[type]);
		}
	}


	void CreateRow(Achievement achievement)
	{
		GameObject row = InstantiateFromPrefab("AchievementPanel");
		row.transform.SetParent(GetScrollContentTransform(), false);
		row.name = achievement.TYPE.ToString();
		AddButtonClickListener(GetRowPath(achievement) + "CollectButton", () => {
			Model.instance.CollectAchievementReward(achievement);
			AudioManager.PlaySound(SoundEffectName.reward);
			UpdateRow(achievement);
		});
	}


	public void OnAchievementChange(Achievement achievement)
	{
		UpdateRow(achievement);
	}


	public override void Show()
	{
		base.Show();
		foreach (Achievement achievement in achievementsByType.Values) {
			UpdateRow(achievement);
		}
	}


	string GetRowPath(Achievement achievement)
	{
		return ROWS_PATH + achievement.TYPE + "/";
	}


	/// <summary>
	/// Tiers show one-based, 0 meaning none reached. The count is shown against the next tier's
	/// target, or the last one once the maximum tier is reached. The reward is what a collect
	/// gives now, or else what the next tier will give.
	/// </summary>
	void UpdateRow(Achievement achievement)
	{
		int tier = achievement.GetCurrentTier();
		int nextTier = tier + 1;
		if (nextTier > Achievement.GetMaxTier()) {
			nextTier = Achievement.GetMaxTier();
		}
		string count;
		if (Achievement.IsIntType(achievement)) {
			count = NumberConverter.Convert(achievement.GetCountInt());
		}
		else {
			count = NumberConverter.Convert(achievement.GetCount());
		}
		int reward = achievement.GetCurrentReward();
		if (reward == 0) {
			reward = achievement.GetNextReward();
		}
		string rowPath = GetRowPath(achievement);
		SetText(rowPath + "NameText", achievement.NAME);
		SetText(rowPath + "TierText", (tier + 1) + "/" + (Achievement.GetMaxTier() + 1));
		SetText(rowPath + "CountText", count + "/" + NumberConverter.Convert(achievement.COUNTS_TO_REACH_TIER[nextTier]));
		SetText(rowPath + "RewardText", "+" + reward);
		GetButton(rowPath + "CollectButton").interactable = !achievement.IsRewardCollected();
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// HUD button that opens and closes the achievements menu; its "AttentionDot" child shows while a
/// reward waits to be collected. Tutorials unlock it with the inherited Unlock.
/// </summary>
public class AchievementsButton : IxdeniaButton
{
	public static AchievementsButton instance;

	void Awake()
	{
		instance = this;
		onClick.AddListener(() => {
			if (AchievementsMenu.instance.IsOn()) {
				AchievementsMenu.instance.Hide();
			}
			else {
				AchievementsMenu.instance.Show();
			}
		});
	}

	public void OnAchievementsChange(Dictionary<AchievementType, Achievement> achievementsByType)
	{
		UpdateAttentionDot();
	}

	public void OnAchievementChange(Achievement achievement)
	{
		UpdateAttentionDot();
	}

	void UpdateAttentionDot()
	{
		transform.Find("AttentionDot").gameObject.SetActive(!Model.instance.AreAllAchievementRewardsCollected());
	}
}

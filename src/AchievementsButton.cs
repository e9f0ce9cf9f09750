using UnityEngine;

/// <summary>
/// HUD button that opens and closes the achievements menu. Tutorials unlock it with the inherited
/// Unlock.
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
}

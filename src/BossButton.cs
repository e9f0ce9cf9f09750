using UnityEngine;

/// <summary>
/// Shown after the boss time ran out and the player was sent back from the boss sector; a tap
/// takes the player back to the last unlocked sector, where the boss waits. It hides itself on
/// arriving there (through Proxy.HideBossButton) or when auto-next is toggled.
/// </summary>
public class BossButton : IxdeniaBehaviour
{
	public static BossButton instance;

	/// <summary>
	/// Starts hidden; Start runs on the first Show, which is when the listener is added.
	/// </summary>
	void Awake()
	{
		instance = this;
		Hide();
	}

	void Start()
	{
		AddButtonClickListener(string.Empty, () => {
			// Ignored during a cloud transition, like the sector buttons.
			if (!Proxy.instance.IsCloudsTransitionOn()) {
				Hide();
				Model.instance.GoToLastUnlockedSector();
			}
		});
	}
}

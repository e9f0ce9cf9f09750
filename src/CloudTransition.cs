using UnityEngine;

/// <summary>
/// Clouds that cover the field while the background changes zone. Halfway through, with the
/// screen covered, the background swaps; at the end the clouds go. While it is on, weapons and
/// drones hold fire and the sector buttons are ignored.
/// </summary>
public class CloudTransition : IxdeniaBehaviour
{
	public static CloudTransition instance;

	private GameObject clouds;

	/// <summary>
	/// Starts hidden, so it must be created active for this to run. IsOn is true while shown.
	/// </summary>
	void Awake()
	{
		instance = this;
		Hide();
	}

	/// <summary>
	/// Lasts BackgroundManager.CLOUDS_DURATION, the time the sector change waits before the new
	/// wave comes.
	/// </summary>
	public void DoTransition()
	{
		Show();
		clouds = Instantiate(BackgroundManager.instance.cloudTranstitionPrefab, transform);
		Invoke(OnScreenCovered, BackgroundManager.CLOUDS_DURATION / 2f);
		Invoke(OnTransitionEnd, BackgroundManager.CLOUDS_DURATION);
	}

	void OnScreenCovered()
	{
		BackgroundManager.instance.OnCloudTransitionAction();
	}

	/// <summary>
	/// Hidden before telling the background, so listeners of the end already see IsOn false.
	/// </summary>
	void OnTransitionEnd()
	{
		Destroy(clouds);
		Hide();
		BackgroundManager.instance.OnCloudTransitionEnd();
	}
}

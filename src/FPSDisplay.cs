using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Frames-per-second readout for debugging, switched on and off from the cheats bar.
/// </summary>
public class FPSDisplay : IxdeniaBehaviour
{
	public static FPSDisplay instance;

	/// <summary>
	/// Frame time smoothed over about ten frames, so the number does not flicker; 0 until the first
	/// frame shown.
	/// </summary>
	float averageDeltaTime;

	/// <summary>
	/// Starts hidden, so it must be created active for this to run.
	/// </summary>
	void Awake()
	{
		instance = this;
		Hide();
	}

	void Update()
	{
		if (averageDeltaTime == 0f) {
			averageDeltaTime = Time.deltaTime;
		}
		averageDeltaTime += (Time.deltaTime - averageDeltaTime) * 0.1f;
		GetComponent<Text>().text = Mathf.RoundToInt(1f / averageDeltaTime) + " FPS";
	}

	public void Toggle()
	{
		if (IsOn()) {
			Hide();
		}
		else {
			Show();
		}
	}
}

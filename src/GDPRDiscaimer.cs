/*
 * Shows the consent pop-up at start until StorageManager records agreement. Play saves that
 * agreement and hides the pop-up, the two link buttons open external pages, and Deseagree quits
 * the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class GDPRDiscaimer : MonoBehaviour
{
	public GameObject popUpDisclaimer;

	public IxdeniaButton playButton;

	private void Start()
	{
		popUpDisclaimer.SetActive(!StorageManager.data.gdprAgreed);
	}

	public void EndUserLicenceAgreement()
	{
		Application.OpenURL("https://www.gamestudio.example/eula");
	}

	public void PrivacyPolicy()
	{
		Application.OpenURL("https://www.gamestudio.example/privacy-policy");
	}

	public void Agree(bool active)
	{
		// Each call flips the play button's interactable state.
		playButton.interactable = !playButton.interactable;
	}

	public void Play()
	{
		StorageManager.data.gdprAgreed = true;
		// The flag is stored before the pop-up closes, so Start keeps the pop-up hidden on later
		// launches.
		StorageManager.Store();
		popUpDisclaimer.SetActive(false);
	}

	public void Deseagree()
	{
		Application.Quit();
		Debug.Log("QUIT");
	}
}

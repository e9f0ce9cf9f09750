/*
 * Keeps one static current instance that other code registers or clears, and shows or hides its
 * game object; with no instance registered, both calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DarkOutside : IxdeniaBehaviour
{

	private static DarkOutside currentInstance;

	public DarkOutside()
	{
	}


	public static void SetCurrentInstance(DarkOutside aCurrentInstance)
	{
		currentInstance = aCurrentInstance;
	}


	public static void ClearCurrentInstance()
	{
		currentInstance = null;
	}


	public static void HideCurrentInstance()
	{
		if (currentInstance != null) {
			currentInstance.gameObject.SetActive(false);
		}
	}


	public static void ShowCurrentInstance()
	{
		if (currentInstance != null) {
			currentInstance.gameObject.SetActive(true);
		}
	}

}

/*
 * Starts a sheet refresh for this configuration asset and lets the caller wait for it to finish.
 * It builds a new GameObject with a ConfigurationUpdateValues component, copies this asset's
 * gSheetKey, name, gid and update flags onto it, turns off createAsset, and then yields that
 * component's ReadCoroutine.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfigurationScriptableObject : UpdateableScriptableObject
{
	public override IEnumerator UpdateValues()
	{
		GameObject gameObject = new GameObject();
		gameObject.AddComponent<ConfigurationUpdateValues>();
		gameObject.GetComponent<ConfigurationUpdateValues>().key = gSheetKey;
		gameObject.GetComponent<ConfigurationUpdateValues>().name = name;
		gameObject.GetComponent<ConfigurationUpdateValues>().gid = gid;
		gameObject.GetComponent<ConfigurationUpdateValues>().autoUpdate = autoUpdate;
		gameObject.GetComponent<ConfigurationUpdateValues>().androidAutoUpdate = androidAutoUpdate;
		gameObject.GetComponent<ConfigurationUpdateValues>().createAsset = false;
		yield return gameObject.GetComponent<ConfigurationUpdateValues>().ReadCoroutine();
	}
}

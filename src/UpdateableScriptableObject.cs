/*
 * Base asset type that carries the sheet coordinates and auto-update switches for a configuration
 * asset. The table subclass refreshes by creating a temporary GameObject and copying these
 * settings onto a ConfigurationTableUpdateValues component. It then yields that component's
 * ReadCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;



public class UpdateableScriptableObject : ScriptableObject
{
	public bool autoUpdate;
	public bool androidAutoUpdate = true;
	public String gSheetKey = string.Empty;
	public String name = string.Empty;
	public String gid =string.Empty;

	public virtual IEnumerator UpdateValues()
	{
		// A subclass without its own override throws as soon as it is asked to update.
		throw new Exception("UpdateValues not implemented for base clase ");
	}
	
}


public class ConfigurationTableScriptableObject : UpdateableScriptableObject
{

	public override IEnumerator UpdateValues()
	{
		GameObject go = new GameObject();
		go.AddComponent<ConfigurationTableUpdateValues>();
		go.GetComponent<ConfigurationTableUpdateValues>().key = gSheetKey;
		go.GetComponent<ConfigurationTableUpdateValues>().name = name;
		go.GetComponent<ConfigurationTableUpdateValues>().gid = gid;
		go.GetComponent<ConfigurationTableUpdateValues>().autoUpdate = autoUpdate;
		go.GetComponent<ConfigurationTableUpdateValues>().androidAutoUpdate = androidAutoUpdate;
		go.GetComponent<ConfigurationTableUpdateValues>().createAsset = false;
		// Yielding the inner enumerator makes a Unity coroutine wait for the whole read before
		// UpdateValues finishes.
		yield return go.GetComponent<ConfigurationTableUpdateValues>().ReadCoroutine();
	}
	
	
}

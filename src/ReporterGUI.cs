/*
 * Looks up the Reporter on the same GameObject in Awake, then has it draw on each OnGUI call.
 */
using UnityEngine;

public class ReporterGUI : MonoBehaviour 
{
	Reporter reporter;
	
	void Awake () 
	{
		reporter = gameObject.GetComponent<Reporter>();
	}
	
	void OnGUI () 
	{
		reporter.OnGUIDraw();
	}
}

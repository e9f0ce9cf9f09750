/*
 * Menu that adds only a static instance slot to the Menu behaviour.
 */
using UnityEngine;

public class EpicBeaconMenu : Menu
{

	public static EpicBeaconMenu instance;

	public EpicBeaconMenu()
	{
	}

}

/*
 * A menu with only a static instance field and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class StarterBeaconMenu : Menu
{
    public static StarterBeaconMenu instance;
}

/*
 * Close button that looks for a Menu on its parent and then its grandparent, throwing if neither
 * has one; a click hides that menu and plays the open menu sound in place of the default click
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitButton : IxdeniaBehaviour
{

	public ExitButton()
	{
	}


	void Start()
	{
		Menu menu = transform.parent.GetComponent<Menu>();
		if (menu == null) {
			menu = transform.parent.parent.GetComponent<Menu>();
			if (menu == null) {
				throw new UnityException("Object " + transform.parent.parent + " doesn't have a Menu component. Also " + transform.parent + " doesn't have it.");
			}
		}
		GetComponent<IxdeniaButton>().onClick.AddListener(() => { menu.Hide(); AudioManager.PlaySound(SoundEffectName.open_menu); });
		GetComponent<IxdeniaButton>().playClickSound = false;
	}

}

/*
 * Toggles the cheats bar on each click and shows the button only in debug builds; the local
 * cheatsEnabled flag is false, so in other builds the button deactivates itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheatsButton : IxdeniaBehaviour
{
    public static CheatsButton instance;

    private void Start()
    {
        instance = this;

        // The listener reads CheatsBar.instance when clicked, so that instance must be set before
        // the first click.
        GetComponent<IxdeniaButton>().onClick.AddListener(() =>
        {
            if (CheatsBar.instance.IsOn())
            {
                CheatsBar.instance.Hide();
            } else
            {
                CheatsBar.instance.Show();
            }
        });

        bool cheatsEnabled = false;
        if (Debug.isDebugBuild || cheatsEnabled)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}

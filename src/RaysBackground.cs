/*
 * While this object is active, the current dark outside overlay is hidden. It is shown again when
 * this object is disabled.
 */
using UnityEngine;

public class RaysBackground : MonoBehaviour 
{
    void OnEnable()
    {
        DarkOutside.HideCurrentInstance();
    }

    void OnDisable()
    {
        DarkOutside.ShowCurrentInstance();
    }
}

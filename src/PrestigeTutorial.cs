/*
 * A component with empty Start and Update methods.
 */
using UnityEngine;

public class PrestigeTutorial : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}

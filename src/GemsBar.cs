/*
 * Writes the gem count as plain integer text into the child named Text.
 */
using UnityEngine;

public class GemsBar : IxdeniaBehaviour
{
    public static GemsBar instance;

    public void SetGems(int gems)
    {
        SetText("Text", "" + gems);
    }
}

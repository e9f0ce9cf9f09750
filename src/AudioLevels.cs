/*
 * Four named volume levels, each tied to a fixed integer, running from off at -80 up to high at 0.
 */
using UnityEngine;

public enum AudioLevels
{
    off = -80,
    low = -30,
    medium = -20,
    high = 0
}

/*
 * The four states of the sound and music buttons, from Off to High.
 */
using UnityEngine;

public enum SoundAndMusicButtonsStates
{
    Off,
    Low,
    Medium,
    High,
}

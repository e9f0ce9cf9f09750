/*
 * The stages of the video ad button, from waiting for a sector to showing the ad.
 */
using UnityEngine;

public enum VideoAdButtonState
{
    WaitingForSector,
    WaitingTime,
    ShowingButton,
    ShowingAd
}

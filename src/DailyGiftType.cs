/*
 * The two kinds of daily gift a player can receive: gems or a module.
 */
using UnityEngine;

public enum DailyGiftType
{
    Gems,
    Module
}

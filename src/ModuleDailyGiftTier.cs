/*
 * The two module tiers a daily gift can come from: Low or Medium.
 */
using UnityEngine;

public enum ModuleDailyGiftTier
{
    Low,
    Medium
}

/*
 * The four kinds of boost, with values 0 to 3 in declaration order.
 */
using UnityEngine;

public enum BoostType
{
    WeaponsBoost,
    FiringSquad,
    ValuableMetal,
    TimeWarp
}

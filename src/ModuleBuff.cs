/*
 * The four stats a module can buff: damage, speed, money and critical damage.
 */
using UnityEngine;

public enum ModuleBuff
{
    Damage,
    Speed,
    Money,
    CriticalDamage,
}

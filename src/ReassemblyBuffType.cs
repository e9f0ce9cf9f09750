/*
 * The kinds of reassembly buff: damage, speed, AOE and module slots.
 */
using UnityEngine;

public enum ReassemblyBuffType
{
    Damage,
    Speed,
    AOE,
    ModuleSlots
}

/*
 * How far a module's effect reaches: Solo, Adjacent or Universal.
 */
using UnityEngine;

public enum ModuleScope
{
    Solo,
    Adjacent,
    Universal
}

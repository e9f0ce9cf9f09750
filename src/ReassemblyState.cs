/*
 * The states of reassembly, from Invisible through Disabled and Enabled to Bought.
 */
using UnityEngine;

public enum ReassemblyState
{
    Invisible,
    Disabled,
    Enabled,
    Bought
}

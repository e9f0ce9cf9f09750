/*
 * Three quality levels, Low, Medium and High, with values 0 to 2.
 */
using UnityEngine;

public enum Quality
{
    Low,
    Medium,
    High,
}

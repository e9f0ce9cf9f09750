/*
 * The kinds of localized item: Auto, Text, Toolip or TextMeshPro.
 */
using UnityEngine;

public enum LocalizationItemType
{
    Auto,
    Text,
    Toolip,
    TextMeshPro,
}

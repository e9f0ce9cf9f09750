/*
 * The currencies a price can use, dollars or gems, plus None for no currency.
 */
using UnityEngine;

public enum Currency
{
    Dollars,
    Gems,
    None
}

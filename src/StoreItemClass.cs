/*
 * The broad store item categories, such as pack, gem pack, drone, Tapjoy and module.
 */
using UnityEngine;

public enum StoreItemClass
{
    Pack,
    GemPack,
    Drone,
    Tapjoy,
    Module,
}

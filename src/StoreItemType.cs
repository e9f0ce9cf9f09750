/*
 * Fifteen store items, numbered 0 to 14 in order: four gem packs, the drones and a bundle, the
 * starter and epic packs, ad removal, module tiers and Tapjoy.
 */
using UnityEngine;

public enum StoreItemType
{
    SmallGemPack,
    MediumGemPack,
    LargeGemPack,
    MassiveGemPack,
    ReaperDrone,
    BombardDrone,
    PiercerDrone,
    DroneBundle,
    StarterPack,
    EpicPack,
    DisableAds,
    Tier1To3Module,
    Tier3To4Module,
    Tier4To5Module,
    Tapjoy,
}

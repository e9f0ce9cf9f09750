/*
 * The store sections: gem packs, drones, modules, bundles and Tapjoy.
 */
using UnityEngine;

public enum StoreSectionType
{
    GemPacks,
    Drones,
    Modules,
    Bundles,
    Tapjoy,
}

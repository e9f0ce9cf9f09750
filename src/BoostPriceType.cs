/*
 * The two ways a boost can be priced: by a video or in gems.
 */
using UnityEngine;

public enum BoostPriceType
{
    Video,
    Gems
}

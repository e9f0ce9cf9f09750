/*
 * The kinds of reward a coupon can give: a starter pack, an epic pack or a module.
 */
using UnityEngine;

public enum CouponRewardType
{
    STARTER_PACK,
    EPIC_PACK,
    MODULE
}

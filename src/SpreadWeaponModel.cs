/*
 * Adds the spread shot count and the angle between shots, read from configuration after the base
 * class values in FetchValues.
 */
using UnityEngine;

public class SpreadWeaponModel : WeaponModel
{
    public int SPREAD_SHOT_COUNT;
    public float SPREAD_ANGLE_BETWEEN_SHOTS;

    public SpreadWeaponModel()
    {

    }

    public override void FetchValues()
    {
        base.FetchValues();

        SPREAD_SHOT_COUNT = GetInt("SPREAD_SHOT_COUNT");
        SPREAD_ANGLE_BETWEEN_SHOTS = GetFloat("SPREAD_ANGLE_BETWEEN_SHOTS");
    }
}

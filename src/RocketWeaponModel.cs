/*
 * Extends WeaponModel with rocket explosion settings read in SetBaseValues. The explosion radius
 * is the base value passed through the reassembly AOE buff and then the freedom-fighter AOE buff.
 * Explosion damage is CalculateDps(false) divided by the fire rate, a per-shot amount, times the
 * configured factor.
 */
using UnityEngine;

public class RocketWeaponModel : WeaponModel
{
    public float ROCKET_EXPLOSION_RADIUS;
    public float ROCKET_EXPLOSION_DAMAGE_FACTOR;

    public RocketWeaponModel()
    {

    }

    public float GetExplosionRadius()
    {
        float radius = ROCKET_EXPLOSION_RADIUS;
        radius = Model.instance.GetReassembliesModel().Operate(radius, ReassemblyBuffType.AOE, TYPE).GetFloat();
        radius = Model.instance.GetFreedomFightersModel().Operate(radius, FreedomFighterBuffType.AoeRadius).GetFloat();
        return radius;
    }

    public IxdeniaNumber GetExplosionDamage() {
        return CalculateDps(false) / GetFireRate() * ROCKET_EXPLOSION_DAMAGE_FACTOR;
    }

    public override void SetBaseValues()
    {
        base.SetBaseValues();

        ROCKET_EXPLOSION_RADIUS = GetFloat("ROCKET_EXPLOSION_RADIUS");
        ROCKET_EXPLOSION_DAMAGE_FACTOR = GetFloat("ROCKET_EXPLOSION_DAMAGE_FACTOR");
    }
}

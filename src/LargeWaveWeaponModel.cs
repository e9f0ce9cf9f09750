/// <summary>
/// Weapon model that adds nothing to WeaponModel's behaviour.
/// </summary>
public class LargeWaveWeaponModel : WeaponModel {
    public LargeWaveWeaponModel() : base() {
    }
}

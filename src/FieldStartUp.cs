/// <summary>
/// The field's start, run by StartUpScript once the Field scene has loaded (and the HUD, with the
/// models, before it). The order follows what each step reads from the one before.
/// </summary>
public static class FieldStartUp
{
	public static void AfterLoadingField()
	{
		// The helicarrier brings its own slots, so the slots' manager is found once it exists.
		HelicarrierManager.instance.AfterLoadingField();
		WeaponSlotsManager.instance = UnityEngine.Object.FindObjectOfType<WeaponSlotsManager>();
		WeaponSlotsManager.instance.AfterLoadingField(StorageManager.data.helicarrierLevel);
		AudioPoolManager.instance.AfterLoadingField();
		EnemyManager.instance.AfterLoadingField();
		// The primary turret before the models place the stored weapons and make the first wave.
		WeaponManager.instance.AfterLoadingField();
		Model.instance.AfterLoadingField();
		DroneManager.instance.AfterLoadingField();
		OverdriveBar.instance.AfterLoadingField();
		TutorialManager.instance.AfterLoadingField();
	}
}

/*
 * On each shot, plays the optional visual controller's shot effect, then asks the shooter
 * component to create a large wave.
 */
using UnityEngine;

public class LargeWaveWeapon : Weapon {

    private WeaponVisualsControler myVisualControler;


    void Awake()
    {
        myVisualControler = GetComponent<WeaponVisualsControler>();
    }

	protected override void Shoot ()
	{
        if(myVisualControler != null)
        {
            myVisualControler.WeaponShoted();
        }
        CreateWave();
	}

    private void CreateWave()
    {
		GetShooterComponent().CreateLargeWave();
    }
}

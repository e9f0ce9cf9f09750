using UnityEngine;

/// <summary>
/// Primmary turret weapon.
/// </summary>
public class PrimaryTurretWeapon : Weapon
{
	#region PUBLIC_MEMBERS
	/// <summary>
	/// First cannon of prefab.
	/// </summary>
	public GameObject cannonOne;
	/// <summary>
	/// Second cannon of prefab.
	/// </summary>
	public GameObject cannonTwo;
	#endregion

	#region UNITY_METHODS		
	/// <summary>
	/// Executed in the first frame the scene runs.
	/// </summary>
	private void Start()
	{
		// Every field tap fires this turret through Shoot.
		FieldTapNotifier.instance.TapEvent += Shoot;
	}
	#endregion
	#region PROTECTED_METHODS	
	/// <summary>
	/// Shoot this instance.
	/// </summary>
	protected override void Shoot()
	{
		base.Shoot();
		Proxy.instance.IncreaseAmountOfTapsStat();
	}
	#endregion
	#region PRIVATE_METHODS	
	private void OnDestroy()
	{
		FieldTapNotifier.instance.TapEvent -= Shoot;
	}

	protected override void ShootAndScheduleNextShot()
	{
    }
    #endregion
    #region PUBLIC_METHODS	
    /// <summary>
    /// Rotate both cannons for view, simulating the turret tracking the selected enemy.
    /// </summary>
    /// <param name="targetPosition">Target position for both weapons' cannons.</param>
    public void RotateBothCannons(Vector3 targetPosition)
	{
		Vector3 diference = targetPosition - this.transform.position;
		// Atan2(x, y) measures from the +Y axis, clockwise-positive; a target straight right gives
		// 90, negated to Z -90 so the cannons turn right.
		float rotationZ = Mathf.Atan2(diference.x, diference.y) * Mathf.Rad2Deg;
		diference = Vector3.zero;
		diference.z = rotationZ * -1 ;
		// Both cannons take one angle aimed from the turret's centre, not from each cannon's
		// position.
		cannonOne.transform.rotation = Quaternion.Euler(diference);
		cannonTwo.transform.rotation = Quaternion.Euler(diference);
	}
	#endregion
}

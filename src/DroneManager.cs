/*
 * After the field loads, creates one drone for each drone type whose store item is bought, and
 * keeps them in a list. AfterLoadingField has to run before CreateDrone, because it allocates that
 * list. Each new drone's shooter gets an initial target and is registered with WeaponManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneManager : IxdeniaBehaviour
{
	public static DroneManager instance;

	private List <Drone> _drones;

	public void AfterLoadingField ()
	{
		_drones = new List <Drone> ();

		foreach (DroneType droneType in IxdeniaUtils.GetEnumList <DroneType> ()) {
			StoreItemType storeItemType = StoreModel.GetDroneStoreItemType (droneType);

			if (StorageManager.data.isStoreItemBought [storeItemType]) {
				CreateDrone (droneType);
			}
		}

		UpdateDronesDamage ();
	}

	public void CreateDrone (DroneType droneType)
	{
		GameObject droneGo = InstantiateFromPrefab (droneType.ToString ());
		// Drone.Start later assigns another random position.
		Vector2 randomPosition = Drone.GetRandomPosition ();
		droneGo.transform.position = randomPosition;
		ShooterComponent shooter = droneGo.GetComponent <ShooterComponent> ();
		shooter.SetTarget (WeaponManager.instance.GetNewTarget (shooter));
		WeaponManager.instance.AddShooter (shooter);
		// This runs for every created drone, including those restored in AfterLoadingField.
		Proxy.instance.OnDroneBought ();
		_drones.Add (droneGo.GetComponent <Drone> ());
	}

	private void DestroyAllDrones ()
	{
		foreach (Drone child in _drones) {
			Destroy (child.gameObject);
		}
	}

	public void UpdateDronesDamage ()
	{
		foreach (Drone drone in _drones) {
			drone.UpdateDamage ();
		}
	}

	public List <Drone> GetDrones ()
	{
		return _drones;
	}

	public bool HasAnyDrone ()
	{
		return _drones.Count > 0;
	}
}

/*
 * Moves a pooled projectile in a straight line and resolves its hit. OnEnable resets the hit flag
 * and finds the visual child, "ShotModel" or else "Sprite". SetSpeedAndDirection sets the velocity
 * and turns that model toward the heading. Update moves the shot and returns it to the pool once
 * it rises above y 20. A collision on the enemy layer damages the parent Enemy, runs the OnShotHit
 * hook and then makes a rocket explosion or a simple explosion effect. Drone shots are recognized
 * by name; they never roll critical hits and flag their damage as drone damage.
 */
using UnityEngine;

public class Shot : IxdeniaBehaviour {

    /// <summary>
    /// Only colliders on this layer count as enemy hits.
    /// </summary>
    private readonly int ENEMY_COLLISION_LAYER = 9;
	private GameObject shotModel;
	private Vector3 direction;
	private Vector3 velocity;
	private bool allreadyHit;
	private EMPShotRotate empShotRotateScrpit;

	private IxdeniaNumber damage;
	private float speed;
    private WeaponType weaponType;

    void OnEnable()
	{
		// Pooled shots are reused, so the hit flag must be cleared on each activation.
		allreadyHit = false;
		if (transform.Find ("ShotModel") != null) {
			shotModel = transform.Find ("ShotModel").gameObject;
		} else {
			shotModel = transform.Find ("Sprite").gameObject;
		}
		empShotRotateScrpit = GetComponent<EMPShotRotate> ();
    }
	
	public void SetDamage(IxdeniaNumber damage)
	{	
		this.damage = damage;
	}
	
	public void SetSpeedAndDirection(float speed, Vector3 targetDirection)
    {
		this.speed = speed;
		// The direction is normalized so speed alone sets the magnitude; (3,4,0) at speed 10 gives
		// a velocity of (6,8,0).
		direction = targetDirection.normalized;
        velocity = direction * this.speed;
		if (empShotRotateScrpit != null) {
			empShotRotateScrpit.SetDirection (direction);
		}
        UpdateRotation();
    }

    protected void Update()
    {
        transform.position += velocity * Time.deltaTime;
        if (transform.position.y > 20f)
        {
         
            ObjectPool.instance.ReleaseObject(gameObject);
           
        }
    }

    private void UpdateRotation()
    {
		shotModel.transform.rotation = Quaternion.identity;
		// Turns the model about the view axis by the heading's angle from +Y: straight up gives
		// 0°, and (1,1,0) gives 45°.
		shotModel.transform.Rotate(Vector3.back, Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg);
		shotModel.transform.Rotate(Vector3.right, Mathf.Atan2(direction.z, direction.y) * Mathf.Rad2Deg);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
		bool enemyHasNotAllreadyBeenHit = !allreadyHit || this is LargeWaveShot;
		if (enemyHasNotAllreadyBeenHit && collision.gameObject.layer == ENEMY_COLLISION_LAYER)
        {
			allreadyHit = true;

			// The hit collider sits on a child, so the Enemy is read from its parent.
			Enemy enemy = collision.transform.parent.GetComponent<Enemy>();
            
			DealDamage(enemy);
            OnShotHit();

			// Rockets explode with area damage on top of the direct hit; other shots spawn a
			// 2-second effect.
			if (GetComponent<Rocket>() != null) {
				GetComponent<Rocket> ().Explode ();
			} else {

				GameObject shotExplosion = ObjectPool.instance.GetObject ("SimpleShotExplosion");
				shotExplosion.transform.position = transform.position;
				ObjectPool.instance.ReleaseObject (shotExplosion, 2);

			}
        }
    }

	private bool IsDroneShot()
	{
		return name.Contains ("DroneShot");
	}

	private void DealDamage(Enemy enemy)
	{
		IxdeniaNumber enemyDamage;
		WeaponModel weaponModel = Proxy.instance.GetWeaponModel(weaponType);
		// The critical roll uses the weapon model's chance and damage; a normal hit uses the value
		// given to SetDamage.
		if (!IsDroneShot () && Random.value < weaponModel.GetCriticalChance())
		{
			//Dealing Critical Hit!
			enemyDamage = weaponModel.CalculateCriticalDamage();
			MoneyTextManager.instance.SpawnTextAt(enemy.gameObject, GetCritText(), true);
		}
		else
		{
			enemyDamage = this.damage;
		}

		enemy.GetComponent<Enemy>().TakeDamage(enemyDamage, weaponType, IsDroneShot ());
	}
    
	public static string GetCritText()
	{
		return Localization.GetText ("CRIT", true);
	}

    /// <summary>
    /// By default the shot returns to the pool on its first hit.
    /// </summary>
    protected virtual void OnShotHit()
    {
        ObjectPool.instance.ReleaseObject(gameObject);
    }

    public WeaponType GetWeaponType()
    {
        return weaponType;
    }

	public void SetWeaponType(WeaponType weaponType)
	{
		this.weaponType = weaponType;
	}
}

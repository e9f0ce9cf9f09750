/*
 * Explodes a rocket shot: it plays a pooled explosion effect at the rocket, damages enemies within
 * the radius under the weapon type of the Shot on the same object, and flashes a pooled radius
 * marker. Shot calls Explode on a hit. Damage and radius must be set beforehand.
 */
using UnityEngine;

public class Rocket : IxdeniaBehaviour
{

	private IxdeniaNumber explosionDamage;
	private IxdeniaNumber explosionRadius;
	public bool drawExplosionRadius;


	public void SetExplosionDamage(IxdeniaNumber explosionDamage)
	{
		this.explosionDamage = explosionDamage;
	}

	public void SetExplosionRadius(float explosionRadius)
	{
		this.explosionRadius = explosionRadius;
	}

	public void Explode()
	{
		// The effect goes back to the pool after 2 seconds.
		GameObject rocketExplosion = ObjectPool.instance.GetObject ("RocketExplosion");
		rocketExplosion.transform.position = transform.position;
		rocketExplosion.transform.GetChild (0).GetComponent<ParticleSystem> ().Play ();
		ObjectPool.instance.ReleaseObject (rocketExplosion, 2);

		// Requires a Shot component on this object for the weapon type.
		EnemyManager.instance.DamageEnemiesInRadius (transform.position, explosionRadius, explosionDamage, GetComponent<Shot>().GetWeaponType());

		GameObject radius = ObjectPool.instance.GetObject ("RocketRadius");
		radius.transform.position = transform.position;

		// The marker is scaled to 1.2 times the radius; a radius of 2 gives a scale of 2.4, shown
		// for 0.14 seconds.
		radius.transform.localScale = new Vector2 (explosionRadius.GetFloat() * 1.2f, explosionRadius.GetFloat() * 1.2f);
		ObjectPool.instance.ReleaseObject (radius, 0.14f);

	}

	void OnDrawGizmos()
	{
		// Editor-only aid for drawing the damage radius when the flag is set.
		if (drawExplosionRadius) {

			Gizmos.color = Color.red;
			Gizmos.DrawWireSphere (transform.position, explosionRadius.GetFloat());
		}
	}
}

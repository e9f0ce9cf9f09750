/*
 * Spawns pooled explosion effects: CreateExplosion maps an ExplosionSize to one of the explosions
 * prefabs and fetches an instance from ObjectPool through InstanceExplotion. It then places the
 * instance, starts its particle system, plays a random explosion sound and hands the instance back
 * to the pool with a value that depends on the size.
 */
using System.Collections.Generic;

using UnityEngine;


public class ExplosionManager : MonoBehaviour
{

	public static ExplosionManager instance;

	public List<GameObject> explosions;

	private const float EXPLOSION_SOUND_VOLUME = 0.7F;


	/// <summary>
	/// The prefab index follows the size: Small 0, Medum 1, Large 2, Boss 3, ExtraLarge 4, so
	/// explosions needs at least five entries in that order. ReleaseObject gets 3 for Small and
	/// Medum, 4 for Large and ExtraLarge, and 5 for Boss. A size outside these five does nothing.
	/// </summary>
	public void CreateExplosion(Vector2 position, ExplosionSize size)
	{
		if (size == ExplosionSize.Small)
		{
			GameObject instancedEffect = InstanceExplotion(explosions[0], position, Quaternion.identity);
			instancedEffect.GetComponent<ParticleSystem>().Play();
			instancedEffect.hideFlags = HideFlags.HideInHierarchy;
			PlayRandomExplosionSound();
			ObjectPool.instance.ReleaseObject(instancedEffect, 3);
		}
		else if (size == ExplosionSize.Medum)
		{
			GameObject instancedEffect = InstanceExplotion(explosions[1], position, Quaternion.identity);
			instancedEffect.GetComponent<ParticleSystem>().Play();
			instancedEffect.hideFlags = HideFlags.HideInHierarchy;
			PlayRandomExplosionSound();
			ObjectPool.instance.ReleaseObject(instancedEffect, 3);
		}
		else if (size == ExplosionSize.Large)
		{
			GameObject instancedEffect = InstanceExplotion(explosions[2], position, Quaternion.identity);
			instancedEffect.GetComponent<ParticleSystem>().Play();
			instancedEffect.hideFlags = HideFlags.HideInHierarchy;
			PlayRandomExplosionSound();
			ObjectPool.instance.ReleaseObject(instancedEffect, 4);
		}
		else if (size == ExplosionSize.Boss)
		{
			GameObject instancedEffect = InstanceExplotion(explosions[3], position, Quaternion.identity);
			instancedEffect.GetComponent<ParticleSystem>().Play();
			instancedEffect.hideFlags = HideFlags.HideInHierarchy;
			PlayRandomExplosionSound();
			ObjectPool.instance.ReleaseObject(instancedEffect, 5);
		}
		else if (size == ExplosionSize.ExtraLarge)
		{
			GameObject instancedEffect = InstanceExplotion(explosions[4], position, Quaternion.identity);
			instancedEffect.GetComponent<ParticleSystem>().Play();
			instancedEffect.hideFlags = HideFlags.HideInHierarchy;
			PlayRandomExplosionSound();
			ObjectPool.instance.ReleaseObject(instancedEffect, 4);
		}

	}

	void PlayRandomExplosionSound()
	{
		// The enum member is looked up by a name built from "explosion_" and the number
		// mGetRandomIntBetween(1, 3) returns, so SoundEffectName needs a member for each name that
		// call can yield.
		SoundEffectName sound = IxdeniaUtils.GetEnumFromString<SoundEffectName>("explosion_" + IxdeniaUtils.mGetRandomIntBetween(1, 3));
		AudioManager.PlaySound( sound, true, 0.5F, 0.0F, EXPLOSION_SOUND_VOLUME, false);
	}

	public GameObject InstanceExplotion(GameObject g, Vector3 p, Quaternion q)
	{
		GameObject instance = ObjectPool.instance.GetObject(g);
		instance.transform.position = p;
		instance.transform.rotation = q;
		return instance;
	}
}

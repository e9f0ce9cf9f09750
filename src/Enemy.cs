/*
 * An enemy is an empty holder whose first child is a pooled graphic carrying the HP bar and
 * EnemyMeasurements. SetGraphicPrefab must run before any damage, size or radius query. It
 * attaches the graphic and derives the grid size and a center offset. TakeDamage lowers HP and
 * notifies EnemyManager. On the hit that takes HP to zero, it reports the death, spawns an
 * explosion chosen by grid size and destroys the holder. OnDisable hands the graphic back to the
 * pool.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
	public Vector2 targetPosition;
	private EnemyGraphic m_enemyGraphic;
	private HPBarGraphic m_hpBarGraphic;
	private Vector2 m_centerPosition;
	private int ENEMY_COLLISION_LAYER = 9;
	private int DEAD_ENEMY_LAYER = 16;

	private float radius;
	private Vector3 centerOffset;
	private Vector2Int sizeInGrid;
	private IxdeniaTween.ZTweenSequence introTween;

	public void GoToTargetPosition ()
	{
		introTween = IxdeniaTween.use (gameObject)
			.moveTo (targetPosition, Random.Range (0.5f, 1.5f), Easing.expoInOut)
			.call (() => {
				introTween = null;
			});
	}

	public void TakeDamage (IxdeniaNumber damage, WeaponType killerWeaponType, bool isDrone = false)
	{
		// When the center is exactly the zero vector, HP is left untouched. The damage still
		// counts toward the weapon's total below.
		if (GetCenterPosition () != Vector3.zero) {
			// An enemy already at 0 HP died earlier in this frame and waits for its destroy, so a
			// further hit does not report its death again.
			bool wasAlive = m_hpBarGraphic.GetCurrentHP () > 0;
			m_hpBarGraphic.TakeDamage (damage);
			EnemyManager.instance.EnemyDamage ();

			if (wasAlive && m_hpBarGraphic.GetCurrentHP () <= 0) {
				EnemyManager.instance.OnEnemyDeath (this, killerWeaponType, isDrone);
				Explode ();
				KillEnemy ();
			}
		}

		Proxy.instance.AddWeaponDamageSinceBeginning (killerWeaponType, damage);
	}

	public void KillEnemy ()
	{
		// The graphic is moved to layer 16 before the holder is destroyed.
		if (transform.childCount != 0) {
			transform.GetChild (0).gameObject.layer = DEAD_ENEMY_LAYER;
		}

		Destroy (gameObject);
	}

	public IxdeniaNumber GetHP ()
	{
		if (m_hpBarGraphic != null) {
			return m_hpBarGraphic.GetCurrentHP ();
		}
		return 0;
	}

	private void Explode ()
	{
		int totalSizeSquares;
		Vector2Int sizeInGrid = GetSizeInGrid ();
		// The grid sides are summed, not multiplied. 1x1 gives 2 (Small). 2x1 gives 3 and 2x2
		// gives 4 (Medium). 3x2 gives 5 with y 2 (Large). 2x3 gives 5 with y 3 (ExtraLarge). Sums
		// from 7 up only explode if the name contains "Boss".
		totalSizeSquares = Mathf.RoundToInt (sizeInGrid.x + GetSizeInGrid ().y);
		if (totalSizeSquares == 2) {
			ExplosionManager.instance.CreateExplosion (GetCenterPosition (), ExplosionSize.Small);
		} else if (totalSizeSquares > 2 && totalSizeSquares < 5) {
			ExplosionManager.instance.CreateExplosion (GetCenterPosition (), ExplosionSize.Medum);
		} else if (totalSizeSquares > 4 && totalSizeSquares < 7 && GetSizeInGrid ().y == 2) {
			ExplosionManager.instance.CreateExplosion (GetCenterPosition (), ExplosionSize.Large);
		} else if (totalSizeSquares > 4 && totalSizeSquares < 7 && GetSizeInGrid ().y == 3) {
			ExplosionManager.instance.CreateExplosion (GetCenterPosition (), ExplosionSize.ExtraLarge);
		} else if (name.Contains ("Boss")) {
			ExplosionManager.instance.CreateExplosion (GetCenterPosition (), ExplosionSize.Boss);
		}
	}

	public Vector2Int GetSizeInGrid ()
	{
		return sizeInGrid;
	}

	public Vector3 GetCenterOffset ()
	{
		return centerOffset;
	}

	public void SetGraphicPrefab (GameObject prefab, WaveData waveData)
	{
		m_enemyGraphic = GetComponent <EnemyGraphic> ();
		GameObject enemyGraphicGo;
		try {
			// The pool key includes the background index, so one prefab used in two backgrounds
			// gets separate pooled copies.
			enemyGraphicGo = ObjectPool.instance.GetObject (prefab.name + "_background_" + waveData.backgroundIndex, prefab);
		} catch (MissingReferenceException e) {
			Debug.LogError ("trying to get object from ObjectPool with name " + prefab.name);
			throw e;
		}

		enemyGraphicGo.transform.parent = transform;
		enemyGraphicGo.gameObject.layer = ENEMY_COLLISION_LAYER;
		m_hpBarGraphic = enemyGraphicGo.transform.GetChild (0).GetComponent <HPBarGraphic> ();
		m_hpBarGraphic.ResetBarAndHealth ();
		m_enemyGraphic.SetGraphic (enemyGraphicGo);
		sizeInGrid = transform.GetChild (0).GetComponent <EnemyMeasurements> ().sizeInGrid;
		// The offset is half the grid size: a 2x1 enemy gets (1, 0.5, 0).
		centerOffset = new Vector3 (GetSizeInGrid ().x, GetSizeInGrid ().y) * 0.5f;
	}

	public Vector3 GetCenterPosition ()
	{
		return transform.position + centerOffset;
	}

	public float GetRadius ()
	{
		// With no graphic child, the radius defaults to 1.
		if (transform.childCount == 0) {
			return 1;
		} else {
			return transform.GetChild (0).GetComponent <EnemyMeasurements> ().radius;
		}
	}

	public bool IsBoss ()
	{
		return transform.name.Contains ("Boss");
	}


	void OnDisable ()
	{
		try {
			if (introTween != null) {
				introTween.destroy ();
			}
			//Return the enemy graphic to the object pool so it gets reused
			if (transform.childCount > 0) {
				// The graphic goes back to the pool and is taken out of this holder's hierarchy.
				// The surrounding catch discards any exception from these steps.
				ObjectPool.instance.ReleaseObject (transform.GetChild (0).gameObject);
				transform.GetChild (0).gameObject.layer = DEAD_ENEMY_LAYER;
				transform.GetChild (0).parent = null;
			}
		} catch {
		}
	}

	void OnDestroy ()
	{
		if (introTween != null) {
			introTween.destroy ();
		}
	}
}

/*
 * Draws one beam with a LineRenderer from this transform to the target's position plus its center
 * offset, and deals that target's damage on request. UpdateTarget stores the target and offset,
 * EnableLaser and DisableLaser switch drawing, and Update moves both ends each frame while drawing
 * is on. The weapon model comes from the shared Proxy by the weaponType the owning weapon assigns.
 */
using UnityEngine;

public class LaserShot : IxdeniaBehaviour
{
    [HideInInspector]
	private GameObject lastTarget;
    [HideInInspector]
    public Enemy lastTargetEnemy;
    [HideInInspector]
    public WeaponType weaponType;

	private WeaponModel weaponModel;
    private LineRenderer lineRenderer;
	private bool laserEnabled;
	private Vector3 targetOffset;
	private Vector3 targetWithOffset;

	void Awake()
	{
		lineRenderer = GetComponent<LineRenderer>();
	}

	// Use this for initialization
	void Start()
	{
		weaponModel = Proxy.instance.GetWeaponModel(weaponType);
		// Until enabled, the start point sits at the origin.
		lineRenderer.SetPosition(0, Vector3.zero);
	}

	public void TryToDealDamage ()
	{	
		// Only lastTarget is checked; lastTargetEnemy is set from the same object in UpdateTarget.
		if(lastTarget != null)
		{
            DealDamage(lastTargetEnemy);
        }
	}
	
	Vector2 lastTargetSizeInGrid;
	
	void Update ()
	{		
        if (laserEnabled)
		{
            if(lastTarget != null)
			{
				// The end point follows the target each frame, using the offset stored when it was
				// chosen.
				targetWithOffset = lastTarget.transform.position + targetOffset;
                lineRenderer.SetPosition(1, targetWithOffset);
            }
            lineRenderer.SetPosition(0, transform.position);
        }
	}

    public void UpdateTarget(GameObject target)
	{

        // A null target clears lastTarget, which stops damage, but keeps the old enemy and offset.
        lastTarget = target;
        if (lastTarget != null)
        {
			lastTargetEnemy = target.GetComponent<Enemy>();
			targetOffset = lastTargetEnemy.GetCenterOffset ();
        }
    }

	public void EnableLaser(GameObject target)
	{
        if (lineRenderer != null)
        {
            lineRenderer.enabled = true;
            lineRenderer.SetPosition(0, transform.position);

            // This flag only drives the per-frame beam update in Update; damage ticks do not read
            // it.
            laserEnabled = true;
        }
	}

    public void DisableLaser()
    {
        if (lineRenderer != null)
        {
            lineRenderer.enabled = false;
            laserEnabled = false;
        }
	}

	private void DealDamage (Enemy enemy)
	{	
		// Read at each hit: the weapon sets weaponType in its own Start, which may run after this
		// beam's.
		weaponModel = Proxy.instance.GetWeaponModel(weaponType);
		IxdeniaNumber totalDamageToEnemy;
		if (Random.value < weaponModel.GetCriticalChance ()) {
			totalDamageToEnemy = weaponModel.CalculateCriticalDamage ();
			MoneyTextManager.instance.SpawnTextAt (enemy.gameObject, Shot.GetCritText(), true);
		} else {
			totalDamageToEnemy = weaponModel.GetTotalDamage ();
		}
		enemy.TakeDamage (totalDamageToEnemy, weaponType, false);
	}

}

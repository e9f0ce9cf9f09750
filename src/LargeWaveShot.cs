/*
 * Empty hit hook keeps the shot alive; Shot lets it hit repeatedly.
 */
using UnityEngine;

public class LargeWaveShot : Shot
{

	protected override void OnShotHit ()
	{
	}
}

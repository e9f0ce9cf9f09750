/*
 * Exposes SetDirection, which Shot calls with the normalized heading whenever a shot's speed and
 * direction are set.
 */
using UnityEngine;

public class EMPShotRotate : MonoBehaviour 
{
	public ParticleSystem particles;
	private ParticleSystem.Particle[] particlesArray;
	private int particleNumAlive;
	private Vector3 direction;

	void Start () 
	{

	}
	

	void Update () 
	{
		
	}

	public void SetDirection (Vector3 direction)
	{
	}
}

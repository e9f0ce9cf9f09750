/*
 * On each activation, plays the first child's particle system and returns this object to the pool
 * one second later; with no particle system found, it is not released.
 */
using UnityEngine;

public class GravityDistortionFieldExplotion : IxdeniaBehaviour 
{
	ParticleSystem particles;
    void OnEnable()
	{
        particles = transform.GetChild(0).GetComponent<ParticleSystem>();      
		if(particles!=null)
		{
            particles.Play();     
			Invoke(() => {
				ObjectPool.instance.ReleaseObject(gameObject);
			}, 1);
		}
	}
}

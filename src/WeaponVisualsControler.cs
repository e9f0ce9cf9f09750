/*
 * Plays a weapon's shot visuals when told a shot happened. It moves the particle anchor to the
 * ShooterComponent's current spawn point and plays each assigned particle system, then drives the
 * animator either through a bool parameter or by playing a state directly. In bool mode the
 * parameter stays true until ResetShootParameter clears it.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponVisualsControler : MonoBehaviour
{

    public GameObject ParticleSpawnPoint;
    public List<ParticleSystem> particleSystems;
    public Animator animator;
    public string shotAnimatorState;
    public bool useTransition;
    public string shootParameterName;

    private ShooterComponent shooterComponent;

    // Use this for initialization

    void Awake() {

        // Caches the ShooterComponent on the same object, which WeaponShoted and StopParticles use
        // whenever ParticleSpawnPoint is set.
        shooterComponent = GetComponent<ShooterComponent>();
    }

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {


    }

    public void WeaponShoted()
    {
        // Particles play only when an anchor is assigned, and null entries in the list are
        // skipped.
        if (ParticleSpawnPoint != null)
        {
            ParticleSpawnPoint.transform.position = shooterComponent.GetCurrentSpawnPoint().transform.position;
            if (particleSystems.Count > 0)
            {
                for (int i = 0; i < particleSystems.Count; i++)
                {
                    if (particleSystems[i] != null)
                    {
                        particleSystems[i].Play();
                    }
                }
            }
        }

        if (animator != null)
        {
            // useTransition picks bool-parameter mode, and otherwise the state named in
            // shotAnimatorState is played directly.
            if (useTransition)
            {
                animator.SetBool(shootParameterName, true);
            }
            else
            {
                animator.Play(shotAnimatorState);
            }
        }
    }

    /// <summary>
    /// The defaults stop emission and let live particles finish. The anchor is also moved to the
    /// current spawn point first.
    /// </summary>
    public void StopParticles(bool withChildren = false, ParticleSystemStopBehavior stopAction = ParticleSystemStopBehavior.StopEmitting)
    {
        if (ParticleSpawnPoint != null)
        {
            ParticleSpawnPoint.transform.position = shooterComponent.GetCurrentSpawnPoint().transform.position;
            if (particleSystems.Count > 0)
            {
                for (int i = 0; i < particleSystems.Count; i++)
                {
                    if (particleSystems[i] != null)
                    {
                        particleSystems[i].Stop(withChildren, stopAction);
                    }
                }
            }
        }
    }

    public void SetShotsPerSecondForOmegaBeams(float shotsPerSeconds)
    {
        // Animator speed scales linearly with fire rate, so 2 shots per second gives a speed of
        // 32.5.
        float shootSpeed = 16.25f * shotsPerSeconds;
        animator.speed = shootSpeed;
    }

    public void ResetShootParameter()
    {
        // Clears the flag set by WeaponShoted in bool mode.
        animator.SetBool(shootParameterName, false);
    }
}

using System.Collections.Generic;
using UnityEngine;

public class ParticleAttracter : BanditsBehaviour
{
    #region Events
    public delegate void ParticleArrived(ParticleSystem particleSystem);

    public event ParticleArrived OnParticleArrived;
    #endregion

    #region Variables
    public float Force;

    public float Delay;

    public List<ParticleSystem> Systems = new List<ParticleSystem>();

    public float KillRadius = 0.1f;

    #region Buffers
    private ParticleSystem.Particle[] systemParticles = new ParticleSystem.Particle[1000];

    private List<ParticleSystem> cleanupBuffer = new List<ParticleSystem>();
    #endregion
    #endregion

    private void FixedUpdate()
    {
        // Run through the particle systems to update the movement of the particles
        foreach (ParticleSystem particleSystem in this.Systems)
        {
            if (particleSystem.isPlaying)
            {
                // Get the life of the particles in the system
                int particles = particleSystem.GetParticles(systemParticles);

                // Run through the systems particels to update
                for (int j = 0; j < particles; j++)
                {
                    // Find the direction towards the target
                    Vector3 diff = transform.position - systemParticles[j].position;
                    if (diff.magnitude < KillRadius)
                    {
                        // Update the lifetime to zero so we can remove it from the systems
                        systemParticles[j].lifetime = 0;

                        // Add to the buffer to clean up
                        cleanupBuffer.Add(particleSystem);
                    }
                    else if (systemParticles[j].startLifetime - systemParticles[j].lifetime >= Delay)
                    {
                        // Make a direction that blends between the starting velocity and the target direction
                        float lifeRatio = systemParticles[j].lifetime / systemParticles[j].startLifetime;

                        // Target direction
                        Vector3 targetDirection = diff.normalized;

                        // Particle velocity
                        Vector3 particleDirection = systemParticles[j].velocity.normalized;

                        // Blend directions
                        Vector3 direction = (lifeRatio * particleDirection) + ((1.0f - lifeRatio) * targetDirection);
                        direction.Normalize();

                        // Update velocity
                        systemParticles[j].velocity = direction * systemParticles[j].velocity.magnitude;

                        // Lerp towards the target
                        systemParticles[j].position = Vector3.Lerp(systemParticles[j].position, transform.position, Mathf.SmoothStep(0.0f, 1.0f, Time.deltaTime * this.Force));
                    }
                }

                // Update the particle system
                particleSystem.SetParticles(systemParticles, particles);
            }
            else
            {
                // Clean it up
                cleanupBuffer.Add(particleSystem);
            }
        }

        // Run through the cleanup buffer
        while (cleanupBuffer.Count > 0)
        {
            if (OnParticleArrived != null)
            {
                this.OnParticleArrived(cleanupBuffer[0]);
            }

            // Destroy
            ParticleSystem system = cleanupBuffer[0];
            cleanupBuffer.RemoveAt(0);
            this.Systems.Remove(system);
            Destroy(system.gameObject);
        }
    }

    public void AddSystem(ParticleSystem systemToAdd)
    {
        systemToAdd.transform.SetZ(this.transform.position.z - 100f);
        this.Systems.Add(systemToAdd);
    }

    public void RemoveAll()
    {
        while (Systems.Count > 0)
        {
            ParticleSystem particleSystem = Systems[0];
            Systems.Remove(particleSystem);
            Destroy(particleSystem.gameObject);
        }
    }
}

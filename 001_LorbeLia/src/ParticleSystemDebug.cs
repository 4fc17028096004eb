/*
 * Each frame, kills every particle in the listed systems whose x position lies beyond the Block
 * transform's x, so the effects are clipped at that line.
 */
using UnityEngine;

public class ParticleSystemDebug : MonoBehaviour
{
    public ParticleSystem[] Systems;
    public Transform Block;

    private void LateUpdate()
    {
        foreach (var system in Systems)
        {
            ParticleSystem.Particle[] particles = new ParticleSystem.Particle[system.particleCount];
            system.GetParticles(particles);
            for (int i = 0; i < particles.Length; ++i)
            {
                // Particle is a struct, so the changed copy must be stored back into the array
                // before SetParticles.
                ParticleSystem.Particle particle = particles[i];
                if (particle.position.x > Block.position.x)
                {
                    // A negative remaining lifetime makes the particle expire.
                    particle.lifetime = -1f;
                }
                particles[i] = particle;
            }
            system.SetParticles(particles, particles.Length);
        }
    }

    /// <summary>
    /// Editor Reset fills Systems with every ParticleSystem in the children.
    /// </summary>
    void Reset()
    {
        Systems = GetComponentsInChildren<ParticleSystem>();
    }
}

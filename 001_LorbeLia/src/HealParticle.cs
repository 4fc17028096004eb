/*
 * Runs a pooled heal effect: enabling it plays an optional sound and every listed particle system,
 * records the start time and, once the configured number of seconds has elapsed, returns the
 * object to the pool under its Prefab.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HealParticle : BehaviourExt
{
    [NonSerialized]
    private GameObject prefab;

    [SerializeField]
    private List<ParticleSystem> systems;

    [SerializeField]
    [Audio]
    private string sound;
    
    [SerializeField]
    private float timer;
    private float playTime;

    /// <summary>
    /// The spawner must set this prefab, because it is the key the object is returned to the pool
    /// under when the effect finishes.
    /// </summary>
    public GameObject Prefab
    {
        get
        {
            return prefab;
        }
        set
        {
            prefab = value;
        }
    }
    
    public void OnEnable()
    {
        Play();
    }

    public void Play()
    {
        // The sound plays only when a Sound singleton exists and a clip name is configured. The
        // particles play regardless.
        if (Singleton<Sound>.HasInstance() && !string.IsNullOrEmpty(sound))
        {
            Singleton<Sound>.Instance.Play(sound);
        }

        PlayParticles();
        this.playTime = Time.time;
    }

    public void LateUpdate()
    {
        // timer is the serialized play time; the effect goes back to the pool once it has passed.
        if (Time.time >= playTime + this.timer)
        {
            Done();
        }
    }

    private void Done()
    {
        playTime = 0f;
        PoolService.Put(this.prefab, GameObject);
    }

    public void PlayParticles()
    {
        for (int i = 0; i < systems.Count; i++)
        {
            ParticleSystem particleSystem = systems[i];
            // Passing true also plays the particle system's child systems.
            particleSystem.Play(true);
        }
    }
}

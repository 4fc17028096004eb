/*
 * On each enable, plays every listed particle system together with its children and restarts the
 * alpha tween.
 */
using System.Collections.Generic;

using UnityEngine;

public class LastChanceEffect : BehaviourExt
{

    [SerializeField]
    private List<ParticleSystem> systems;


    [SerializeField]
    private TweenAlpha alphaTween;

    public void OnEnable()
    {
        PlayParticles();

        // Reset before playing so each enable fades from the start.
        alphaTween.ResetToBeginning();
        alphaTween.PlayForward();
    }

    public void PlayParticles()
    {
        for (var i = 0; i < systems.Count; i++)
        {
            var particle = systems[i];
            particle.Play(true);
        }
    }
}

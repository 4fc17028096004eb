/*
 * Plays footstep sounds for the current environment as an animation's normalized time passes
 * configured step times. Play takes the current normalized time. Each step whose time has been
 * passed and that has not yet played calls PlaySound once, which picks the sound for the current
 * stage's environment. Reset clears the played flags so that a looping animation can step again.
 */
using System;
using System.Collections.Generic;
using LorbeLia;
using UnityEngine;

[Serializable]
public class FootStep
{
    public FootstepDesc Desc;
    public float[] StepTimes;
    private readonly List<bool> stepIndex = new List<bool>();

    public bool IsIndexPlayed( int i )
    {
        if( i < stepIndex.Count )
        {
            return stepIndex[i];
        }

        // The flag list grows lazily: an index past its end appends one false entry. This works
        // because Play asks for indices in order from zero.
        stepIndex.Add( false );
        return false;
    }

    public void PlaySound()
    {
        var currentStage = PausableSingleton<Stage>.Instance.Current;
        if( currentStage != null )
        {
            switch( currentStage.Environment )
            {
                case LorbeLia.Environment.Forest:
                    Singleton<Sound>.Instance.Play( Desc.Forest );
                    break;

                case LorbeLia.Environment.Marshland:
                    Singleton<Sound>.Instance.Play( Desc.Marshland );
                    break;

                case LorbeLia.Environment.Mountain:
                    Singleton<Sound>.Instance.Play( Desc.Mountain );
                    break;

                case LorbeLia.Environment.Valhalla:
                    Singleton<Sound>.Instance.Play( Desc.Valhalla );
                    break;
            }
        }
    }

    public void Reset()
    {
        for( int i = 0; i < stepIndex.Count; ++i )
        {
            stepIndex[i] = false;
        }
    }

    public void Play( float stepNormalizedTime )
    {
        for( int i = 0; i < StepTimes.Length; ++i )
        {
            float stepTime = StepTimes[i];
            // The comparison is strict, so a step at time 0.5 fires only once the time exceeds
            // 0.5.
            if( !IsIndexPlayed( i ) && stepNormalizedTime > stepTime )
            {
                stepIndex[i] = true;
                PlaySound();
            }
        }
    }
}

/*
 * Plays a looping ambience for each stage environment. It starts the sound when a level starts,
 * stops it when the level ends, and picks the entry from the sounds list by the environment enum
 * value.
 */
using UnityEngine;
using System.Collections.Generic;

public class Ambience : ServiceSingleton<Ambience>
{
    [Audio(typeof(LorbeLia.Environment))]
    [SerializeField]
    private List<string> sounds = new List<string>();

    protected override void InitializeService()
    {
        Stage.LevelStartedEvent += LevelStarted;
        Stage.LevelEndedEvent += LevelEnded;
    }

    private void LevelEnded(LevelDesc desc, LevelEndType endType)
    {
        AudioController.Stop(sounds[(int)desc.Stage.Environment]);
    }

    private void LevelStarted(LevelDesc levelDesc)
    {
        AudioController.Play(sounds[(int)PausableSingleton<Stage>.Instance.Level.Stage.Environment]);
    }
}

using UnityEngine;

/// <summary>
/// Singleton for playing music.
/// </summary>
public class Music : ServiceSingleton<Music>
{
    //---Inspector Fields---//
    [SerializeField, Audio] private string mainMenu;
    [SerializeField, Audio] private string map;
    [SerializeField, Audio] private string dialogue;
    [SerializeField, Audio] private string winFanfare;
    [SerializeField, Audio] private string loseFanfare;

    //---Properties---//
    private static float internalVolume = 1f;
    /// <summary>
    /// Music volume, which is the output from the DSP properties.
    /// </summary>
    public static float InternalVolume
    {
        get { return internalVolume; }
        set
        {
            internalVolume = value;

            //just reinit the music
            if (HasInstance())
                Instance.UpdateMusic(Instance.Volume);
        }
    }

    /// <summary>
    /// Control interface for music.
    /// </summary>
    public float Volume
    {
        get
        {
            float musicVolume = Singleton<LocalSettings>.Instance.MusicVolume;

            // Effective volume is the user setting times the internal factor, e.g. 0.8 x 0.5 =
            // 0.4.
            return musicVolume * InternalVolume;
        }

        set
        {
            // Stores the raw user value; only the applied category volume includes InternalVolume.
            Singleton<LocalSettings>.Instance.MusicVolume = value;
            UpdateMusic(value * InternalVolume);
        }
    }

    public bool IsPlaying
    {
        get { return AudioController.IsMusicEnabled() && AudioController.GetCurrentMusic() != null; }
    }
    
    //---Methods---//

    protected override void InitializeService()
    {
        Singleton<LocalSettings>.Instance.ListenForSettingsLoaded(OnSettingsLoaded);
        Stage.LevelEndedEvent += LevelEnded;
        Stage.LevelStartedEvent += PlayLevelMusic;
        DialoguePanel.Started += DialogueStarted;
        DialoguePanel.Finished += DialogueFinished;
    }

    private void DialogueStarted(DialogueDesc dialogueDesc)
    {
        PlayMusic(Volume, dialogue);
    }

    private void DialogueFinished(DialogueDesc cutsceneDesc)
    {
        AudioController.StopMusic(1);
    }

    private void PlayLevelMusic(LevelDesc levelDesc)
    {
        // Level music is looked up by the stage name.
        PlayMusic(Volume, levelDesc.Stage.Name);
    }

    protected override void OnDestroy()
    {
        Stage.LevelEndedEvent -= LevelEnded;
        Stage.LevelStartedEvent -= PlayLevelMusic;

        base.OnDestroy();
    }

    private void LevelEnded(LevelDesc desc, LevelEndType end)
    {
        // Other end types leave the current music playing.
        switch(end)
        {
            case LevelEndType.Defeat:
                PlayMusic(Volume, loseFanfare);
                break;

            case LevelEndType.Victory:
                PlayMusic(Volume, winFanfare);
                break;
        }
    }

    private void OnSettingsLoaded()
    {
        //once settings are loaded, we can make sure our music volume is correct.
        UpdateMusic(Volume);
    }

    /// <summary>
    /// Plays cutscene music.
    /// </summary>
    public void PlayCutsceneMusic(string music)
    {
        PlayMusic(Volume, music);
    }

    /// <summary>
    /// Puts main menu music on playlist.
    /// </summary>
    public void PlayMenuMusic()
    {
        PlayMusic(Volume, mainMenu);
    }

    /// <summary>
    /// Puts map music on playlist.
    /// </summary>
    public void PlayMapMusic()
    {
        PlayMusic(Volume, map);
    }

    /// <summary>
    /// Puts the given music on the playlist and plays it at the given volume.
    /// </summary>
    /// <param name="musicVolume"></param>
    /// <param name="music"></param>
    public static void PlayMusic(float musicVolume, params string[] music)
    {
        if (music == null || music.Length == 0)
        {
            // Uses Instance for the log context, so this static call expects the service to exist.
            Log.Error("Audio.Music", ErrorCode.Null, "No music to play", Instance.GameObject);
            return;
        }

        // Captured before the playlist changes so the new track can inherit a paused state.
        var prevMusic = AudioController.GetCurrentMusic();

        AudioController.SetMusicPlaylist(music);

        // Does nothing while music is disabled or paused; the playlist is still set for later.
        PlayMusic();

        //set the volume as soon as we get music, and keep it paused
        //if the previous music was paused.
        AudioObject newmusic = AudioController.GetCurrentMusic();

        if (newmusic != null)
        {
            newmusic.volume = musicVolume;

            if (prevMusic != null && prevMusic.IsPaused(true))
                newmusic.Pause();
        }
    }

    private static void PlayMusic()
    {
        if (AudioController.IsMusicEnabled() && !AudioController.IsMusicPaused())
            AudioController.PlayMusicPlaylist();
    }

    /// <summary>
    /// Sets volume for music.
    /// </summary>
    private void UpdateMusic(float volume)
    {
        AudioController.SetCategoryVolume("Music", volume);
    }

    public void PauseMusic()
    {
        AudioController.PauseMusic(1f);
    }

    public void ResumeMusic()
    {
        AudioController.UnpauseMusic(1f);
    }

    public void StopMusic()
    {
        AudioController.StopMusic(1f);
    }
}

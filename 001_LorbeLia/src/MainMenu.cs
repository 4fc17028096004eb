using System.Collections;
using UnityEngine;

/// <summary>
/// Initializes main menu
/// </summary>
public class MainMenu : Singleton<MainMenu>
{
    [SerializeField]
    Camera gameCamera;
    [SerializeField]
    Color debugCameraColor;
    [SerializeField]
    Color cameraColor;
    [SerializeField]
    ParticleSystem system;

    public Animation LogoAnimation { get { return logoAnimation; } set { logoAnimation = value; } }

    int playedCount;


    [SerializeField]
    Animation logoAnimation;

    public void PlayLogoAnimation()
    {
        if (LogoAnimation != null)
        {
            LogoAnimation.Play();
            playedCount++;
        }
    }

    public IEnumerator Start()
    {
        gameCamera.backgroundColor = cameraColor;
        // Scales the particle system by screen width in pixels.
        system.transform.localScale = Vector3.one * Screen.width;

        // Waits for saved progress and then local settings, since music and the analytics event
        // below read settings data.
        while (!Singleton<GameProgress>.HasInstance() || !Singleton<GameProgress>.Instance.Loaded)
        {
            yield return null;
        }

        while (!Singleton<LocalSettings>.HasInstance() || !Singleton<LocalSettings>.Instance.Loaded)
        {
            yield return null;
        }

        // Menu music starts only if nothing is already playing, so returning to the menu keeps the
        // current track.
        if (Singleton<Music>.HasInstance() && !Singleton<Music>.Instance.IsPlaying)
        {
            Singleton<Music>.Instance.PlayMenuMusic();
        }

        // The logo animation plays only in the scene named "Main".
        if (Application.loadedLevelName == "Main")
        {
            //
            // Wait for main scene to finish loading all scenes to
            // prevent scene loading simultaneous with the animation.
            //
            while (!SceneService.IsAllScenesLoaded)
                yield return null;

            PlayLogoAnimation();
        }

        Analytics.LogEvent("GameStarted",
                            "Music", (Singleton<LocalSettings>.Instance.Data.MusicVolume > 0).ToString(),
                            "Sound", (Singleton<LocalSettings>.Instance.Data.SoundVolume > 0).ToString(),
                            "Language", Localization.language);
    }

    public void OnEnable()
    {
        Analytics.LogTimedEvent("ViewMainMenu");

        // The logo should animate and this triggers at start.
        // When coming back to main menu from other scenes we
        // want the logo to just be visible without animation playing.
        if (playedCount > 0)
        {
            // Jumps the animation to its last frame and samples it so the logo appears in its
            // final pose.
            var state = logoAnimation["LogoAnimation"];
            state.normalizedTime = 1.0f;
            logoAnimation.Sample();
            logoAnimation.Play("LogoAnimation", PlayMode.StopAll);
        }
    }

    public void OnDisable()
    {
        Analytics.LogEndTimedEvent("ViewMainMenu");
    }
}

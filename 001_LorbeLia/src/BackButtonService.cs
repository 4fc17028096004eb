/*
 * Turns each Escape key press, which Unity also raises for the Android back button, into one back
 * step through the main GUI state machines. Topmost overlays are checked first (gold reward,
 * dialog, settings, offers, shop), then dialogue, splash, menu-level screens, play results and
 * cutscenes. Only the first matching branch acts, so reordering the checks changes which screen a
 * press closes. From the top-level menu, a press asks whether to quit.
 */
using UnityEngine;

// This is the master "Back Button" handler within the game.
public class BackButtonService : ServiceSingleton<BackButtonService> {

    /// <summary>
    /// Set when a press closes the settings panel.
    /// </summary>
    public bool wasSettings;

    public void Update() {

        if (Input.GetKeyDown(KeyCode.Escape)) {

            // The gold reward popup counts as open in any state other than Off, while the dialog
            // below is checked only for On.
            if (Singleton<MainGUIFSM>.Instance.GoldRewardPopupFSM.CurrentStateName != "Off") {
                // Close the gold reward popup if its open
                Singleton<MainGUIFSM>.Instance.Go("GoldRewardPopupFSM", "Off");
            } else if (Singleton<MainGUIFSM>.Instance.DialogPopupFSM.CurrentStateName == "On") {
                Singleton<MainGUIFSM>.Instance.Go("DialogPopupFSM", "Off");
            } else if (Singleton<MainGUIFSM>.Instance.SettingsFSM.CurrentStateName == "On") {
                wasSettings = true;
                Singleton<SettingsPanel>.Instance.Close();
            } else if (Singleton<MainGUIFSM>.Instance.OfferFSM.CurrentStateName == "SocialOffer") {
                Singleton<SocialOfferPanel>.Instance.Close();
            } else if (Singleton<MainGUIFSM>.Instance.OfferFSM.CurrentStateName == "SpecialOffer") {
                Singleton<SingleOfferPanel>.Instance.Close();
            } else if (Singleton<MainGUIFSM>.Instance.ShopFSM.CurrentStateName == "On") {

                // While the shop tutorial overlay is active, the press is swallowed and the shop
                // stays open.
                if (Singleton<ShopTutorialShopOverlay>.Instance.IsActive) {

                } else {
                    Singleton<MainGUIFSM>.Instance.Go("ShopFSM", "Off");
                }

            } else if (Singleton<MainGUIFSM>.Instance.DialogueFSM.CurrentStateName == "On" && Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Intro") {
                //Do nothing.
            } else if (Singleton<MainGUIFSM>.Instance.DialogueFSM.CurrentStateName == "On") {
                // Leaving dialogue stops the stage and destroys its contents before the GUI
                // switches to the map, so no level keeps running behind it.
                PausableSingleton<Stage>.Instance.Stop();
                PausableSingleton<Stage>.Instance.DestroyAll();
                Singleton<MainGUIFSM>.Instance.Go("DialogueFSM", "Off");
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
            } else if (Singleton<MainGUIFSM>.Instance.SplashFSM.CurrentStateName != "Off") {
                // A paused splash ignores the press and stays up.
                if (Singleton<MainGUIFSM>.Instance.SplashFSM.CurrentStateName == "Pause") {
                    return;
                }

                Singleton<MainGUIFSM>.Instance.Go("SplashFSM", "Off");
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Map") {
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Menu");
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Leaderboard" || Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Achievements" || Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Trollopedia") {
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
            } else if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Defeat") {
                // Defeat and Victory reuse their panels' continue handlers, and nothing happens if
                // the panel does not exist.
                if (Singleton<DefeatPanel>.HasInstance()) {
                    Singleton<DefeatPanel>.Instance.OnContinue();
                }
            } else if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Victory") {
                if (Singleton<VictoryPanel>.HasInstance()) {
                    Singleton<VictoryPanel>.Instance.OnContinue();
                }
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Credits") {
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
            } else if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "TrollSelect") {
                // If DialogPopup.TryClose reports that it closed a popup, that uses up the press;
                // otherwise the level is abandoned.
                if (DialogPopup.TryClose()) {
                    return;
                }

                PausableSingleton<Stage>.Instance.Stop();
                PausableSingleton<Stage>.Instance.DestroyAll();

                // Campaigns with a map return to it; others go back to the menu.
                if (PausableSingleton<Stage>.Instance.Level.Stage.Campaign.HasMap) {
                    Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
                } else {
                    Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Menu");
                }

            } else if (Singleton<MainGUIFSM>.Instance.PlayFSM.CurrentStateName == "Intro") {
                // The same teardown as leaving dialogue, except that PlayFSM is also turned off
                // explicitly.
                PausableSingleton<Stage>.Instance.Stop();
                PausableSingleton<Stage>.Instance.DestroyAll();

                Singleton<MainGUIFSM>.Instance.Go("PlayFSM", "Off");
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene01") {
                // The first cutscene backs out to the menu, while the later cutscenes listed below
                // return to the map.
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Menu");
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene02" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene03" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene04" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene05" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Cutscene06" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "CutsceneGimp" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "CutsceneOdin" ||
                    Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "CutsceneThor") {
                Singleton<MainGUIFSM>.Instance.Go("MainFSM", "Map");
            } else if (Singleton<MainGUIFSM>.Instance.MainFSM.CurrentStateName == "Menu") {
                // Only at the top-level menu does Escape lead toward quitting the app.
                ShowExitPrompt();
            }
        }
    }

    public void ShowExitPrompt() {
        // Quit calls Application.Quit and Cancel closes the dialog; the dialog FSM is then
        // switched on so the popup becomes visible.
        Singleton<PopupService>.Instance.ShowDialogPopup("Quit", "Quit.ExitPrompt", "Quit", Application.Quit, "Cancel", DialogPopup.CloseDialog);
        Singleton<MainGUIFSM>.Instance.DialogPopupFSM.Go("On");
    }
}

/*
 * Cycles through the leaderboards array with wrap-around, driven by left and right clicks or by
 * west and east swipes. Each change sets the localized title and points the HighscorePanel at the
 * chosen leaderboard's name. Time spent on the view is logged as a timed analytics event from
 * enable to disable.
 */
using UnityEngine;
using LorbeLia;
using TrollsModel;

/// <summary>
/// StatsPanel is UI component for displaying leaderboards.
/// 
/// The panel has one HighscorePanel component, and multiple leaderboardDesc elements.
/// Clicking left or right buttons switches the leaderbard.
/// </summary>
public class StatsPanel : MonoBehaviour
{
	public LeaderboardDesc[] leaderboards;
	public HighscorePanel highscorePanel;
    public UILabel titleLabel;
    /// <summary>
    /// Index into leaderboards; UpdateLayout needs the array to hold at least one entry.
    /// </summary>
    private int leaderboardIndex = 0;

    private void OnEnable()
    {
        Analytics.LogTimedEvent("ViewLeaderboards");
    }

    private void OnDisable()
    {
        Analytics.LogEndTimedEvent("ViewLeaderboards");
    }

    private void Start()
    {
        UpdateLayout();
    }

    private void OnFingerGesture(FingerGestureReceiver.CompassDir compassDir)
    {    
        // A west swipe acts as a left click and an east swipe as a right click; other directions
        // are ignored.
        switch (compassDir)
        {
            case FingerGestureReceiver.CompassDir.W:
                OnLeftClick();
                break;
            case FingerGestureReceiver.CompassDir.E:
                OnRightClick();
                break;
        }
    }

	private void OnLeftClick()
	{
        if (leaderboardIndex > 0)
        {
            leaderboardIndex--;
        }
        else
        {
            // Wraps around: with three boards, going left from 0 lands on 2.
            leaderboardIndex = leaderboards.Length - 1;
        }
	    UpdateLayout();
	}

	private void OnRightClick()
	{
        if (leaderboardIndex < leaderboards.Length - 1)
        {
            leaderboardIndex++;
        }
        else
        {
            leaderboardIndex = 0;
        }
	    UpdateLayout();
	}

	private void UpdateLayout()
	{
		LeaderboardDesc leaderboardDesc = leaderboards[leaderboardIndex];
	    // The title key is built from the name, so a board named Gold reads
	    // Leaderboard.Gold.Title.
	    titleLabel.text = LocalizationExt.Get("Leaderboard." + leaderboardDesc.Name+ ".Title");
        highscorePanel.LeaderboardId = new LeaderboardId { LeaderboardName = leaderboardDesc.Name };
	}

}

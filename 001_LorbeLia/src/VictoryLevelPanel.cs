/*
 * Activates one of four result panels, chosen from the current value and the old best.
 */
using System;
using UnityEngine;

[Serializable]
public class VictoryLevelPanel : ContentPanel
{
    private enum PanelToShow
    {
        GainedLevel,
        GainedStar,
        PersonalBest,
        CurrentLevel
    }

    [SerializeField]
    private GameObject currentLevel;

    [SerializeField]
    private GameObject gainedLevel;

    [SerializeField]
    private GameObject gainedGem;

    [SerializeField]
    private GameObject personalBest;

    public void UpdateLayout( int current, int oldBest )
    {
        Log.Info( "GUI.Level.Victory", "LevelStats.Score: " + current + " old Best: " + oldBest );
        bool leveledUp = current > oldBest;

        PanelToShow panelToShow;

        // For example, current 3 with old best 2 shows PersonalBest, current 2 with old best 2
        // shows GainedStar, and current 0 shows CurrentLevel.
        if( current > oldBest && current > 0 )
        {
            panelToShow = PanelToShow.PersonalBest;
        }
        else if( leveledUp && current > 0 )
        {
            panelToShow = PanelToShow.GainedLevel;
        }
        else if( !leveledUp && current > 0 )
        {
            panelToShow = PanelToShow.GainedStar;
        }
        else
        {
            panelToShow = PanelToShow.CurrentLevel;
        }

        // Each object is active only if it matches the chosen panel, so exactly one of the four is
        // shown.
        NGUITools.SetActive( gainedLevel, panelToShow == PanelToShow.GainedLevel );
        NGUITools.SetActive( gainedGem, panelToShow == PanelToShow.GainedStar );
        NGUITools.SetActive( personalBest, panelToShow == PanelToShow.PersonalBest );
        NGUITools.SetActive( currentLevel, panelToShow == PanelToShow.CurrentLevel );
    }
}

/*
 * A panel holding one integer label. UpdateLayout logs the score and shows it on the label.
 */
using System;
using UnityEngine;

[Serializable]
public class VictoryScore : ContentPanel
{
    [SerializeField]
    private IntLabel scoreLabel;

    #region Accessors
    public IntLabel ScoreLabel
    {
        get
        {
            return scoreLabel;
        }
        set
        {
            scoreLabel = value;
        }
    }
    #endregion

    public void UpdateLayout( int score )
    {
        Log.Info( "Score", "UpdateLayout: " + score );
        // This goes through the ScoreLabel property, so a label set through the property is the
        // one updated.
        ScoreLabel.Value = score;
    }
}

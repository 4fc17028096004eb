/*
 * Shows the higher of the current and old best scores, and only one of two score panels, both
 * filled with the current score. For example, 120 against 100 shows the new-best panel, and the
 * very best label reads 120.
 */
using System;
using UnityEngine;

[Serializable]
public class VictoryScorePanel : ContentPanel
{
    [SerializeField]
    private IntLabel veryBestScore;

    [SerializeField]
    private VictoryScore yourCurrentScore = new VictoryScore();

    [SerializeField]
    private VictoryScore newBestScore = new VictoryScore();

    public void UpdateLayout( int current, int oldBest )
    {
        veryBestScore.Value = Mathf.Max( current, oldBest );
        newBestScore.UpdateLayout( current );
        yourCurrentScore.UpdateLayout( current );

        bool leveledUp = current > oldBest;
        yourCurrentScore.SetActive( !leveledUp );
        newBestScore.SetActive( leveledUp );
    }
}

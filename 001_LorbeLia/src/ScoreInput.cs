/*
 * Copies the current input's text into static Score as an integer, zero when unparsable.
 */
using UnityEngine;

public class ScoreInput : MonoBehaviour
{
    public static int Score;

	public void UpdateScore()
    {
        var score = 0;
        int.TryParse(UIInput.current.value, out score);

        Score = score;
	}
}

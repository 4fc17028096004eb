/*
 * Cycles a sprite's color through a gradient once per second of game time.
 */
using UnityEngine;

public class RippleEffect : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer sprite;
    [SerializeField]
    private Gradient gradient;

    public void Update()
    {
        float time = Time.time;
        // Fractional seconds are doubled, so Time.time 3.25 samples the gradient at 0.5 and 3.75
        // samples it at 1.5.
        time = (time - (int)time) * 2f;
        sprite.color = gradient.Evaluate(time);
    }
}

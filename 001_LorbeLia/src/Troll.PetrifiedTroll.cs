/*
 * Turns a petrified troll into a slingshot troll once it is healed to full. While its health is
 * below full, ticks defer to the base AI. Reaching full health starts a coroutine that pauses
 * gameplay, plays two dialogues around the swap and then resumes gameplay. From then on Advance
 * does nothing, not even base.Advance.
 */
using System.Collections;
using UnityEngine;

public class TrollPetrifiedAI : TrollAI
{
    public TrollDesc TrollSlingshot;

    public DialogueDesc Dialogue1;

    public DialogueDesc Dialogue2;

    public GameObject TransformParticle;

    private AIState state;

    protected override void Advance()
    {
        switch (state)
        {
            case AIState.Normal:
                // Approximately copes with float rounding of the health fraction, where 1 means
                // full.
                if (Mathf.Approximately(Unit.HealthPercent, 1))
                {
                    StartCoroutine(Resurect());
                    // Switching state at once keeps the coroutine from being started again on the
                    // next tick.
                    state = AIState.Resurection;
                }
                else
                {
                    base.Advance();
                }
                break;
            case AIState.Resurection:
                break;
        }
    }

    private IEnumerator Resurect()
    {
        PausableSingleton<Stage>.Instance.PauseGameplay();

        yield return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(Dialogue1));

        var impact = (GameObject) PoolService.Instantiate(TransformParticle);
        impact.transform.position = Unit.Transform.position;
        Unit.Hide();
        PausableSingleton<Stage>.Instance.RemoveUnit(Unit);
        // The new troll takes the same grid cell; the old object stays hidden and is only
        // destroyed after the second dialogue.
        PausableSingleton<Stage>.Instance.AddTroll(Unit.Grid, TrollSlingshot, true);

        yield return StartCoroutine(Singleton<DialoguePanel>.Instance.Play(Dialogue2));

        PoolService.Destroy(Unit.GameObject);

        PausableSingleton<Stage>.Instance.ResumeGameplay();
    }

    private enum AIState
    {
        Normal,
        Resurection,
    }
}

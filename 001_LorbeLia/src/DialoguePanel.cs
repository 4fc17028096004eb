/*
 * Singleton panel that plays a DialogueDesc bubble by bubble, waiting for a click or press release
 * between bubbles. Play raises Started, switches the dialogue state machine on and runs
 * PlayDialogue unless fast skip is set. It then closes and raises Finished. Start plays an
 * inspector-assigned dialogue once the prefab cache is ready. PlayDialogue preloads each speaking
 * unit's prefab, then shows each bubble on the side whose facing matches and hides the others; a
 * level end switches the dialogue state machine off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class DialoguePanel : Singleton<DialoguePanel>
{
    public static event Action<DialogueDesc> Started;
    public static event Action<DialogueDesc> Finished;
    [SerializeField]
    private List<DialoguePanelSide> sides;

    [SerializeField]
    private DialogueDesc currentDialogue;

    /// <summary>
    /// Index of the bubble being shown; ShowBubble reads it to pick the text key, so it must be set
    /// before each ShowBubble call.
    /// </summary>
    private int currentBubbleIndex;
    /// <summary>
    /// Set by OnClick or a press release and consumed by PlayDialogue to advance one bubble.
    /// </summary>
    private bool screenClicked;

    public DialogueDesc CurrentDialogue
    {
        get { return currentDialogue; }
        set { currentDialogue = value; }
    }

    public IEnumerator Start()
    {
        // Waits until PrefabCache exists and reports cached, since playback loads unit prefabs
        // through it.
        while(!Singleton<PrefabCache>.HasInstance()
            || !Singleton<PrefabCache>.Instance.IsCached)
        {
            yield return null;
        }

        if (currentDialogue != null)
        {
            yield return StartCoroutine(PlayDialogue(currentDialogue));
        }
    }

    public void OnEnable()
    {
        // Removing before adding keeps the handler registered only once across repeated enables.
        Stage.LevelEndedEvent -= OnLevelEnded;
        Stage.LevelEndedEvent += OnLevelEnded;
    }

    public void OnDisable()
    {
        Stage.LevelEndedEvent -= OnLevelEnded;
    }

    private void OnLevelEnded(LevelDesc levelDesc, LevelEndType levelEndType)
    {
        MainGUIFSM.Instance.DialogueFSM.Go("Off");
    }

    public void OnClick()
    {
        screenClicked = true;
    }

    public void OnPress(bool isPressed)
    {
        if(!isPressed)
        {
            screenClicked = true;
        }
    }

    public IEnumerator Play(DialogueDesc desc)
    {
        if(desc == null)
        {
            LogErrorNullRef("Dialogue", "desc", this);
            yield break;
        }

        if (Started != null)
        {
            Started(desc);
        }

        MainGUIFSM.Instance.DialogueFSM.Go("On");

        // With fast skip set no bubbles are shown, but the state machine still switches and both
        // events still fire.
        if(!DebugSettings.Instance.FastSkip)
        {
            yield return StartCoroutine(PlayDialogue(desc));
        }

        Close();

        if (Finished != null)
        {
            Finished(desc);
        }
    }

    public static void Close()
    {
        MainGUIFSM.Instance.DialogueFSM.Go("Off");
    }

    private IEnumerator PlayDialogue(DialogueDesc desc)
    {
        // Resetting here drops clicks made before the dialogue started, so the first bubble is not
        // skipped at once.
        screenClicked = false;

        if(desc == null)
        {
            LogError("Dialogue", ErrorCode.NULL_REFERENCE, "Tried play a Dialogue that is null", this);
            yield break;
        }

        currentBubbleIndex = 0;
        CurrentDialogue = desc;

        HideAllBubbles();

        yield return StartCoroutine(PreLoadCharacters());

        while (true)
        {
            if (currentBubbleIndex < CurrentDialogue.Bubbles.Count)
            {
                DialogueBubble previousBubble = null;

                if (currentBubbleIndex > 0)
                {
                    previousBubble = CurrentDialogue.Bubbles[currentBubbleIndex - 1];
                }

                var bubble = CurrentDialogue.Bubbles[currentBubbleIndex];
                // Animation runs only when the speaker changes: on the first bubble, or when the
                // side or unit differs from the previous bubble. Two bubbles in a row from the
                // same unit on the same side switch without animating.
                ShowBubble(bubble, previousBubble == null || previousBubble.Side != bubble.Side || previousBubble.UnitDesc != bubble.UnitDesc);

                while (!screenClicked)
                {
                    yield return null;
                }

                // Cleared so that one click advances exactly one bubble.
                screenClicked = false;

                currentBubbleIndex++;
            }
            else
            {
                break;
            }
        }

        HideAllBubbles();
    }

    private IEnumerator PreLoadCharacters()
    {
        var index = 0;
        while (index < CurrentDialogue.Bubbles.Count)
        {
            var bubble = CurrentDialogue.Bubbles[index];
            // Bubbles with no unit or an empty prefab name are skipped; the remaining prefabs load
            // one after another.
            if (bubble != null && bubble.UnitDesc != null && !string.IsNullOrEmpty(bubble.UnitDesc.PrefabName))
            {
                yield return StartCoroutine(PrefabCache.Instance.LoadPrefabAsyncIntoCache(bubble.UnitDesc.PrefabName));
            }

            index++;
        }
    }

    private void HideAllBubbles()
    {
        for (int i = 0; i < sides.Count; i++)
        {
            var side = sides[i];
            side.Hide();
        }
    }

    private void ShowBubble(DialogueBubble bubble, bool animate)
    {
        for (int i = 0; i < sides.Count; i++)
        {
            var side = sides[i];

            // Only sides whose Facing equals the bubble's side are shown; every other side is
            // hidden.
            if (side.Facing == bubble.Side)
            {
                side.Show(bubble, CurrentDialogue.TextKey(currentBubbleIndex), animate);
            }
            else
            {
                side.Hide();
            }
        }
    }
}

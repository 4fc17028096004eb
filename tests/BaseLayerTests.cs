/*
 * Tests of the base layer: the singleton slot, the cap and history of logged errors, the text of
 * an analytics event and pausable coroutines. Every test starts and ends on a reset engine,
 * because objects, static slots and events left by one test would otherwise reach the next one;
 * the shared "Engine" collection keeps these tests from running alongside each other. Dispose also
 * lowers the global pause before the reset, so a test that fails while it is raised cannot hold
 * the coroutines of later tests.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class BaseLayerTests : IDisposable
{
    public BaseLayerTests()
    {
        Engine.Reset();
    }

    public void Dispose()
    {
        // The flag is static, so a test that failed between raising and lowering it would
        // otherwise leave it raised for whatever runs next.
        PausableCoroutineBehaviour.PauseAll = false;
        Engine.Reset();
    }

    [Fact]
    public void ASecondSingletonIsRemovedAndTheFirstKeepsTheSlot()
    {
        var first = new GameObject("Log").AddComponent<Log>();
        var secondObject = new GameObject("Log copy");
        var second = secondObject.AddComponent<Log>();
        // One frame lets the second component wake and find the slot already taken.
        Engine.Step(0.1f);

        Assert.Same(first, Log.Instance);
        // Unity's overloaded == reports a destroyed component as null: the duplicate component is
        // removed while its GameObject stays.
        Assert.True(second == null);
        Assert.False(secondObject == null);
    }

    [Fact]
    public void LogSendsOnlyTheFirstErrorsOnAndKeepsTheLastOnes()
    {
        // The cap counts the errors of the whole session; this test starts a new one.
        typeof(Log).GetField("errorsReported", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
        // The history is static as well and is emptied so that only this test's errors are in it.
        Log.LastErrors.Clear();
        new GameObject("Log").AddComponent<Log>();
        var sent = new List<string>();
        Action<ErrorCode, string> listener = (code, message) => sent.Add(message);
        Log.ErrorLogged += listener;
        try
        {
            // Eight errors: the listener should get errors 0 to 4, and the history of five keeps
            // errors 3 to 7.
            for (int i = 0; i < 8; i++)
            {
                Log.Error("Test", ErrorCode.NotFound, "error " + i);
            }
        }
        finally
        {
            // The event is static, so the listener is removed even when logging throws; otherwise
            // it would outlive the test.
            Log.ErrorLogged -= listener;
        }

        Assert.Equal(new[] {"error 0", "error 1", "error 2", "error 3", "error 4"}, sent);
        Assert.Equal(5, Log.LastErrors.Count);
        // EndsWith, because a history entry holds more text than the bare message.
        Assert.EndsWith("error 3", Log.LastErrors.First.Value);
        Assert.EndsWith("error 7", Log.LastErrors.Last.Value);
    }

    [Fact]
    public void AnAnalyticsEventWithTwoPairsReportsBoth()
    {
        // The event name comes first, then each key and value joined by "=", all separated by
        // spaces.
        Assert.Contains("Analytics: ShowInterstitialAd Network=Vungle Source=LevelComplete",
            TestGame.ConsoleOutputOf(() => Analytics.LogEvent("ShowInterstitialAd", "Network", "Vungle", "Source", "LevelComplete")));
    }

    [Fact]
    public void PausableCoroutinesStopSteppingWhilePaused()
    {
        var behaviour = new GameObject("Pausable").AddComponent<PausableCoroutineBehaviour>();
        int steps = 0;
        behaviour.StartPausableCoroutine(Steps(() => steps++));
        Engine.Step(0.1f);
        // The count after the first frame is read rather than assumed, so the checks below only
        // compare frames.
        int beforePause = steps;

        behaviour.Pause();
        Engine.Step(0.1f);
        Engine.Step(0.1f);
        Assert.Equal(beforePause, steps);

        behaviour.Resume();
        Engine.Step(0.1f);
        // One frame after resuming adds exactly one step.
        Assert.Equal(beforePause + 1, steps);

        // The global pause holds every pausable coroutine too.
        PausableCoroutineBehaviour.PauseAll = true;
        Engine.Step(0.1f);
        Assert.Equal(beforePause + 1, steps);
        PausableCoroutineBehaviour.PauseAll = false;
        Engine.Step(0.1f);
        Assert.Equal(beforePause + 2, steps);
    }

    /// <summary>
    /// Endless coroutine that calls the action once each time it resumes; yielding null waits one
    /// frame.
    /// </summary>
    private static IEnumerator Steps(Action step)
    {
        while (true)
        {
            step();
            yield return null;
        }
    }
}

/*
 * Tests single NGUI-based widgets built on bare GameObjects, without starting the game. The
 * constructor and Dispose both call Engine.Reset, so each test starts and ends on an empty engine,
 * and the Engine collection keeps these tests from running in parallel with the other engine
 * tests. Time moves only through Engine.Step, so each assertion follows a known sum of steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class NGUIWidgetTests : IDisposable
{
    public NGUIWidgetTests()
    {
        Engine.Reset();
    }

    public void Dispose()
    {
        Engine.Reset();
    }

    [Fact]
    public void ClicksSwitchAToggleButtonAndItsListenersSeeIt()
    {
        var go = new GameObject("Toggle");
        var selected = NGUITools.AddChild(go);
        selected.name = "Selected";
        var deselected = NGUITools.AddChild(go);
        deselected.name = "Deselected";
        var button = go.AddComponent<ToggleButton>();
        // Reset runs after the Selected and Deselected children are added; each click then flips
        // which of the two is active.
        button.Reset();
        var seen = new List<bool>();
        // The listener reads ToggleButton.Current while OnToggle runs; the test expects true then
        // false, and Current to be null once the clicks are over.
        EventDelegate.Add(button.OnToggle, () => seen.Add(ToggleButton.Current.IsToggled));

        UICamera.Click(go);
        Assert.True(selected.activeSelf);
        Assert.False(deselected.activeSelf);

        UICamera.Click(go);
        Assert.False(selected.activeSelf);
        Assert.True(deselected.activeSelf);
        Assert.Equal(new[] { true, false }, seen);
        Assert.Null(ToggleButton.Current);
    }

    [Fact]
    public void AFlowPlacesEachShownItemAfterThePreviousOnesWidthAndPadding()
    {
        var go = new GameObject("Flow");
        var widgets = new List<UIWidget>();
        foreach (int width in new[] { 100, 50, 30 })
        {
            var widget = NGUITools.AddChild<UIWidget>(go);
            widget.width = width;
            widgets.Add(widget);
        }
        // Widths 100, 50 and 30 with padding 10; the middle widget is hidden before the step, so
        // the third is expected at 0 + 100 + 10 = 110 instead of 170.
        var flow = go.AddComponent<UIFlow>();
        flow.padding = 10f;
        flow.Reset();
        NGUITools.SetActive(widgets[1].gameObject, false);

        Engine.Step(0.1f);

        Assert.Equal(0f, widgets[0].transform.localPosition.x);
        Assert.Equal(110f, widgets[2].transform.localPosition.x);
    }

    [Fact]
    public void ASceneAnchorStretchesItsWidgetOverTheViewOfTheCameraThatDrawsIt()
    {
        // The root's height range is 640 to 768 and the camera's orthographic size is 1; after one
        // step the root's active height is expected to equal the screen height.
        var root = new GameObject("UI Root").AddComponent<UIRoot>();
        root.minimumHeight = 640;
        root.maximumHeight = 768;
        NGUITools.AddChild<Camera>(root.gameObject).orthographicSize = 1f;
        var widget = NGUITools.AddChild<UIWidget>(root.gameObject);
        Engine.Step(0.1f);

        // UpdateLayout is expected to stretch the widget over the full screen and pass the
        // anchor's OnEnable update mode on to the widget.
        var anchor = new SceneAnchor { widget = widget, updateAnchors = UIRect.AnchorUpdate.OnEnable };
        anchor.UpdateLayout();

        Assert.Equal(Screen.height, root.activeHeight);
        Assert.Equal(Screen.width, widget.width);
        Assert.Equal(Screen.height, widget.height);
        Assert.Equal(UIRect.AnchorUpdate.OnEnable, widget.updateAnchors);
    }

    [Fact]
    public void APulseButtonSwellsAndShrinksBackAndRestsWhenDisabled()
    {
        var go = new GameObject("Button");
        var pulse = go.AddComponent<PulseButton>();

        // Four 0.25 s steps make a full second, by which time the swell reaches 1.1; four more
        // bring it back to 1, each checked to three decimal places.
        for (int i = 0; i < 4; i++)
        {
            Engine.Step(0.25f);
        }
        Assert.Equal(1.1f, go.transform.localScale.x, 3);

        for (int i = 0; i < 4; i++)
        {
            Engine.Step(0.25f);
        }
        Assert.Equal(1f, go.transform.localScale.x, 3);

        // Half a second into the next swell, disabling the pulse is expected to set the scale back
        // to exactly 1 and turn off its TweenScale.
        Engine.Step(0.5f);
        pulse.enabled = false;
        Assert.Equal(1f, go.transform.localScale.x);
        Assert.False(go.GetComponent<TweenScale>().enabled);
    }

    [Fact]
    public void ALabelCounterCountsOverFramesToItsTarget()
    {
        var go = new GameObject("Gold");
        var uiLabel = go.AddComponent<UILabel>();
        var label = go.AddComponent<IntLabel>();
        label.Reset();
        var counter = go.AddComponent<LabelCounter>();
        // JumpToValue sets the start at 10 without counting; after 0.25 s toward 20 the value is
        // expected strictly between the two, and ten 0.05 s steps later it is 20 in both the
        // IntLabel and the UILabel text.
        counter.JumpToValue(10);

        counter.TargetValue = 20;
        Engine.Step(0.25f);
        Assert.InRange(label.Value, 11, 19);
        for (int i = 0; i < 10; i++) Engine.Step(0.05f);
        Assert.Equal(20, label.Value);
        Assert.Equal("20", uiLabel.text);
    }
}

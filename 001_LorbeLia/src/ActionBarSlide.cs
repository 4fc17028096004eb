/*
 * A vertical slide whose Scale override is empty, so the base scaling step is skipped.
 */
using UnityEngine;

public class ActionBarSlide : VerticalSlide
{
    protected override void Scale()
    {
    }
}

/*
 * Tracks one status on a unit and raises Activated, Deactivated and Ticked events. Activate starts
 * the status or extends it. Advance checks Stage.Instance.Time: Poison and LightningStroke tick
 * their count down, and other types end once their duration has passed.
 */
using System;
using UnityEngine;

public class StatusEffect
{
  public readonly StatusEffectMask Type;
  public readonly bool Ticking;

  public float TickInterval = 1.0f;

  public event Action<StatusEffect> Activated;
  public event Action<StatusEffect> Deactivated;
  public event Action<StatusEffect> Ticked;

  public float StartTime { get; private set; }
  public float Duration { get; private set; }
  public int TickCount { get; private set; }

  float tickTime;

  bool active;
  public bool Active
  {
    get { return active; }
    // Events fire only when the state changes, and before the field is written, so a handler still
    // reads the old Active.
    private set
    {
      if (active && !value)
        OnDeactivated();
      else if (!active && value)
        OnActivated();
      active = value;
    }
  }

  protected void OnActivated()
  {
    if (Activated != null) Activated(this);
  }

  protected void OnDeactivated()
  {
    if (Deactivated != null) Deactivated(this);
  }

  protected void OnTicked()
  {
    if (Ticked != null) Ticked(this);
  }

  public StatusEffect(StatusEffectMask type)
  {
    Type = type;
    switch (type)
    {
      case StatusEffectMask.SpeedUp:
      case StatusEffectMask.SlowDown:
      case StatusEffectMask.Icing:
      case StatusEffectMask.Debuff:
      default:
        Ticking = false;
        break;
      case StatusEffectMask.Poison:
      case StatusEffectMask.LightningStroke:
        Ticking = true;
        break;
    }
  }

  /// <summary>
  /// Re-activating moves the end to the later of the current end and now + duration. Started at 10
  /// for 5 (end 15), a call at 12 for 5 adds 2 and ends at 17.
  /// </summary>
  public void Activate(float duration)
  {
    if (!Active)
    {
      StartTime = Stage.Instance.Time;
      Duration = duration;
      Active = true;
    }
    else
      Duration += Mathf.Max(0.0f, Stage.Instance.Time + duration - Duration - StartTime);
  }

  /// <summary>
  /// Re-activating raises TickCount to tickCount if higher and keeps the tick timer.
  /// </summary>
  public void Activate(int tickCount)
  {
    if (!Active)
    {
      tickTime = Stage.Instance.Time;
      TickCount = tickCount;
      Active = true;
    }
    else
      TickCount += Mathf.Max(0, tickCount - TickCount);
  }

  public void Deactivate()
  {
    Active = false;
  }

  public void Advance()
  {
    if (Active)
    {
      if (Ticking)
      {
        if (Stage.Instance.Time > tickTime + TickInterval)
        {
          tickTime = Stage.Instance.Time;
          TickCount--;
          OnTicked();
        }
        if (TickCount <= 0)
          Deactivate();
      }
      else
      {
        if (Stage.Instance.Time > StartTime + Duration)
          Deactivate();
      }
    }
  }
}

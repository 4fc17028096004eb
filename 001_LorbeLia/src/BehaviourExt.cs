/*
 * Base MonoBehaviour that caches its GameObject and Transform in Awake and offers coroutine waits
 * counted down in scaled frame time, with an optional early-exit check. It also wraps the static
 * Log calls so that each call uses this component as its context object when none is given.
 */
using System.Collections;
using UnityEngine;

public abstract class BehaviourExt : MonoBehaviour
{
	public GameObject GameObject { get; private set; }
	public Transform Transform { get; private set; }
	public string Name { get { return name; } }

	protected BehaviourExt()
	{
	}
	
	/// <summary>
	/// Subclasses that override Awake must call base.Awake, or GameObject and Transform stay null.
	/// </summary>
	public virtual void Awake()
	{
		GameObject = gameObject;
		Transform = transform;
	}

	protected Coroutine WaitForSeconds(float seconds)
	{
		return StartCoroutine(DoWaitForSeconds(seconds));
	}

	/// <summary>
	/// Subtracts each frame's Time.deltaTime until the remainder is no longer above zero. For
	/// example, 0.05 s at 0.02 s frames yields three times (0.03, 0.01, -0.01), while zero or
	/// negative input ends without yielding.
	/// </summary>
	private static IEnumerator DoWaitForSeconds(float seconds)
	{
		while(seconds > 0f)
		{
			seconds -= Time.deltaTime;
			yield return null;
		}
	}

	protected Coroutine WaitForSeconds(float seconds, System.Func<bool> breakOut)
	{
		return StartCoroutine(DoWaitForSeconds(seconds, breakOut));
	}

	private static IEnumerator DoWaitForSeconds(float seconds, System.Func<bool> breakOut)
	{
		while(seconds > 0f)
		{
			seconds -= Time.deltaTime;
			// breakOut is polled after the decrement and before the yield, so a true result on the
			// first check ends the wait in the frame it started.
			if(breakOut())
			{
				break;
			}
			yield return null;
		}
	}

	protected void LogWarn(string category, string message, Object context = null)
	{
		if(context == null)
		{
			context = this;
		}
		Log.Warn(category, message, context);
	}
	
	protected void LogWarn(string category, ErrorCode errorCode, string message, Object context = null)
	{
		if(context == null)
		{
			context = this;
		}
		Log.Warn(category, errorCode, message, null, context);
	}
	
	protected void LogWarn(string category, ErrorCode errorCode, string message, string parameter, Object context = null)
	{
		if(context == null)
		{
			context = this;
		}
		Log.Warn(category, errorCode, message, parameter, context);
	}
	
	protected void LogError(string category, ErrorCode errorCode, string message, Object context = null)
	{
		if(context == null)
		{
			context = this;
		}
		Log.Error(category, errorCode, message, context);
	}
	
	protected void LogError(string category, ErrorCode errorCode, string message, string parameter, Object context = null)
	{
		if(context == null)
		{
			context = this;
		}
		Log.Error(category, errorCode, message, parameter, context);
	}
	
	protected void LogErrorNullRef(string category, string parameter, Object context = null)
	{	
		if(context == null)
		{
			context = this;
		}
		Log.ErrorNullRef(category, parameter, context);
	}


}

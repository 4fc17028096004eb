// Stand-in for the UI library: a callback that widgets keep in lists and run when they fire.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	// Serialized form (a script and the name of one of its methods), as screens wire buttons.
	[SerializeField] private MonoBehaviour mTarget;
	[SerializeField] private string mMethodName;
	private Callback mCallback;

	public bool oneShot;

	public EventDelegate() { }

	public EventDelegate(Callback call)
	{
		mCallback = call;
	}

	private Callback Resolve()
	{
		if (mCallback == null && mTarget != null && !string.IsNullOrEmpty(mMethodName))
		{
			var method = mTarget.GetType().GetMethod(mMethodName, System.Reflection.BindingFlags.Instance |
				System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
			if (method != null) mCallback = (Callback)System.Delegate.CreateDelegate(typeof(Callback), mTarget, method);
		}
		return mCallback;
	}

	private void Execute()
	{
		var call = Resolve();
		if (call != null) call();
	}

	private bool Is(Callback callback)
	{
		return mCallback != null && mCallback.Equals(callback);
	}

	/// <summary>Runs every callback of the list; one-shot ones are removed once they ran.</summary>
	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			var del = list[i];
			if (del == null) { list.RemoveAt(i); continue; }
			del.Execute();
			if (i >= list.Count || list[i] != del) continue;
			if (del.oneShot) list.RemoveAt(i);
			else i++;
		}
	}

	/// <summary>Runs the list while current is the sender, as a widget's click or change does.</summary>
	public static void Execute<T>(List<EventDelegate> list, ref T current, T sender) where T : class
	{
		T previous = current;
		current = sender;
		try { Execute(list); }
		finally { current = previous; }
	}

	/// <summary>Adds the callback unless the list holds it already.</summary>
	public static EventDelegate Add(List<EventDelegate> list, Callback callback)
	{
		if (list == null || callback == null) return null;
		foreach (var existing in list)
			if (existing != null && existing.Is(callback)) return existing;
		var del = new EventDelegate(callback);
		list.Add(del);
		return del;
	}

	/// <summary>Makes the callback the only one of the list.</summary>
	public static void Set(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return;
		list.Clear();
		if (callback != null) list.Add(new EventDelegate(callback));
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i] != null && list[i].Is(callback))
			{
				list.RemoveAt(i);
				return true;
			}
		}
		return false;
	}
}

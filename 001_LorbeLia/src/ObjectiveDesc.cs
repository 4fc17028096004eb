/*
 * Objective description base whose DescriptionLoc localizes Objective.<LocKey>, or
 * Objective.<Name> when LocKey is empty, through the overridable DoLocalize; Logic is null unless
 * overridden.
 */
using System;

[System.Serializable]
public class ObjectiveDesc : Desc
{
	public string LocKey;
	public ObjectiveState CompleteState;

	public string DescriptionLoc
	{
		get
		{
			return DoLocalize("Objective." + (string.IsNullOrEmpty(LocKey) ? Name : LocKey));
		}
	}

	protected virtual string DoLocalize(string key)
	{
		return key.Get();
	}

	public virtual Type Logic
	{
		get { return null; }
	}
}

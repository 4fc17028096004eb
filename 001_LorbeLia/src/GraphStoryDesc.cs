/*
 * Describes a serializable story action with a name, a description key and a parameter list. These
 * are stored in Unity-serialized private fields that the public properties read and write.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GraphStoryDesc : Desc
{
    public GraphStoryDesc()
    {
    }

    public string ActionName { get { return actionName; } set { actionName = value; } }

	public string Description { get { return description; } set { description = value; } }

	public List<string> Parameters { get { return parameters; } set { parameters = value; } }

    /// <summary>
    /// Looked up through LocalizationExt on every read, using Description as the key.
    /// </summary>
    public String DescriptionLoc
    {
        get
        {
            return LocalizationExt.Get(Description);
        }
    }

    #region Inspector

    [SerializeField]
    private string actionName;

    [SerializeField]
    private string description;

    [SerializeField]
    private List<string> parameters;

    #endregion
}

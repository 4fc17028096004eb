/*
 * Serializable pair of a bubble label and an icon object, exposed through read-write properties so
 * other code can assign or read them.
 */
using System;

using UnityEngine;

[Serializable]
public class DialogueBubbleContent
{
    [SerializeField]
    private UILabel dialogueBubbleLabel;

    [SerializeField]
    private GameObject dialogueBubbleIcon;

    #region Properties

    public UILabel DialogueBubbleLabel
    {
        get { return dialogueBubbleLabel; }
        set { dialogueBubbleLabel = value; }
    }

    public GameObject DialogueBubbleIcon
    {
        get { return dialogueBubbleIcon; }
        set { dialogueBubbleIcon = value; }
    }

    #endregion Properties

}

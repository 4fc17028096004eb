/*
 * A serializable holder for one GameObject. IsActive is true only when the object is set and
 * active in the hierarchy. SetActive logs an error instead of throwing when no object is set.
 */
using System;
using UnityEngine;

[Serializable]
public class ContentPanel
{
    [RequiredField]
    [SerializeField]
    private GameObject content;

    public GameObject Content
    {
        get
        {
            return content;
        }
        set
        {
            content = value;
        }
    }

    public bool IsActive
    {
        get
        {
            return HasContent && Content.activeInHierarchy;
        }
    }

    public bool HasContent
    {
        get
        {
            return Content != null;
        }
    }

    public virtual void Reset()
    {
        // GameObject.Find looks across the whole scene by name and returns only an active object,
        // or null if none matches.
        content = GameObject.Find("content");
    }

    public void SetActive(bool isToggled)
    {
        if (Content != null)
        {
            Content.SetActive(isToggled);
        }
        else
        {
            Log.ErrorNullRef("GUI", "Content", content);
        }
    }

}

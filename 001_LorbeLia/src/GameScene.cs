/*
 * Describes one scene that is loaded additively at runtime, along with where its root object goes
 * once loaded. Load is a coroutine: it marks the entry started, starts the async load and yields
 * each frame until the load finishes. It then waits until something assigns the GameObject
 * property, optionally reparents that object under Parent, hands it to the ActiveInStates
 * container and asks any SceneRoot on it to update its layout. Progress and IsDone read the async
 * operation and return fixed values (-1 and false) before Load has begun.
 */
using System.Diagnostics;
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class GameScene
{
    [SerializeField]
    private string scene;

    [SerializeField]
    private bool loadOnStartup = true;

    [SerializeField]
    private Transform parent;

    [SerializeField]
    private bool hasParent;

    [SerializeField]
    private ActiveInStates activeInStates;

    /// <summary>
    /// This is the loaded scene's root object. It is not serialized, and Load waits on it, so it
    /// must be assigned through the GameObject property after the scene arrives.
    /// </summary>
    [NonSerialized]
    private GameObject gameObject;
    
    private AsyncOperation operation;

    public string Scene
    {
        get
        {
            return scene;
        }
        set
        {
            scene = value;
        }
    }

    public bool LoadOnStartup
    {
        get
        {
            return loadOnStartup;
        }
        set
        {
            loadOnStartup = value;
        }
    }

    public Transform Parent
    {
        get
        {
            return parent;
        }
        set
        {
            parent = value;
        }
    }

    public bool HasParent
    {
        get
        {
            return hasParent;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
        set
        {
            gameObject = value;
        }
    }
    
    /// <summary>
    /// The go argument is used only to pick up its ActiveInStates component and is not stored as
    /// GameObject. hasParent decides whether Load reparents the loaded root.
    /// </summary>
    public void SetGameObject(Transform goParent, GameObject go, string sceneName, bool onStartup, bool shouldHaveParent)
    {
        this.Scene = sceneName;
        this.parent = goParent;
		
        if (go != null)
        {
            activeInStates = go.GetComponent<ActiveInStates>();
        }

        this.hasParent = shouldHaveParent;
        this.LoadOnStartup = onStartup;
    }

    public bool IsStarted
    {
        get;
        set;
    }

    /// <summary>
    /// Returns -1 as a "not loading yet" value before Load has created the operation, otherwise the
    /// operation's 0-1 progress.
    /// </summary>
    public float Progress
    {
        get
        {
            if (operation != null)
            {
                return operation.progress;
            }

            return -1f;
        }
    }

    public bool IsDone
    {
        get
        {
            if (operation != null)
            {
                return operation.isDone;
            }

            return false;
        }
    }
    
    public IEnumerator Load(Stopwatch watch)
    {
        IsStarted = true;
		
        try
        {
            // If starting the load throws, the coroutine ends with IsStarted already true and no
            // operation, so IsDone stays false and Progress stays -1.
            operation = Application.LoadLevelAdditiveAsync(Scene);
        }
        catch (Exception)
        {
            yield break;
        }

        while (!IsDone)
        {
            yield return null;
        }
        if (IsDone)
        {
            // Loading finishing is not enough, because the coroutine also needs the scene's root
            // object, which is set on this entry from elsewhere; until then it yields every frame.
            while (GameObject == null)
            {
                yield return null;
            }

            if (hasParent)
            {
                UpdateParent(watch);
            }
			
            UpdatePanel(activeInStates, watch);
			
            SceneRoot root = GameObject.GetComponent<SceneRoot>();
            if (root != null)
            {
                root.UpdateLayout();
            }
        }
    }
	
    /// <summary>
    /// Resetting local scale to one and local position to zero after reparenting puts the loaded
    /// root exactly at its new parent's origin, whatever transform it had in its own scene.
    /// </summary>
    private void UpdateParent(Stopwatch watch)
    {
        if (parent != null)
        {
            GameObject go = GameObject;
            if (go != null)
            {
                go.transform.parent = this.parent;
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// Nothing happens when the scene entry has no ActiveInStates container or no loaded object.
    /// </summary>
    private void UpdatePanel(IStateMachinePanelContainer container, Stopwatch watch)
    {
        if (container != null)
        {
            GameObject go = GameObject;
            if (go != null)
            {
                container.UpdatePanel(go);
            }
        }
    }

    public override string ToString()
    {
        return scene;
    }

}

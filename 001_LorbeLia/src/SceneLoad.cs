/*
 * Loads a named game scene through SceneService, then moves the main GUI state machine to the
 * configured machine and state and calls back with the scene. A scene that is already done
 * finalizes at once. Otherwise a coroutine on the given behaviour waits for and loads it. The
 * static isLoading flag is shared by every SceneLoad, so loads that go through the coroutine run
 * one after another.
 */
using System.Collections;
using System;
using UnityEngine;

[Serializable]
public class SceneLoad
{
    [SerializeField]
    string FSM;
    public string FiniteStateMachine
    {
        get
        {
            return FSM;
        }

        set
        {
            FSM = value;
        }
    }

    [SerializeField]
    string state;
    public string State { get { return state; } set { state = value; } }

    [SerializeField]
    string scene;
    public string Scene { get { return scene; } set { scene = value; } }

	/// <summary>
	/// Set when a coroutine load starts and cleared in FinalizeLoad after the callback.
	/// </summary>
	private static bool isLoading = false;


    public void Load(MonoBehaviour behaviour, Action<GameScene> done = null)
    {
        GameScene gameScene = SceneService.Instance.FindScene(Scene);

        // An unknown scene name does nothing, and done is never called.
        if (gameScene != null)
        {
            if (gameScene.IsDone)
            {
                FinalizeLoad(gameScene, done);
            }
            else
            {
                behaviour.StartCoroutine(LoadSceneAndActivate(gameScene, done));
            }
        }
    }

    /// <summary>
    /// Nothing runs until the enumerator is stepped, and a finished scene is finalized on the first
    /// step.
    /// </summary>
    public IEnumerator LoadAsync(MonoBehaviour behaviour, Action<GameScene> done = null)
    {
        GameScene gameScene = SceneService.Instance.FindScene(Scene);

        if (gameScene != null)
        {
            if (gameScene.IsDone)
            {
                FinalizeLoad(gameScene, done);
            }
            else
            {
                yield return behaviour.StartCoroutine(LoadSceneAndActivate(gameScene, done));
            }
        }
    }

    private IEnumerator LoadSceneAndActivate(GameScene gameScene, Action<GameScene> done)
    {
		while(SceneService.IsAllScenesLoaded == false || isLoading){
			yield return null;
		}
		
		isLoading = true;
		
		// Scenes loaded at startup or already started are only waited on; all other scenes are
		// loaded here.
		if (gameScene.LoadOnStartup || gameScene.IsStarted)
        {
		    while (!gameScene.IsDone)
		    {
		        yield return null;
		    }
		}
		else
		{
		    IEnumerator load = SceneService.Instance.LoadScene(gameScene);
		    // Stepping the inner enumerator by hand and yielding each Current lets this coroutine
		    // wait on whatever the scene load waits on.
		    while (load.MoveNext())
		    {
		        yield return load.Current;
		    }
		}

        FinalizeLoad(gameScene, done);
    }

    private void FinalizeLoad(GameScene gameScene, Action<GameScene> done)
    {
		if (MainGUIFSM.HasInstance())
		{
			MainGUIFSM.Instance.Go(FSM, State);
		}

		if (done != null)
		{
			done(gameScene);
		}
		isLoading = false;
    }
}

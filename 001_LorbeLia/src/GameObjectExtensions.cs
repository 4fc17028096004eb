using UnityEngine;
using System;
using System.Collections.Generic;

public static class GameObjectExtensions
{
    /// <summary>
    /// finds gameobject in specific path.
    /// returns null if not found
    /// </summary>
    /// <param name="gameObject"></param> gameObject to fetch from
    /// <param name="path"></param> path to gameObject
    /// <returns></returns>
    public static GameObject FindGameObjectChild(this GameObject gameObject, string path)
    {

        // The first path segment always names the starting object itself, so FindChild skips it.
        // "Root/A/B" searched from gameObject looks for A and then B below it.
        var split = CollectionExtension.CreateList<string>(path.Split('/'));

        if (gameObject != null)
        {
            return FindChild(gameObject, split);
        }
        return null;
    }

    /// <summary>
    /// Walks split[1..] one level at a time and returns null as soon as a segment is not found. A
    /// one-segment path returns gameObject itself.
    /// </summary>
    private static GameObject FindChild(GameObject gameObject, List<string> split)
    {
        var child = gameObject.transform;
        for (int i = 1; i < split.Count; ++i)
        {
            child = child.FindChild(split[i]);
            if (child == null)
            {
                return null;
            }
        }

        return child.gameObject;
    }

    /// <summary>
    /// finds a gameObject with a specific path returns null if not found
    /// </summary>
    /// <param name="path"></param> path to gameObject
    /// <returns></returns>
    public static GameObject FindGameObject(string path)
    {
        // split[0] is looked up as a scene object by GameObject.Find. The remaining segments are
        // resolved below it.
        var split = CollectionExtension.CreateList<string>(path.Split('/'));

        var gameObject = GameObject.Find(split[0]);
        if (gameObject != null)
        {
            return FindChild(gameObject, split);
        }
        return null;
    }
}

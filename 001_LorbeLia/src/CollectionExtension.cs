using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Searches, counts and conversions over lists and arrays. The searches take the items in order
/// and return the type's default when nothing matches.
/// </summary>
public static class CollectionExtension
{
    public static T FindFirstOrDefault<T>(this IEnumerable<T> items, Predicate<T> match)
    {
        foreach (T item in items)
        {
            if (match(item))
            {
                return item;
            }
        }
        return default(T);
    }

    public static bool FindAny<T>(this IEnumerable<T> items, Predicate<T> match)
    {
        foreach (T item in items)
        {
            if (match(item))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True for an empty collection too.
    /// </summary>
    public static bool IsAll<T>(this IEnumerable<T> items, Predicate<T> match)
    {
        return !items.FindAny(item => !match(item));
    }

    public static int CountAll<T>(this IEnumerable<T> items, Predicate<T> match)
    {
        int count = 0;
        foreach (T item in items)
        {
            if (match(item))
            {
                count++;
            }
        }
        return count;
    }

    public static int ItemCount<T>(this IEnumerable<T> items)
    {
        return items.CountAll(item => true);
    }

    public static T FindFirst<T>(this IList<T> items)
    {
        return items.Count > 0 ? items[0] : default(T);
    }

    public static T FindLast<T>(this IList<T> items)
    {
        return items.Count > 0 ? items[items.Count - 1] : default(T);
    }

    public static List<T> CreateList<T>(this IEnumerable<T> items)
    {
        return new List<T>(items);
    }

    public static List<TResult> CreateList<T, TResult>(this IEnumerable<T> items, Func<T, TResult> create)
    {
        var result = new List<TResult>();
        foreach (T item in items)
        {
            result.Add(create(item));
        }
        return result;
    }

    public static List<T> CastAll<T>(this IEnumerable items)
    {
        var result = new List<T>();
        foreach (object item in items)
        {
            result.Add((T) item);
        }
        return result;
    }

    public static bool IsNullOrEmpty<T>(this ICollection<T> items)
    {
        return items == null || items.Count == 0;
    }

    /// <summary>
    /// Folds the items into a running maximum that starts at 0: max = compare(item, max).
    /// </summary>
    public static int FindMaxCount<T>(this IEnumerable<T> items, Func<T, int, int> compare)
    {
        int max = 0;
        foreach (T item in items)
        {
            max = compare(item, max);
        }
        return max;
    }

    public static float FindMax(List<float> values)
    {
        return System.Linq.Enumerable.Max(values);
    }

    /// <summary>
    /// A random item picked with the engine's seeded Random; an empty list gives the default.
    /// </summary>
    public static T Random<T>(this IList<T> items)
    {
        return items.Count > 0 ? items[UnityEngine.Random.Range(0, items.Count)] : default(T);
    }

    /// <summary>
    /// The first component of type T on the objects that matches.
    /// </summary>
    public static T FindComponent<T>(this IEnumerable<GameObject> objects, Predicate<T> match) where T : Component
    {
        foreach (GameObject go in objects)
        {
            T component = go.GetComponent<T>();
            if (component != null && match(component))
            {
                return component;
            }
        }
        return null;
    }
}

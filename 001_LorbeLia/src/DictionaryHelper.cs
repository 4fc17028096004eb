using System;
using System.Collections.Generic;

/// <summary>
/// Dictionary reads and writes that need no out parameter and no check for the key first.
/// </summary>
public static class DictionaryHelper
{
    /// <summary>
    /// The value stored under key, or the type's default (0 for counts) when there is none.
    /// </summary>
    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key)
    {
        return dictionary.TryGetValue(key, default(TValue));
    }

    public static TValue TryGetValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
    {
        TValue value;
        return dictionary.TryGetValue(key, out value) ? value : defaultValue;
    }

    public static void AddOrUpdate<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
    {
        dictionary[key] = value;
    }

    public static List<TValue> FindValues<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, Predicate<TValue> match)
    {
        var result = new List<TValue>();
        foreach (TValue value in dictionary.Values)
        {
            if (match(value))
            {
                result.Add(value);
            }
        }
        return result;
    }
}

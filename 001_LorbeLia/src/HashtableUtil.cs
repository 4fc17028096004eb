/*
 * Static helpers that read a typed value from a string-keyed object dictionary and return null,
 * false or 0 when the key is absent.
 */
using System.Collections.Generic;

public class HashtableUtil
{
    /// <summary>
    /// Private constructor, so the class is used only through its static methods.
    /// </summary>
    private HashtableUtil() {}

    public static string GetString(Dictionary<string, object> ht, string key)
    {
        object v;
        if (ht.TryGetValue(key, out v))
        {
            return v.ToString();
        }
        return null;
    }

    public static bool GetBool(Dictionary<string, object> ht, string key)
    {
        object v;
        if (ht.TryGetValue(key, out v))
        {
            return (bool) v;
        }
        return false;
    }

    public static int GetInt(Dictionary<string, object> ht, string key)
    {
        object v;
        if (ht.TryGetValue(key, out v))
        {
            // A boxed double is unboxed, then truncated toward zero: 2.9 gives 2 and -2.9 gives
            // -2; a value boxed as int throws InvalidCastException.
            return (int) (double) v;
        }
        return 0;
    }

    public static Dictionary<string, object> GetDict(Dictionary<string, object> ht, string key)
    {
        object v;
        if (ht.TryGetValue(key, out v))
        {
            // Returns null both when the key is missing and when the value is not a dictionary.
            return v as Dictionary<string, object>;
        }
        return null;
    }
}

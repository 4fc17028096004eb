/*
 * Serializable list of audio names grouped under one integer category. The names are exposed as
 * the live list or as an array built from it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

[Serializable]
public class AudioList
{
    [SerializeField]
    int category;

    public int Category { get { return category; } }

    [SerializeField]
    List<String> values = new List<string>();

    public List<String> Values { get { return values; } }

    public String[] ToArray()
    {
        return Values.ToArray();
    }

    /// <summary>
    /// Builds debug text that starts with the category, followed by one line per value, each
    /// prefixed by its index.
    /// </summary>
    override public string ToString()
    {
        var result = new StringBuilder("Category=" + Category);
        for (var i = 0; i < Values.Count; i++)
        {
            var e = Values[i];
            result.AppendLine(i + ": " + e);
        }
        return result.ToString();
    }

}

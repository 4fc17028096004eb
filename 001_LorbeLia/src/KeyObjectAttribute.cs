/*
 * A property attribute holding two member names, as Log does with Category's key and level.
 */
using UnityEngine;

public class KeyObjectAttribute : PropertyAttribute
{
    public KeyObjectAttribute(string key, string obj)
    {
        Key = key;
        Obj = obj;
    }

    public string Key { get; set; }

    public string Obj { get; set; }
}

/*
 * Holds one product identifier per store as serialized fields, so each can be edited in the
 * inspector. Reading Value returns only the google field, while setting it writes the same string
 * into all six fields.
 */
using System;
using UnityEngine;

/// <summary>
/// A convenient way to use platform specific product identifiers from inspector.
/// </summary>
[Serializable]
public class ProductId {
    [SerializeField]
    private string editor;
    [SerializeField]
    private string ios;
    [SerializeField]
    private string amazon;
    [SerializeField]
    private string google;
    [SerializeField]
    private string windowsStore;
    [SerializeField]
    private string windowsPhone;

    /// <summary>
    /// If only the ios field is set in the inspector, Value still returns the google field, which
    /// may then be empty.
    /// </summary>
    public string Value {
        get { return google; }
        set {
            editor = value;
            ios = value;
            amazon = value;
            google = value;
            windowsStore = value;
            windowsPhone = value;
        }
    }

    public override string ToString() {
        return "Editor: " + editor + "\r\n" +
               "IOS: " + ios + "\r\n" +
               "WP8: " + windowsPhone + "\r\n" +
               "Win8: " + windowsStore + "\r\n" +
               "Amazon: " + amazon + "\r\n" +
               "Google: " + google + "\r\n";
    }

    /// <summary>
    /// True when the google field is null or empty, whatever the other store fields hold.
    /// </summary>
    public bool IsNullOrEmpty {
        get { return string.IsNullOrEmpty(Value); }
    }
}

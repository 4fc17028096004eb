/*
 * Reads the device manufacturer and model once, when the service initializes, from static fields
 * of the Android Build class through the Java bridge.
 */
using UnityEngine;

public class AndroidModelInfo : ServiceSingleton<AndroidModelInfo>
{
    public string Manufacturer { get; private set; }
    public string Model { get; private set; }

    protected override void InitializeService()
    {
        Manufacturer = GetNativeObject<string>("android.os.Build", "MANUFACTURER");
        Model = GetNativeObject<string>("android.os.Build", "MODEL");
    }

    /// <summary>
    /// Creates an instance of the named Java class and returns one of its static fields as T.
    /// </summary>
    public T GetNativeObject<T>(string _AndroidClass, string _StringName)
    {
        AndroidJavaObject obj = new AndroidJavaObject(_AndroidClass);

        return obj.GetStatic<T>(_StringName);
    }
}

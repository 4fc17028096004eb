/*
 * Binds a UIToggle to a bool property of DebugSettings, chosen by name through reflection.
 * Initialize runs from Start, OnEnable and each click, so binding succeeds whenever DebugSettings
 * becomes available. On a click the toggle's current state is written into the property.
 */
using System.Reflection;
using UnityEngine;

public class DebugSettingToggle : MonoBehaviour
{
    public string SettingName;
    private PropertyInfo propertyInfo;

    [SerializeField]
    private UIToggle toggle;

    public void Start()
    {
        this.Initialize();
    }

    public void OnEnable()
    {
        this.Initialize();
    }

    public void OnDebugSettingClick()
    {
        // Re-runs Initialize in case the settings singleton did not exist when the object was
        // enabled.
        this.Initialize();
        if (this.toggle == null)
        {
            Log.ErrorNullRef("Debug", "toggle", this);
            return;
        }
        if (this.propertyInfo == null)
        {
            Log.ErrorNullRef("Debug", "propertyInfo", this);
            return;
        }
        bool isOn = this.toggle.value;
        this.propertyInfo.SetValue(Singleton<DebugSettings>.Instance, isOn, null);
    }

    /// <summary>
    /// Idempotent: once propertyInfo is cached it returns early, so the lookup and the initial copy
    /// into the toggle happen only once. The toggle falls back to the component on this GameObject
    /// when none is assigned.
    /// </summary>
    private void Initialize()
    {
        if (this.toggle == null)
        {
            this.toggle = this.GetComponent<UIToggle>();
        }
        if (this.toggle == null)
        {
            return;
        }
        if (!Singleton<DebugSettings>.HasInstance() || this.propertyInfo != null)
        {
            return;
        }
        System.Type typeFromHandle = typeof(DebugSettings);
        this.propertyInfo = typeFromHandle.GetProperty(this.SettingName);
        if (this.propertyInfo == null)
        {
            Log.Warn("Debug", ErrorCode.PropertyNotFound, "Property '" + this.SettingName + "' not found.", this.SettingName, this);
            return;
        }
        // The cast to bool throws if the named property is not a bool.
        this.toggle.value = (bool)this.propertyInfo.GetValue(Singleton<DebugSettings>.Instance, null);
    }
}

/*
 * Binds a UIToggle to a bool property of GameProgress, chosen by name through reflection. It
 * mirrors the debug-setting toggle but also wires the toggle's change event, so each change writes
 * the new state into GameProgress. Binding is retried from Start, OnEnable and each click until
 * GameProgress exists.
 */
using System.Reflection;
using UnityEngine;

public class GameProgressToggle : MonoBehaviour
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
        // Re-runs Initialize first, in case GameProgress was not ready earlier.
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
        this.propertyInfo.SetValue(Singleton<GameProgress>.Instance, isOn, null);
    }

    /// <summary>
    /// Returns early once propertyInfo is cached, so the lookup, the initial value copy and the
    /// handler registration each happen at most once.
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
        if (!Singleton<GameProgress>.HasInstance() || this.propertyInfo != null)
        {
            return;
        }
        System.Type typeFromHandle = typeof(GameProgress);
        this.propertyInfo = typeFromHandle.GetProperty(this.SettingName);
        if (this.propertyInfo == null)
        {
            Log.Warn("Debug", ErrorCode.PropertyNotFound, "Property '" + this.SettingName + "' not found.", this.SettingName, this);
            return;
        }
        // The property's current value is copied into the toggle before the change handler is
        // attached. The cast throws if the property is not a bool.
        this.toggle.value = (bool)this.propertyInfo.GetValue(Singleton<GameProgress>.Instance, null);
        // EventDelegate.Set replaces any delegates already on onChange with this handler.
        EventDelegate.Set(toggle.onChange, OnDebugSettingClick);
    }
}

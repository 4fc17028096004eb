/*
 * Binds a UIInput to a string property of DebugSettings, chosen by name through reflection. Start
 * looks up the property and shows its current value, and OnSubmit writes the submitted text back.
 */
using System.Reflection;
using UnityEngine;

public class DebugSettingString : MonoBehaviour
{
    public string SettingName;
    private PropertyInfo propertyInfo;

    public void OnSubmit()
    {
        Log.Info("Debug", "OnSubmit()");
        // Reads the text from whichever UIInput raised the submit event.
        SetPropertyValue(UIInput.current.value);
    }

    public void Start()
    {
        if (Singleton<DebugSettings>.HasInstance())
        {
            // The lookup uses the instance's runtime type. If DebugSettings has no instance yet,
            // propertyInfo stays null and later submits are ignored.
            propertyInfo = Singleton<DebugSettings>.Instance.GetType().GetProperty(SettingName);
            if (propertyInfo == null)
            {
                Log.Warn("Debug", ErrorCode.PropertyNotFound, "Property '" + SettingName + "' not found.", SettingName, this);
            }
            else
            {
                gameObject.GetComponent<UIInput>().value = GetPropertyValue();
            }
        }
    }

    private string GetPropertyValue()
    {
        if (propertyInfo != null)
        {
            // The 'as' cast yields null when the property's value is not a string.
            return propertyInfo.GetValue(Singleton<DebugSettings>.Instance, null) as string;
        }
        return null;
    }

    private void SetPropertyValue(string text)
    {
        if (propertyInfo != null)
        {
            propertyInfo.SetValue(Singleton<DebugSettings>.Instance, text, null);
        }
    }
}

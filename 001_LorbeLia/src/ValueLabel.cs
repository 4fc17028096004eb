/*
 * Shows a typed value in a UILabel through a format string and raises ValueChanged delegates when
 * the value actually changes. Setting Value compares it with IsEqual, stores it, rebuilds the
 * label text through FormatedValue and then fires the delegates. FormatedValue swaps in a
 * localized format when a localization key is set, formats the value, logs and blanks the text on
 * a format error, and blanks any result listed in illegalValues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ValueLabel<T> : MonoBehaviour
{
    [SerializeField]
    private UILabel label;

    [SerializeField]
    private string format;

    [SerializeField]
    private string localizationKey;

    [SerializeField]
    private T value;
	
	[SerializeField]
	private List<string> illegalValues;

	[SerializeField]
	private List<EventDelegate> valueChanged;
	
	// Properties
	public List<EventDelegate> ValueChanged
	{
		get
		{
			return valueChanged;
		}
	}
	
    public UILabel Label
    {
        get
        {
            return label;
        }
        set
        {
            label = value;
        }
    }

    public string Format
    {
        get
        {
            return format;
        }
        set
        {
            format = value;
        }
    }
	
	public List<string> IllegalValues
	{
		get
		{
			return illegalValues;
		}
		set
		{
			illegalValues = value;
		}
	}
	
	public string LocalizationKey
	{
		get
		{
			return localizationKey;
		}
		set
		{
			localizationKey = value;
		}
	}
	
	public Color Color
	{
		get
		{
			return label.color;
		}
		set
		{
			label.color = value;
		}
	}
	
    public T Value
    {
        get
        {
            return this.value;
        }
        set
        {
            // Assigning an equal value neither redraws the label nor fires ValueChanged.
            if (IsEqual(this.value, value))
            {
                return;
            }
			
            this.value = value;

            UpdateLayout();

			// Invoke event delegates
			EventDelegate.Execute(ValueChanged);
        }
    }

	/// <summary>
	/// Equals is called on the incoming value, with the stored value as the argument. Subclasses
	/// can override this to compare differently.
	/// </summary>
	protected virtual bool IsEqual(T thisValue, T thatValue)
	{
		return thatValue.Equals(thisValue);
	}
	
    /// <summary>
    /// After copying from an ObjectFormatLabel, Label and Format are set again from this object's
    /// own or a child's UILabel and "{0}". Only IllegalValues and the localization key keep the
    /// copied values.
    /// </summary>
    public virtual void Reset()
    {
		ObjectFormatLabel objectFormatLabel = GetComponent<ObjectFormatLabel>();
		if (objectFormatLabel != null)
		{
			Label = objectFormatLabel.Label;
			Format = objectFormatLabel.Format;
			IllegalValues = objectFormatLabel.IllegalValues;
			localizationKey = objectFormatLabel.localizationKey;
		}
		
        Label = GetComponent <UILabel> ();
		if(Label == null)
			Label = GetComponentInChildren<UILabel>();
        Format = "{0}";
    }

    public void UpdateLayout()
    {
        string formatedValue = FormatedValue;
        Label.text = formatedValue;
        Label.MarkAsChanged();
    }

	/// <summary>
	/// Rebuilds the text so a language change picks up the new localized format.
	/// </summary>
	public void OnLocalize()
	{
		UpdateLayout();
	}
	
    protected virtual string FormatedValue
    {
        get
        {
			// The localized string overwrites Format on every call, so a manually set Format is
			// lost whenever a localization key is present.
			if (string.IsNullOrEmpty(localizationKey) == false)
			{
				Format = LocalizationExt.Get(localizationKey);
			}
			
			string formatedValue = string.Empty;
            try
            {                
                formatedValue = CreateFormat();
            }
            catch (FormatException ex)
            {
                Log.Error(Log.Category.GUI, ErrorCode.FormatException, ex.Message + " (format: " + Format + " value: " + Value + ")", this);
            }

			// A result found in illegalValues is blanked. For example, with format "{0}" and "0"
			// listed, a value of 0 shows an empty label.
			if (illegalValues != null && illegalValues.Count > 0)
			{
				if (illegalValues.Contains(formatedValue))
				{
					formatedValue = string.Empty;
				}
			}

            return formatedValue;
        }
    }

    protected virtual string CreateFormat()
    {
        return string.Format(Format, Value);
    }
    
}

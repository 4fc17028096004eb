/*
 * Builds a settings-style panel by instantiating label, slider, toggle, popup and button prefabs
 * into a stretch grid and wiring each control's change or click event to a caller-supplied
 * callback. Each Add method creates one item through Grid, sets its starting value, registers the
 * callback and then gives it a localization key through UpdateLabeltext, which searches the
 * control, then its own "Description Label" child, then the same child under the control's parent.
 * The generic Singleton base lets each concrete panel type be its own singleton.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIComponentPanel<T> : Singleton<T> where T : class
{
    [SerializeField]
    private StretchGridLayout grid;

    [SerializeField]
    private GameObject sliderPrefab;

    [SerializeField]
    private GameObject togglePrefab;

    [SerializeField]
    private GameObject buttonPrefab;

    [SerializeField]
    private GameObject popupPrefab;

    [SerializeField]
    private GameObject labelPrefab;

    public StretchGridLayout Grid
    {
        get
        {
            return grid;
        }
        set
        {
            grid = value;
        }
    }

    public GameObject SliderPrefab
    {
        get
        {
            return sliderPrefab;
        }
        set
        {
            sliderPrefab = value;
        }
    }

    public GameObject TogglePrefab
    {
        get
        {
            return togglePrefab;
        }
        set
        {
            togglePrefab = value;
        }
    }

    public GameObject ButtonPrefab
    {
        get
        {
            return buttonPrefab;
        }
        set
        {
            buttonPrefab = value;
        }
    }

    public GameObject PopupPrefab
    {
        get
        {
            return popupPrefab;
        }
        set
        {
            popupPrefab = value;
        }
    }

    public GameObject LabelPrefab
    {
        get
        {
            return labelPrefab;
        }
        set
        {
            labelPrefab = value;
        }
    }

    /// <summary>
    /// The localization key goes to the first UILocalize found in the new item, while the raw
    /// description text is written directly to the UILabel on its direct child named "Label".
    /// </summary>
    public void AddLabel(string labelKey, string description)
    {
        var gameObject = Grid.CreateItem(LabelPrefab);
        var uiLocalize = gameObject.GetComponentInChildren<UILocalize>();
        uiLocalize.key = labelKey;

        var label = gameObject.transform.FindChild("Label").GetComponent<UILabel>();
        label.text = description;
    }

    public void AddSlider(string labelKey, EventDelegate.Callback callback, float defaultValue = 0)
    {
        // Only the toggle and popup variants check the created component for null before using it.
        UISlider slider = Grid.CreateItem<UISlider>(SliderPrefab);
        slider.value = defaultValue;
        // The callback is added after the starting value is set.
        EventDelegate.Add(slider.onChange, callback);

        UpdateLabeltext(slider, labelKey);
    }

    public void AddToggle(string labelKey, EventDelegate.Callback callback, bool isToggled = false)
    {
        UIToggle toggle = Grid.CreateItem<UIToggle>(TogglePrefab);
        if (toggle != null)
        {
            toggle.value = isToggled;
            EventDelegate.Add(toggle.onChange, callback);

            UpdateLabeltext(toggle, labelKey);
        }
        else
        {
            Log.WarnNullRef(Log.Category.GUI, "Could not find UIToggle on " + TogglePrefab, TogglePrefab);
        }
    }

    /// <summary>
    /// The items list is assigned as given, and the selected value is set after the items so the
    /// popup starts on itemSelected.
    /// </summary>
    public void AddPopup(string labelKey, List<string> items, EventDelegate.Callback callback, string itemSelected)
    {
        UIPopupList popup = Grid.CreateItem<UIPopupList>(PopupPrefab);
        if (popup != null)
        {
            popup.items = items;
            popup.value = itemSelected;
            EventDelegate.Add(popup.onChange, callback);

            UpdateLabeltext(popup, labelKey);
        }
        else
        {
            Log.WarnNullRef(Log.Category.GUI, "Could not find UIPopupList on " + PopupPrefab, PopupPrefab);
        }
    }

    /// <summary>
    /// A button carries two keys: labelKey localizes its description label through UpdateLabeltext,
    /// and buttonLabel localizes the text at "Background/Label" inside the button itself.
    /// </summary>
    public void AddButton(string labelKey, string buttonLabel, EventDelegate.Callback callback, bool isEnabled = true)
    {
        UIButton button = Grid.CreateItem<UIButton>(ButtonPrefab);
        button.isEnabled = isEnabled;
        EventDelegate.Add(button.onClick, callback);

        UpdateLabeltext(button, labelKey);

        var buttonLocalize = button.transform.FindChild("Background/Label").GetComponent<UILocalize>();
        buttonLocalize.key = buttonLabel;
    }

    /// <summary>
    /// The lookup order is a UILocalize on the control itself, then "Description Label" under the
    /// control, then "Description Label" under the control's parent, so the description can sit
    /// beside the control rather than inside it. If none is found, an error is logged and the key
    /// is dropped.
    /// </summary>
    private void UpdateLabeltext(Component component, string labelKey)
    {
        UILocalize localize = component.GetComponent<UILocalize>();
        if (localize == null)
        {
            Transform t = component.transform;
            localize = FindComponentLabel(t);

            if (localize == null)
            {
                t = t.parent;
                localize = FindComponentLabel(t);
            }
        }

        if (localize != null)
        {
            localize.key = labelKey;
        }
        else
		{
			Debug.LogError ("component without label", component);
        }
    }

    /// <summary>
    /// Returns null for a null transform or when there is no direct child named "Description
    /// Label", so the caller can fall back to the next place to search.
    /// </summary>
    private static UILocalize FindComponentLabel(Transform componentTransform)
    {
        UILocalize localize = null;
        if (componentTransform != null)
        {
            Transform descriptionTransform = componentTransform.FindChild("Description Label");
            if (descriptionTransform != null)
            {
                localize = descriptionTransform.GetComponent<UILocalize>();
            }
        }

        return localize;
    }
}

/*
 * Adds slider, toggle, popup and button controls to a StretchGridLayout from assignable prefabs.
 * Each control's NGUI event is wired to the caller's callback, and a localization key serves as
 * its label. Each Add method has the grid create an item from the matching prefab, sets the
 * initial value, registers the callback and then resolves the label through UpdateLabeltext. The
 * grid and the prefabs must be assigned before any Add call.
 */
using System.Collections.Generic;
using UnityEngine;

public class GUIComponentPanel : MonoBehaviour
{
    [SerializeField] private StretchGridLayout grid;
    [SerializeField] private GameObject sliderPrefab;
    [SerializeField] private GameObject togglePrefab;
    [SerializeField] private GameObject buttonPrefab;
    [SerializeField] private GameObject popupPrefab;

    public StretchGridLayout Grid
    {
        set { grid = value; }
        get { return grid; }
    }

    public GameObject SliderPrefab
    {
        set { sliderPrefab = value; }
        get { return sliderPrefab; }
    }

    public GameObject TogglePrefab
    {
        set { togglePrefab = value; }
        get { return togglePrefab; }
    }

    public GameObject ButtonPrefab
    {
        set { buttonPrefab = value; }
        get { return buttonPrefab; }
    }

    public GameObject PopupPrefab
    {
        get { return popupPrefab; }
        set { popupPrefab = value; }
    }

    public void AddSlider(string label, EventDelegate.Callback callback, float defaultValue = 0)
    {
        UISlider slider = Grid.CreateItem<UISlider>(sliderPrefab);
        // The value is set before the callback is added, so a change notification raised by the
        // initial value does not reach the callback. Toggle and popup use the same order.
        slider.value = defaultValue;
        EventDelegate.Add(slider.onChange, callback);
        UpdateLabeltext(slider, label);
    }

    public void AddToggle(string label, EventDelegate.Callback callback, bool isToggled = false)
    {
        UIToggle toggle = Grid.CreateItem<UIToggle>(TogglePrefab);
        toggle.value = isToggled;
        EventDelegate.Add(toggle.onChange, callback);
        UpdateLabeltext(toggle, label);
    }

    public void AddPopup(string label, List<string> items, EventDelegate.Callback callback, string itemSelected)
    {
        UIPopupList popup = Grid.CreateItem<UIPopupList>(PopupPrefab);
        popup.items = items;
        popup.value = itemSelected;
        EventDelegate.Add(popup.onChange, callback);
        UpdateLabeltext(popup, label);
    }

    public void AddButton(string label, string buttonLabel, EventDelegate.Callback callback)
    {
        UIButton button = Grid.CreateItem<UIButton>(ButtonPrefab);
        EventDelegate.Add(button.onClick, callback);
        UpdateLabeltext(button, label);

        // A button carries two keys. The label goes to its description label and buttonLabel goes
        // to the text at Background/Label. If that child is missing, GetComponent is called on
        // null and throws.
        button.transform.FindChild("Background/Label").GetComponent<UILocalize>().key = buttonLabel;
    }

    /// <summary>
    /// Searches three places in order: a UILocalize on the control itself, then a child named
    /// "Description Label" under the control, then the same child under the control's parent. The
    /// first one found gets the key. If none is found, an error is logged with the control as
    /// context.
    /// </summary>
    private void UpdateLabeltext(Component component, string label)
    {
        UILocalize componentLabel = component.GetComponent<UILocalize>();

        if (componentLabel == null)
        {
            Transform componentTransform = component.transform;
            componentLabel = FindComponentLabel(componentTransform);
            if (componentLabel == null)
            {
                componentTransform = componentTransform.parent;
                componentLabel = FindComponentLabel(componentTransform);
            }
        }

        if (componentLabel != null)
        {
            componentLabel.key = label;
        }
        else
        {
            Debug.LogError("component without label", component);
        }

    }

    /// <summary>
    /// Returns null for a null transform, or when the named child or its UILocalize is absent, so
    /// the caller can fall through to the next place.
    /// </summary>
    private static UILocalize FindComponentLabel(Transform componentTransform)
    {
        UILocalize componentLabel = null;

        if (componentTransform != null)
        {
            Transform transform = componentTransform.FindChild("Description Label");
            if (transform != null)
            {
                componentLabel = transform.GetComponent<UILocalize>();
            }
        }

        return componentLabel;
    }
}

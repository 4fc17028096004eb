/*
 * Serializable popup settings: string keys for the title, description, ok button and cancel
 * button, plus a flag for whether the popup takes text input. Each field has a matching get/set
 * property.
 */
using System;
using UnityEngine;

[Serializable]
public class PopupDescriptor
{
  [SerializeField]
  private string titleKey;

  [SerializeField]
  private string descriptionKey;

  [SerializeField]
  private string okButtonKey;

  [SerializeField]
  private string cancelButtonKey;

  /// <summary>
  /// The serialized fields are set in the inspector, and the properties allow the same values to be
  /// changed at runtime.
  /// </summary>
  [SerializeField]
  private bool isInput;


  public bool IsInput
  {
    get
    {
      return isInput;
    }

    set
    {
      isInput = value;
    }
  }


  public string TitleKey
  {
    get
    {
      return titleKey;
    }

    set
    {
      titleKey = value;
    }
  }

  public string DescriptionKey
  {
    get
    {
      return descriptionKey;
    }

    set
    {
      descriptionKey = value;
    }
  }

  public string OkButtonKey
  {
    get
    {
      return okButtonKey;
    }

    set
    {
      okButtonKey = value;
    }
  }

  public string CancelButtonKey
  {
    get
    {
      return cancelButtonKey;
    }

    set
    {
      cancelButtonKey = value;
    }
  }
}

// Stand-in for the UI library: sets the text of its label from Localization by key when enabled or re-localized.
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	protected virtual void OnEnable()
	{
		OnLocalize();
	}

	protected virtual void OnLocalize()
	{
		var label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}

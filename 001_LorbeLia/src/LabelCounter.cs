using UnityEngine;

/// <summary>
/// Counts the number on its label up or down to TargetValue over a short time instead of jumping
/// there, as gold and score do.
/// </summary>
public class LabelCounter : MonoBehaviour
{
	[SerializeField]
	private IntLabel label;

	[SerializeField]
	private float duration = 0.5f;

	private int startValue;
	private int targetValue;
	private float elapsed;

	public int TargetValue
	{
		get { return targetValue; }
		set
		{
			// A new target counts on from the number shown now.
			startValue = Label.Value;
			targetValue = value;
			elapsed = 0f;
		}
	}

	private IntLabel Label
	{
		get
		{
			if (label == null)
			{
				label = GetComponent<IntLabel>();
			}

			return label;
		}
	}

	/// <summary>
	/// Shows the value at once and stops any counting.
	/// </summary>
	public void JumpToValue(int value)
	{
		startValue = targetValue = value;
		Label.Value = value;
	}

	public void SetActive(bool active)
	{
		NGUITools.SetActive(gameObject, active);
	}

	public void Update()
	{
		if (Label.Value == targetValue)
		{
			return;
		}

		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		Label.Value = Mathf.RoundToInt(Mathf.Lerp(startValue, targetValue, t));
	}
}

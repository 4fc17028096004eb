using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Base of the shop offer popups: opens with the offer and its remaining time, and closes back to
/// the map.
/// </summary>
public abstract class ShopOfferPanel<T> : Singleton<T> where T : class
{
	[SerializeField] private DialogPanel dialogPanel;
	[SerializeField] private FSMStateName offState;
	[SerializeField] private FSMStateName mapState;

	public virtual IEnumerator Start()
	{
		yield break;
	}

	protected abstract void UpdateLayout(ShopOfferDesc desc, TimeSpan timeRemaining);

	public void UpdateLayout(ShopOfferDesc desc)
	{
		UpdateLayout(desc, desc.TimeRemaining);
	}

	public void Open(Vector3 position, ShopOfferDesc desc)
	{
		UpdateLayout(desc);
		dialogPanel.Open(position, TurnOff);
	}

	public void Close()
	{
		dialogPanel.Close(TurnOff);
	}

	private void TurnOff()
	{
		// The map state is entered before the off state.
		mapState.Go();
		offState.Go();
	}
}

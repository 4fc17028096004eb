using UnityEngine;

/// <summary>
/// What the player drags onto the grid: a troll or spell card, or a troll's special ability. A
/// dragged troll card shows the troll's model under the finger; its idle animation time is handed
/// to the troll placed from it, so the animation does not jump.
/// </summary>
public class Drag : Singleton<Drag>
{
	private GameObject preview;

	public AbilityDesc DraggedAbilityDesc { get; private set; }

	public float TrollIdleTime
	{
		get
		{
			// A negative time leaves the placed troll's animation where it is.
			PausableAnimation animation = preview != null ? preview.GetComponentInChildren<PausableAnimation>() : null;
			if (animation == null)
			{
				return -1f;
			}
			return animation.FindAction(animation.Idle).State.normalizedTime;
		}
	}

	public void DragCard(CardDesc cardDesc)
	{
		StopDrag();
		DraggedAbilityDesc = cardDesc.Spell;
		if (cardDesc.Troll != null)
		{
			preview = AssetHelper.InstantiateUnscripted(cardDesc.Troll, Facing.Right, Singleton<Layout>.Instance.MouseToWorld(), null);
		}
	}

	public void DragSpecialAbility(Ability ability)
	{
		StopDrag();
		DraggedAbilityDesc = ability != null ? ability.Desc : null;
	}

	public void StopDrag()
	{
		DraggedAbilityDesc = null;
		PoolService.Destroy(preview);
		preview = null;
	}

	public void Update()
	{
		if (preview != null)
		{
			preview.transform.SetXY(Singleton<Layout>.Instance.MouseToWorld());
		}
	}
}

/// <summary>
/// The level screen's elements that a tutorial can hide, show or highlight.
/// </summary>
public enum GUIElementId
{
	StarLabel,
	ProgressBar,
	TrollCardSlot0,
	TrollCardSlot1,
	TrollCardSlot2,
	TrollCardSlot3,
	TrollCardSlot4,
	TrollCardSlot5,
	TrollCardSlot6,
	TrollCardSlot7,
	SpellCardSlot0,
	SpellCardSlot1,
	SpellCardSlot2,
	HordePower,
	SellButton
}

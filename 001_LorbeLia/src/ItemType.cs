/// <summary>
/// What a shop item sells.
/// </summary>
public enum ItemType
{
	Package,
	Spell,
	Gold,
	Troll,
	Upgrade,
	Gate,
	Ads,
	Facebook
}

/// <summary>
/// The area a card's preview says it affects; no card sets one yet.
/// </summary>
public enum TargetArea
{
}

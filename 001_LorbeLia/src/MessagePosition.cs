/// <summary>
/// Where the message panel shows a message.
/// </summary>
public enum MessagePosition
{
	Bottom
}

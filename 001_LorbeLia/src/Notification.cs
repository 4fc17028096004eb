/// <summary>
/// Holds one pending notification: its flags, an optional social name, a gold amount, and a closed
/// flag that only ever turns true.
/// </summary>
public class Notification
{
	public NotificationFlag Flags;

	public string FacebookName;

	public int GoldReward { get; set; }

	public bool Closed { get; private set; }

	public override string ToString()
	{
		return "{Type=" + Flags + "}";
	}

	public void Close()
	{
		Closed = true;
	}

	public bool IsFlag(NotificationFlag flag)
	{
		return (Flags & flag) == flag;
	}

	/// <summary>
	/// None matches every notification. For example, Flags A checked against A|B passes here but
	/// fails IsFlag.
	/// </summary>
	public bool IsAnyFlag(NotificationFlag flag)
	{
		return ((Flags & flag) != 0) || flag == NotificationFlag.None;
	}
}

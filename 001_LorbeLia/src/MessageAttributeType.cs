/// <summary>
/// Kind of message a MessageAttribute shows in the inspector; no field names one yet.
/// </summary>
public enum MessageAttributeType
{
}

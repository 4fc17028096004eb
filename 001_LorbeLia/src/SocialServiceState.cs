/// <summary>
/// Connection state of a social network service.
/// </summary>
public enum SocialServiceState
{
	NotConnected,
	Connecting,
	Connected,
	ConnectionFailed
}

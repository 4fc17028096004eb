/// <summary>
/// The store platform whose ad configuration is asked from the server.
/// </summary>
public enum AdPlatform
{
    GooglePlay
}

/// <summary>
/// A service that ServiceSelector lists by name and whose start it holds until it is marked ready.
/// </summary>
public interface IService
{
    bool IsReady { get; set; }

    string name { get; }
}

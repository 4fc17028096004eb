/*
 * Initializes Unity crash reporting with the configured app id and the client version when a
 * ClientVersion instance exists. The player id is passed only when a version is known and the user
 * service has a current user.
 */
using UnityEngine;
using UnityEngine.CrashLog;

public class UnityCrashService : Singleton<UnityCrashService>
{
    [SerializeField]
    private string unityAppId = "YOUR_UNITY_APP_ID";

    protected override void Initialize()
    {
        var version = Singleton<ClientVersion>.HasInstance()
            ? Singleton<ClientVersion>.Instance.Current
            : null;
        var userId = (!string.IsNullOrEmpty(version) && 
            Singleton<UserService>.HasInstance() && 
            Singleton<UserService>.Instance.Me != null)
            ? Singleton<UserService>.Instance.Me.PlayerId
            : null;
        CrashReporting.Init(unityAppId, version, userId);
    }
}

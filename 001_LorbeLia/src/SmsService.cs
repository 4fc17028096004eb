
/// <summary>
/// Wraps the EtceteraAndroid SMS composer: it checks availability, builds a localized default body
/// with a share link inserted, and logs an analytics event before showing the composer.
/// </summary>
public class SmsService : Singleton<SmsService> {
    public bool IsAvailable {
        get {
            return EtceteraAndroid.isSMSComposerAvailable();
        }
    }

    public static string DefaultSmsBodyLoc {
        get {
            return "Social.SMSMessage".Get().Replace("[#iTunesLink]", FacebookService.GetTrollsUrl(LinkSource.SmsInvite));
        }
    }

    public void ShowComposer(string body) {
        Analytics.LogEvent("ComposeSMS");
        EtceteraAndroid.showSMSComposer(body);
    }
}

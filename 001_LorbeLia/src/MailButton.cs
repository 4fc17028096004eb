using UnityEngine;


/// <summary>
/// Launches the device mail client with a predefined title and text. Can be used to let the user send feedback via email.
/// </summary>
public class MailButton : MonoBehaviour
{

    void OnClick()
    {
        // Title and body come already localized from the mail service.
        var title = MailService.DefaultMailTitleLoc;
        var body = MailService.DefaultMailBodyLoc;
        Singleton<MailService>.Instance.ShowComposer(title, body);
    }
}

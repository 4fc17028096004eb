/*
 * Handles the answer to the friend-invite dialog. It closes the dialog's screen, then tells
 * GetSocialService, if there is an instance, one of three things: the invite failed, it was
 * cancelled, or it was sent, in which case the request id and the list of ids from the answer go
 * with it.
 */
using System.Collections.Generic;
using Facebook;

namespace LorbeLia
{
    /// <summary>
    /// The answer to the invite dialog, handed on to GetSocialService, which waits for it.
    /// </summary>
    public partial class OfficialFacebook
    {
        /// <summary>
        /// Target of the JSON parse of result.Text; only a non-empty request marks a sent invite.
        /// </summary>
        private class AppRequestResponse
        {
            public string request;
            public List<string> to;
        }

        private void OnAppRequestInviteComplete(FBResult result)
        {
            // The screen is switched off before the result is checked, so it also closes on
            // failure and cancel.
            Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Off");
            GetSocialService getSocial = Singleton<GetSocialService>.Instance;

            // A null result and a non-empty error text both count as failure.
            if (result == null || !string.IsNullOrEmpty(result.Error))
            {
                Log.Warn("Facebook", "App request invite failed: " + (result != null ? result.Error : "result=null"));
                if (getSocial != null) getSocial.ReportInviteFriendsFailure();
                return;
            }

            // A dialog closed without sending answers without a request id.
            AppRequestResponse response = RestTools.JsonToObject<AppRequestResponse>(result.Text);
            if (response == null || string.IsNullOrEmpty(response.request))
            {
                if (getSocial != null) getSocial.ReportInviteFriendsCancel();
                return;
            }

            Analytics.LogEvent("FacebookInviteSent");
            // A missing to list is passed on as an empty list, so the success report never gets
            // null.
            if (getSocial != null) getSocial.ReportInviteFriendsSuccess(response.request, response.to ?? new List<string>());
        }
    }
}

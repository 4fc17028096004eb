/*
 * Connects the game to Facebook through the official SDK and forwards session and login outcomes
 * to the FacebookService singleton. Initialize must run first; if the SDK already reports a login
 * when it finishes, the session opens at once. Login and dialogs set the OfficialFacebookFSM state
 * on MainGUIFSM to the action's state, and set it back to Off when a result arrives or the dialog
 * type is unknown.
 */
using System;
using System.Collections.Generic;
using Facebook;
using Newtonsoft.Json;
using UnityEngine;

using Random = System.Random;

namespace LorbeLia
{
    public partial class OfficialFacebook : IFacebook
    {
        public OfficialFacebook()
        {
        }

#region Properties

        public bool UseOfficialPlugin { get { return true; } }

        public bool IsConnected { get { return FB.IsLoggedIn; } }

        public bool CanInviteFriends { get { return true; } }

        public bool IsAvailable { get { return true; } }

#endregion

        public void Initialize()
        {
            FB.Init(OnInitComplete, OnHideUnity);
        }

        void OnHideUnity(bool isUnityShown)
        {
        }

        /// <summary>
        /// Called by the SDK once initialization ends; an existing login opens the session with no
        /// follow-up action.
        /// </summary>
        void OnInitComplete()
        {
            if (IsConnected)
            {
                OnSessionOpened(null);
            }
        }

        /// <summary>
        /// Logs the FacebookConnected analytics event before handing off, so sessions opened both
        /// at init and after login are counted.
        /// </summary>
        public void OnSessionOpened(Action connectAction)
        {
            Analytics.LogEvent("FacebookConnected");
            Singleton<FacebookService>.Instance.OnSessionOpened(connectAction);
        }

        public void ReauthorizeWithPublishPermissions(string[] strings)
        {
            Log.Error("Facebook", ErrorCode.API_NotYetImplemented_GeneralResolution, "Not supported on this platform");
        }

        public void Login(Action onConnect = null, Action onConnectFailed = null)
        {
            Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Login");
            // An empty scope string is passed, and the lambda carries both caller actions through
            // to OnLoginComplete.
            FB.Login(string.Empty, result => OnLoginComplete(result, onConnect, onConnectFailed));
        }

        private void OnLoginComplete(FBResult result, Action onConnect = null, Action onConnectFailed = null)
        {
            // A null result resets the state machine and goes to the failure path with empty
            // error text.
            if (result == null)
            {
                Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Off");
                Singleton<FacebookService>.Instance.OnLoginFailed(string.Empty, onConnectFailed);
                return;
            }

            // A null deserialized object is caught by the success check below.
            FacebookLoginResponse loginResponse = JsonConvert.DeserializeObject<FacebookLoginResponse>(result.Text);

            // Reset before branching so both success and failure leave the state machine at Off.
            Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Off");

            // Success needs all four: no error text, a parsed reply, is_logged_in true and a
            // non-empty token. For example, a reply with is_logged_in true but an empty
            // access_token fails, and result.Error is passed on unchanged.
            if (string.IsNullOrEmpty(result.Error) && 
                loginResponse != null &&
                loginResponse.is_logged_in &&
                !string.IsNullOrEmpty(loginResponse.access_token))
            {
                OnSessionOpened(onConnect);
            }
            else
            {
                Singleton<FacebookService>.Instance.OnLoginFailed(result.Error, onConnectFailed);
            }
        }

        public void Logout()
        {
            FB.Logout();
        }

        public void ShowDialog(string dialogType, Dictionary<string, object> options)
        {
            // The state machine takes the dialog type as its state first; each branch below either
            // hands a callback to the SDK or returns the state to Off itself.
            Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", dialogType);

            string paramString = string.Empty;
            foreach (KeyValuePair<string, object> param in options)
            {
                paramString += param.Key + "=" + param.Value + ", ";
            }

			if(dialogType == "apprequests")
			{
                String title = LocalizationExt.Get("Social.FacebookMessageTitle");
                String[] to = null;
                // Limits the picker to friends not yet using the app.
                List<object> filter = new List<object>() { "app_non_users" };
                String[] exclude_ids = null;
                int? max_recipients = null;
                // Invite data from FacebookService is serialized and Base64-encoded so it can
                // travel as the request's string data.
                String data = Protobufs.ToBase64String(FacebookService.CreateAppRequestInviteData());
                String action_title = LocalizationExt.Get("Invite friends");

                FB.AppRequest(title, to, filter, exclude_ids, max_recipients, data, action_title, 
                    OnAppRequestInviteComplete);
			}
            else if (dialogType == "share_open_graph") 
			{
                string message = "TEST MESSAGE";
                FacebookDelegate callback = OnAppRequestShareComplete;
                FB.AppRequest(message, null, null, null, null, String.Empty, String.Empty, callback);
			}
			else
            {
                Log.Error("Facebook", ErrorCode.API_InvalidAPIType_None, "Unknown dialog type: " + dialogType);
                Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Off");
			}
        }

        /// <summary>
        /// Logs the error and text, or that the result was null, then returns the state machine to
        /// Off.
        /// </summary>
        private void OnAppRequestShareComplete(FBResult result)
        {
            Log.Info("Facebook", "App request share complete: " + ((result != null) ?
                "error=" + result.Error + " text=" + result.Text : "result=null"));
            Singleton<MainGUIFSM>.Instance.Go("OfficialFacebookFSM", "Off");
        }

        /// <summary>
        /// Reports every permission as granted without consulting the SDK.
        /// </summary>
        public bool PermissionContains(string sessionPermission)
        {
            return true;
        }
    }
}

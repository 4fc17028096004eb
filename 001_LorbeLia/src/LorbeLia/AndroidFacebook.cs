/*
 * Implements IFacebook on Android through the Prime31 Facebook plugin. Initialize must run before
 * a login result arrives so that the session-opened and login-failed events reach this object.
 * Login stores the caller's callbacks, and whichever event arrives hands its callback to
 * FacebookService and clears both. ShowDialog turns option values into strings and replaces one
 * dialog type with a fixed share dialog.
 */
using System;
using System.Collections.Generic;
using Prime31;


namespace LorbeLia
{
    public class AndroidFacebook : IFacebook
    {
        public bool IsConnected
        {
            get { return FacebookAndroid.isSessionValid(); }
        }

        public bool CanInviteFriends
        {
            get { return true; }
        }

        public bool UseOfficialPlugin
        {
            get { return false; }
        }

        /// <summary>
        /// Pending callbacks from the latest Login. A second Login before a result replaces the
        /// first pair.
        /// </summary>
        private System.Action connectAction;
        private System.Action connectFailAction;

        public void Initialize()
        {
            FacebookAndroid.init(true);

            // Removing each handler before adding it keeps repeated Initialize calls from
            // subscribing twice, which would forward each event twice.
            FacebookManager.sessionOpenedEvent -= OnSessionOpened;
            FacebookManager.sessionOpenedEvent += OnSessionOpened;

            FacebookManager.loginFailedEvent -= OnLoginFailed;
            FacebookManager.loginFailedEvent += OnLoginFailed;
        }

        public void Login(System.Action onConnect = null, System.Action onConnectFailed = null)
        {
            connectAction = onConnect;
            connectFailAction = onConnectFailed;
           
            FacebookAndroid.login();
        }

        public void Logout()
        {
            FacebookAndroid.logout();
        }

        public void OnSessionOpened()
        {
            // Clearing after forwarding means each Login's callbacks are passed on at most once,
            // even if another event fires later.
            Singleton<FacebookService>.Instance.OnSessionOpened(this.connectAction);
            connectAction = null;
            connectFailAction = null;

        }

        void OnLoginFailed(Prime31.P31Error error)
        {
            Singleton<FacebookService>.Instance.OnLoginFailed(error, this.connectFailAction);
            connectAction = null;
            connectFailAction = null;
        }

        public void ShowDialog(string dialogType, Dictionary<string, object> options)
        {
            // Each value becomes its ToString() text, so a null value throws here.
            Dictionary<string, string> convertedOptions = new Dictionary<string, string>();
            foreach( var pair in options )
            {
                convertedOptions.Add(pair.Key, pair.Value.ToString());
            }

            // For "share_open_graph" the caller's options are ignored, and a fixed link, name,
            // picture and caption are sent through "stream.publish".
            if (dialogType == "share_open_graph")
            {
                var shareParams = new Dictionary<string, string>
	                {
	                    { "link", "http://www.studio.example" },
	                    { "name", "Trolls vs Vikings" },
	                    { "picture", "http://studio.example/wordpress/wp-content/uploads/2014/02/Banner_Trolls_800x475_English.jpg" },
	                    { "caption", "Tired of living under the Viking conspiracy? You have come to the right place to open your eyes to the truth about the wondrous world of trolls and the pesky Viking invaders!" }
	                };

                FacebookAndroid.showDialog("stream.publish", shareParams);
            }

            else
            {
                FacebookAndroid.showDialog(dialogType, convertedOptions);
            }
        }

        public bool PermissionContains(string sessionPermission)
        {
            return FacebookAndroid.getSessionPermissions().Contains(sessionPermission);
        }

        public void ReauthorizeWithPublishPermissions(string[] permissions)
        {
            // Requests the publish permissions with Friends as the default audience.
            FacebookAndroid.reauthorizeWithPublishPermissions(permissions, FacebookSessionDefaultAudience.Friends);

        }

    }
}

/*
 * Holds the Facebook login reply, which JsonConvert fills by field name.
 */
using UnityEngine;

class FacebookLoginResponse
{
    /// <summary>
    /// Stays false when the reply omits this key, so the login counts as failed.
    /// </summary>
    public bool is_logged_in = false;
    public string user_id;
    public string access_token;
    public string access_token_expires_at;

    public override string ToString()
    {
        return "FacebookPostResponse { is_logged_in=" + is_logged_in + 
            ", user_id=" + user_id + 
            ", access_token=" + access_token +
            ", access_token_expires_at=" + access_token_expires_at + "}";
    }
}

/*
 * Row widget that shows one User in the debug user list. UpdateLayout stores the user, which
 * DebugUserList later compares by reference to find this row, and fills the name, the last
 * single-player stage name, and the id and picture for each linked account.
 */
using UnityEngine;

public class DebugUser : MonoBehaviour
{
    /// <summary>
    /// Set by UpdateLayout. DebugUserList compares it by reference to locate the row for an updated
    /// user.
    /// </summary>
    public User User { get; set; }

    [SerializeField]
    private UILabel nameLabel = null;

    [SerializeField]
    private UITexture picture = null;

    [SerializeField]
    private UILabel level = null;

    [SerializeField]
    private UILabel facebookId;

    [SerializeField]
    private UITexture facebookPicture;

    [SerializeField]
    private UILabel gcId;

    [SerializeField]
    private UITexture gcPicture;

    [SerializeField]
    private UILabel twitterId;

    [SerializeField]
    private UITexture twitterPicture;

    [SerializeField]
    private UILabel googleId;

    [SerializeField]
    private UITexture googlePicture;

    [SerializeField]
    private UILabel amazonId;

    [SerializeField]
    private UITexture amazonPicture;

    [SerializeField]
    private UILabel megaId;

    [SerializeField]
    private UITexture megaPicture;

    [SerializeField]
    private UILabel windowsId;

    [SerializeField]
    private UITexture windowsPicture;

    public void UpdateLayout(User user)
    {
        User = user;
        nameLabel.text = user.NameLoc;

        // Without a MegaUser the level label shows "NA".
        if(user.MegaUser != null)
        {
            level.text = user.MegaUser.LastSinglePlayerStageName;
        }
        else
        {
            level.text = "NA";
        }

        facebookId.text = user.FacebookId;
        UpdatePicture(facebookPicture, user.FacebookPicture);

        gcId.text = user.GameCenterId;
        UpdatePicture(gcPicture, user.GameCenterPicture);

        twitterId.text = user.TwitterId;
        UpdatePicture(twitterPicture, user.TwitterPicture);

        windowsId.text = user.WindowsId;
        UpdatePicture(windowsPicture, user.WindowsPicture);

        amazonId.text = user.AmazonId;
        UpdatePicture(amazonPicture, user.AmazonPicture);

        googleId.text = user.GoogleId;
        UpdatePicture(googlePicture, user.GooglePicture);

        // This row shows PlayerId, and the main picture widget shows the user's Picture.
        megaId.text = user.PlayerId;
        UpdatePicture(picture, user.Picture);
    }

    /// <summary>
    /// A null texture leaves the widget's current texture as it is, so a row being reused can keep
    /// an earlier user's picture. When the widget has no material, one is created from its shader
    /// before the texture is assigned.
    /// </summary>
    private void UpdatePicture(UITexture picture, Texture2D mainTexture)
    {
        if(mainTexture != null)
        {
            if(picture.material == null)
            {
                picture.material = new Material(picture.shader);
            }
            
            picture.mainTexture = mainTexture;
        }
    }
}

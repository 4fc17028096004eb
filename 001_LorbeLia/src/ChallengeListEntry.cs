/*
 * One row in a list of multiplayer challenges. Assigning Challenge redraws the description, age
 * and opponent picture. Accept and refuse clicks disable both buttons and then pass the challenge,
 * or its id, to MultiplayerService.
 */
using System;
using UnityEngine;

public class ChallengeListEntry : MonoBehaviour
{
    [SerializeField]
    private UILabel descriptionLabel;
    [SerializeField]
    private UIButton acceptButton;
    [SerializeField]
    private UIButton refuseButton;
    [SerializeField]
    private UILabel ageLabel;
    [SerializeField]
    private UserPicture userPicture;

    private MultiplayerChallenge challenge;

    public UnityEngine.Object GameObject
    {
        get
        {
            return gameObject;
        }
    }

    /// <summary>
    /// Both buttons are disabled before the request, so a second click cannot send it again;
    /// nothing in this class turns them back on.
    /// </summary>
    public void OnRefuseClick()
    {
        ToggleButtons(false);
        MultiplayerService.Instance.RefuseChallenge(Challenge._id);
    }

    public MultiplayerChallenge Challenge
    {
        get
        {
            return challenge;
        }
        // Every assignment redraws the layout, including one that sets the same challenge again.
        set
        {
            challenge = value;
            UpdateLayout();
        }
    }

    void ToggleButtons(bool isToggled)
    {
        acceptButton.isEnabled = isToggled;
        refuseButton.isEnabled = isToggled;
    }

    public void OnAcceptClick()
    {
        ToggleButtons(false);
        MultiplayerService.Instance.AcceptChallenge(Challenge);
    }

    private void UpdateLayout()
    {
        // A null or invalid challenge returns early and leaves whatever the row showed before.
        if (Challenge == null || !challenge.IsValid)
        {
            return;
        }
        // A challenge this player sent has nothing to answer, so both buttons are hidden. A
        // received one leaves button visibility as it was, so a reused row keeps any buttons an
        // earlier sent challenge hid.
        if (Challenge.IsCreatedByMe)
        {
            descriptionLabel.text = "Challenge.CreatedByMe".Get()
                                                           .Replace("[#Name]", Challenge.ToUserNameLoc);
            refuseButton.gameObject.SetActive(false);
            acceptButton.gameObject.SetActive(false);
        }
        else
        {
            descriptionLabel.text = "Challenge.ReceivedByMe".Get()
                .Replace("[#Name]", Challenge.FromUserName);
            descriptionLabel.text = Challenge.FromUserName + " has challenged you.";
        }
        ageLabel.text = Challenge.AgeLoc;
        userPicture.User = Challenge.Opponent;
    }
}

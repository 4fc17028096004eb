/*
 * Shows the SMS and email invite panels only when their service reports it is available, and opens
 * that service's composer with its default text when a button is pressed.
 */
using UnityEngine;

public class EmailSMSInvite : BehaviourExt
{
	[SerializeField] private ContentPanel sms;
	[SerializeField] private ContentPanel email;

	public void Start()
	{
		sms.SetActive(Singleton<SmsService>.Instance.IsAvailable);
		email.SetActive(Singleton<MailService>.Instance.IsAvailable);
	}

	public void OnSMS()
	{
		var body = SmsService.DefaultSmsBodyLoc;
		Singleton<SmsService>.Instance.ShowComposer(body);
	}

	public void OnEmail()
	{
		var subj = MailService.DefaultMailTitleLoc;
		var body = MailService.DefaultMailBodyLoc;
		Singleton<MailService>.Instance.ShowComposer(subj, body);
	}
}

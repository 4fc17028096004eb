/*
 * On click, opens the SMS composer prefilled with the default localized body.
 */
using UnityEngine;

public class SMSButton : MonoBehaviour
{
	private void OnClick()
	{
		string defaultSmsBodyLoc = SmsService.DefaultSmsBodyLoc;
		Singleton<SmsService>.Instance.ShowComposer(defaultSmsBodyLoc);
	}
}

/*
 * On click, sends the main GUI state machine to Map when the Forest campaign is unlocked, and to
 * Menu otherwise.
 */
using LorbeLia.StateMachine;
using UnityEngine;

namespace LorbeLia.StateMachine
{
	public class SetStateNameAfterSocialHackClick : MonoBehaviour
	{
		public void OnClick()
		{
			if (Singleton<GameProgress>.Instance.IsCampaignUnlocked(CampaignRegistry.Forest.Name))
			{
				Singleton<MainGUIFSM>.Instance.MainFSM.Go("Map");
			}
			else
			{
				Singleton<MainGUIFSM>.Instance.MainFSM.Go("Menu");
			}
		}
	}
}

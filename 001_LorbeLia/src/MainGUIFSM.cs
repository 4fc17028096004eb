/*
 * ProgressbarFSM pairs a progress bar type with the machine that shows or hides it. MainGUIFSM
 * holds inspector references to the main GUI machines, and at Start caches every FSM below it by
 * name. Other code can then drive any machine by strings through Go or FindFSM. Go with a
 * ProgressBarType treats the type as bit flags and switches each listed bar machine to "On" or
 * "Off".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProgressbarFSM
{
	[SerializeField]
	private ProgressBarType type;

	[SerializeField]
	private FSM fsm;

	public ProgressBarType Type 
	{
		get { return type; }
		set { type = value; }
	}

	public FSM FSM 
	{
		get { return fsm; }
		set { fsm = value; }
	}
}

/// <summary>
/// contains all the FSM in the MainGUI;
/// </summary>
public class MainGUIFSM : Singleton<MainGUIFSM>
{
	[SerializeField] 
	private FSM shopFSM;

	[SerializeField]
	private FSM splashFSM;
	
	[SerializeField]
	private FSM dialogueFSM;
	
	[SerializeField]
	private FSM messageFSM;

	[SerializeField]
	private FSM gridFSM;

	[SerializeField]
	private FSM playFSM;
	
	[SerializeField]
	private FSM mainFSM;

	[SerializeField]
	private FSM buildTargetFSM;

    [SerializeField]
    private FSM settingsFSM;

	[SerializeField]
	private FSM offerFSM;

	[SerializeField]
	private FSM dialogPopupFSM;

	[SerializeField]
	private FSM twitterPopupFSM;

	[SerializeField]
	private FSM achievementPopupFSM;

	[SerializeField]
	private FSM systemPopupFSM;

    [SerializeField]
    private FSM goldRewardPopupFSM;

	[SerializeField]
	private FSM facebookFSM;

	[SerializeField]
	private FSM twitterFSM;

	[SerializeField]
	private List<ProgressbarFSM> progressbars;

	/// <summary>
	/// Filled in Start; lookups before then find nothing and log an error.
	/// </summary>
	private readonly Dictionary<string, FSM> finiteStateMachines = new Dictionary<string, FSM>();
	
	public FSM MainFSM 
	{
		get { return mainFSM; }
		set { mainFSM = value; }
	}

	public FSM PlayFSM
	{
		get { return playFSM; }
		set { playFSM = value; }
	}

	public FSM GridFSM 
	{
		get { return gridFSM; }
		set { gridFSM = value; }
	}

	public FSM SplashFSM
	{
		get { return splashFSM; }
		set { splashFSM = value; }
	}

	public FSM DialogueFSM
	{
		get { return dialogueFSM; }
		set { dialogueFSM = value; }
	}

	public FSM MessageFSM
	{
		get { return messageFSM; }
		set { messageFSM = value; }
	}

	public FSM ShopFSM 
	{
		get { return shopFSM; }
		set { shopFSM = value; }
	}

	public FSM BuildTargetFSM 
	{
		get { return buildTargetFSM; }
		set { buildTargetFSM = value; }
	}

    public FSM SettingsFSM
    {
        get { return settingsFSM; }
        set { settingsFSM = value; }
    }

	public FSM OfferFSM 
	{
		get { return offerFSM; }
		set { offerFSM = value; }
	}

	public FSM DialogPopupFSM
	{
		get { return dialogPopupFSM; }
		set { dialogPopupFSM = value; }
	}

	public FSM TwitterPopupFSM
	{
		get { return twitterPopupFSM; }
		set { twitterPopupFSM = value; }
	}

	public FSM AchievementPopupFSM 
	{
		get { return achievementPopupFSM; }
		set { achievementPopupFSM = value; }
	}

	public FSM SystemPopupFSM
	{
		get { return systemPopupFSM; }
		set { systemPopupFSM = value; }
	}

    public FSM GoldRewardPopupFSM
    {
        get { return goldRewardPopupFSM; }
        set { goldRewardPopupFSM = value; }
    }

	public FSM FacebookFSM
	{
		get { return facebookFSM; }
		set { facebookFSM = value; }
	}

	public FSM TwitterFSM
	{
		get { return twitterFSM; }
		set { twitterFSM = value; }
	}

	public void Start()
	{
		// Cache FSM components
		FSM[] fsms = GetComponentsInChildren<FSM>();
		if (fsms != null && fsms.Length > 0)
		{
			for (int i = 0; i < fsms.Length; i++) 
			{
				FSM fsm = fsms[i];
				// Machine names must be unique, or Add throws on the second one.
				finiteStateMachines.Add(fsm.Name, fsm);
			}
		}
	}

	/// <summary>
	/// find a prgoressbar FSM based on its type
	/// </summary>
	/// <param name="type"></param> type of progressbar
	/// <returns></returns>
	public ProgressbarFSM FindProgressbarFSM(ProgressBarType type)
	{
		// Gives the first match, or null when no bar has that type.
		return progressbars.Find(prog => prog.Type == type);
	}
	/// <summary>
	/// when you find the fsm. you can check if the Type matches with the progresstype enum.
	/// the states that get enabled/disabled
	/// this is done to make sure the gold progressbar has visiblity if we are in the dialog
	/// menu and vica versa
	/// </summary>
	/// <param name="types"></param> the type of progressbar
	public void Go(ProgressBarType types)
	{
		for (int i = 0; i < progressbars.Count; ++i)
		{
			ProgressbarFSM fsm = progressbars[i];
			// A bar is on only when all its bits are in types; with types A|B, a bar of type A
			// turns on and one of type C turns off. A bar already in that state stays as it is.
			fsm.FSM.Go((types & fsm.Type) == fsm.Type ? "On" : "Off");
		}
	}

	public void Go(string fsm, string state)
	{
		if (finiteStateMachines.ContainsKey(fsm))
		{
			finiteStateMachines[fsm].Go(state);
		}
		else
		{
            // An unknown name is only logged; nothing is switched.
            LogError("FSM", ErrorCode.FiniteStateMachineNotFound, "Could not find FSM named '" + fsm + "'", null);
		}
	}

	public FSM FindFSM(string fsm)
	{
		if (finiteStateMachines.ContainsKey(fsm))
		{
			return finiteStateMachines[fsm];
		}
        LogError("FSM", ErrorCode.FiniteStateMachineNotFound, "Could not find FSM named '" + fsm + "'", null);

		return null;
	}
}

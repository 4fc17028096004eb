/*
 * Keeps a local player profile with no remote sign-in: the service reports itself connected, and
 * Begin immediately announces the profile to listeners. Later updates come from the server player
 * id and from the last single-player level, stage and campaign names stored in GameProgress. Each
 * recording method compares the new names with the stored ones and calls FireMeUpdated at most
 * once per call, and only when something changed, so repeated identical calls notify no one.
 */
using UnityEngine;

//-------------------------------------------------------------------------------
public class BrimedorUserService : SocialService<BrimedorUserService, LocalGameUser>
{
	public BrimedorUserService()
	{
	}
	//-------------------------------------------------------------------------------
	public override void Awake()
	{
		base.Awake();
		
		Me = new LocalGameUser();
	}
	
	//-------------------------------------------------------------------------------
	protected override void Begin()
	{
		Login();
	}

	//-------------------------------------------------------------------------------
	public override bool IsConnected
	{
		// Constant true; this class tracks no connection state.
		get { return true; }
	}

	//-------------------------------------------------------------------------------
	public override bool HasConnected
	{
		get;
		set;
	}
	//-------------------------------------------------------------------------------
	public override bool CanInviteFriends
	{
		get { return false; }
	}

	protected override void Logout()
	{
	}

	public override string SocialNetworkName
	{
		get { return "BrimedorUser"; }
	}
	public bool IsStarted
	{
		get;
		set;
	}
	//-------------------------------------------------------------------------------
	protected override void Login(System.Action onConnected = null, System.Action onConnectFail = null)
	{
		// Both callbacks are ignored; login only announces the current profile to listeners.
		FireMeUpdated(Me);
	}
	//-------------------------------------------------------------------------------
	public void UpdatePlayer(ServerPlayer player)
	{
		// The server id is adopted only when it differs, so repeating the same player update
		// raises no notification.
		if(Me.Id != player._id)
		{
			Me.Id = player._id;
			FireMeUpdated(Me);
		}
	}
    //-------------------------------------------------------------------------------
    public void SetLastLevel(LevelDesc levelDesc)
    {
        // A null level is rejected here because the next step reads its Stage.
        if (levelDesc == null)
        {
            LogError(SocialNetworkName, ErrorCode.MustNotBeNull, "Cannot assign a null stage to LastSinglePlayerLevelName.", null);
            return;
        }

        SetLastStage(levelDesc, levelDesc.Stage);
    }
    //-------------------------------------------------------------------------------
    public void SetLastStage(LevelDesc levelDesc, StageDesc stageDesc)
    {
        if (stageDesc == null)
        {
            LogError(SocialNetworkName, ErrorCode.MissingStage, "Cannot assign a null stage to LastSinglePlayerStageName.", null);
            return;
        }

        // Only single-player stages are recorded; a multiplayer stage is logged and leaves all
        // three stored names unchanged.
        if (stageDesc.StageType == StageDesc.Type.Multiplayer)
        {
            LogError(SocialNetworkName, ErrorCode.InvalidArg, "Cannot assign a "+stageDesc+" to LastSinglePlayerStageName because it is a multiplayer stage.", null);
            return;
        }

        bool changed = false;

        // note: stageDesc.Campaign isn't guaranteed to get set to a non-null value, because of design
        if (levelDesc != null && (Singleton<GameProgress>.Instance.LastLevelName != levelDesc.Name))
        {
            // SetLastStage accepts a null levelDesc, and in that case the stored level name is
            // kept.
            Singleton<GameProgress>.Instance.LastLevelName = levelDesc.Name;
            changed = true;
        }

        if (Singleton<GameProgress>.Instance.LastStageName != stageDesc.Name)
        {
            Singleton<GameProgress>.Instance.LastStageName = stageDesc.Name;
            changed = true;
        }

        // A stage without a campaign keeps the previously stored campaign name rather than
        // clearing it.
        if (stageDesc.Campaign != null && Singleton<GameProgress>.Instance.LastCampaignName != stageDesc.Campaign.Name)
        {
            Singleton<GameProgress>.Instance.LastCampaignName = stageDesc.Campaign.Name;
            changed = true;
        }

        // For example, if only the stage name differs, changed is set once at the stage check and
        // listeners receive a single update.
        if (changed)
            FireMeUpdated(Me);
    }
}

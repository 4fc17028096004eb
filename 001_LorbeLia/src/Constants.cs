using UnityEngine;

/// <summary>
/// The game's tuning values and shared prefabs, one data asset held by ConstantsService.
/// </summary>
public class Constants : ScriptableObject
{
	public static Constants Instance
	{
		get { return Singleton<ConstantsService>.Instance.Constants; }
	}

	#region Units and abilities

	[SerializeField]
	private float meleeFrontRange;

	/// <summary>
	/// Reach of a melee attack in front of its unit when the ability sets none.
	/// </summary>
	public float MeleeFrontRange
	{
		get { return meleeFrontRange; }
	}

	[SerializeField]
	private float meleeBackRange;

	/// <summary>
	/// Reach of a melee attack behind its unit when the ability sets none.
	/// </summary>
	public float MeleeBackRange
	{
		get { return meleeBackRange; }
	}

	[SerializeField]
	private float unitThickness;

	/// <summary>
	/// Depth of one unit along z; the z sorting builds its layers from it.
	/// </summary>
	public float UnitThickness
	{
		get { return unitThickness; }
	}

	[SerializeField]
	private float slowDownFactor;

	public float SlowDownFactor
	{
		get { return slowDownFactor; }
	}

	[SerializeField]
	private float speedUpFactor;

	public float SpeedUpFactor
	{
		get { return speedUpFactor; }
	}

	[SerializeField]
	private float debuffFactor;

	public float DebuffFactor
	{
		get { return debuffFactor; }
	}

	[SerializeField]
	private int poisonDamage;

	/// <summary>
	/// Damage of each poison tick.
	/// </summary>
	public int PoisonDamage
	{
		get { return poisonDamage; }
	}

	[SerializeField]
	private float materialBonus;

	/// <summary>
	/// Damage factor when the damage kind is strong against the material.
	/// </summary>
	public float MaterialBonus
	{
		get { return materialBonus; }
	}

	[SerializeField]
	private float materialPenalty;

	/// <summary>
	/// Damage factor when the damage kind is weak against the material.
	/// </summary>
	public float MaterialPenalty
	{
		get { return materialPenalty; }
	}

	[SerializeField]
	private float regenPenalyTime;

	/// <summary>
	/// Seconds after its last hit before a troll regenerates again.
	/// </summary>
	public float RegenPenalyTime
	{
		get { return regenPenalyTime; }
	}

	[SerializeField]
	private float lobbingMinTime;

	public float LobbingMinTime
	{
		get { return lobbingMinTime; }
	}

	[SerializeField]
	private float lobbingHeight;

	public float LobbingHeight
	{
		get { return lobbingHeight; }
	}

	[SerializeField]
	private FartAbilityDesc fart;

	/// <summary>
	/// Gas area ability whose area the stage checks each frame.
	/// </summary>
	public FartAbilityDesc Fart
	{
		get { return fart; }
	}

	[SerializeField]
	private HealAbilityDesc heal;

	public HealAbilityDesc Heal
	{
		get { return heal; }
	}

	[SerializeField]
	private DebuffAbilityDesc debuff;

	public DebuffAbilityDesc Debuff
	{
		get { return debuff; }
	}

	[SerializeField]
	private LightningDesc lightning;

	/// <summary>
	/// Strike that a lightning-death unit and the multiplayer black hole call down.
	/// </summary>
	public LightningDesc Lightning
	{
		get { return lightning; }
	}

	[SerializeField]
	private HitDesc defaultHitDesc;

	/// <summary>
	/// Hit sounds of a material effect that names none.
	/// </summary>
	public HitDesc DefaultHitDesc
	{
		get { return defaultHitDesc; }
	}

	#endregion

	#region Effects

	[SerializeField]
	private GameObject squashPrefab;

	public GameObject SquashPrefab
	{
		get { return squashPrefab; }
	}

	[SerializeField]
	private GameObject lightningDeathPrefab;

	public GameObject LightningDeathPrefab
	{
		get { return lightningDeathPrefab; }
	}

	[SerializeField]
	private GameObject burnOutEffectPrefab;

	public GameObject BurnOutEffectPrefab
	{
		get { return burnOutEffectPrefab; }
	}

	[SerializeField]
	private GameObject burnOutItemEffectPrefab;

	public GameObject BurnOutItemEffectPrefab
	{
		get { return burnOutItemEffectPrefab; }
	}

	[SerializeField]
	private GameObject pileOfAshesPrefab;

	public GameObject PileOfAshesPrefab
	{
		get { return pileOfAshesPrefab; }
	}

	[SerializeField]
	private GameObject zappedSkeletonPrefab;

	public GameObject ZappedSkeletonPrefab
	{
		get { return zappedSkeletonPrefab; }
	}

	[SerializeField]
	private GameObject iceBlockPrefab;

	public GameObject IceBlockPrefab
	{
		get { return iceBlockPrefab; }
	}

	[SerializeField]
	private GameObject icingEndEffect;

	public GameObject IcingEndEffect
	{
		get { return icingEndEffect; }
	}

	[SerializeField]
	private GameObject majorHealEffectPrefab;

	public GameObject MajorHealEffectPrefab
	{
		get { return majorHealEffectPrefab; }
	}

	[SerializeField]
	private GameObject minorHealEffectPrefab;

	public GameObject MinorHealEffectPrefab
	{
		get { return minorHealEffectPrefab; }
	}

	[SerializeField]
	private GameObject rageEffect;

	public GameObject RageEffect
	{
		get { return rageEffect; }
	}

	[SerializeField]
	private GameObject posionEffect;

	public GameObject PosionEffect
	{
		get { return posionEffect; }
	}

	[SerializeField]
	private GameObject stunEffect;

	public GameObject StunEffect
	{
		get { return stunEffect; }
	}

	[SerializeField]
	private GameObject auraDebuff;

	public GameObject AuraDebuff
	{
		get { return auraDebuff; }
	}

	[SerializeField]
	private GameObject auraMultiplayer;

	public GameObject AuraMultiplayer
	{
		get { return auraMultiplayer; }
	}

	[SerializeField]
	private GameObject resurrectionEffect;

	public GameObject ResurrectionEffect
	{
		get { return resurrectionEffect; }
	}

	[SerializeField]
	private GameObject boulderImpactPrefab;

	public GameObject BoulderImpactPrefab
	{
		get { return boulderImpactPrefab; }
	}

	[SerializeField]
	private GameObject boulderTileImpactPrefab;

	public GameObject BoulderTileImpactPrefab
	{
		get { return boulderTileImpactPrefab; }
	}

	[SerializeField]
	private GameObject[] ambushSpawnEffectPrefabs;

	/// <summary>
	/// One per LorbeLia.Environment, in its order.
	/// </summary>
	public GameObject[] AmbushSpawnEffectPrefabs
	{
		get { return ambushSpawnEffectPrefabs; }
	}

	[SerializeField]
	private GameObject mysteryEffectPositive;

	public GameObject MysteryEffectPositive
	{
		get { return mysteryEffectPositive; }
	}

	[SerializeField]
	private GameObject mysteryEffectNegative;

	public GameObject MysteryEffectNegative
	{
		get { return mysteryEffectNegative; }
	}

	[SerializeField]
	private GameObject mysteryEffectPermanent;

	public GameObject MysteryEffectPermanent
	{
		get { return mysteryEffectPermanent; }
	}

	#endregion

	#region Tiles

	[SerializeField]
	private GameObject moonstoneTilePrefab;

	public GameObject MoonstoneTilePrefab
	{
		get { return moonstoneTilePrefab; }
	}

	[SerializeField]
	private int moonstoneTileDeposit;

	/// <summary>
	/// Food a moonstone tile holds.
	/// </summary>
	public int MoonstoneTileDeposit
	{
		get { return moonstoneTileDeposit; }
	}

	[SerializeField]
	private GameObject boulderTilePrefab;

	public GameObject BoulderTilePrefab
	{
		get { return boulderTilePrefab; }
	}

	[SerializeField]
	private GameObject[] springTilePrefabs;

	/// <summary>
	/// One per LorbeLia.Environment, in its order.
	/// </summary>
	public GameObject[] SpringTilePrefabs
	{
		get { return springTilePrefabs; }
	}

	[SerializeField]
	private float springTileDistance;

	public float SpringTileDistance
	{
		get { return springTileDistance; }
	}

	[SerializeField]
	private GameObject marshTilePrefab;

	public GameObject MarshTilePrefab
	{
		get { return marshTilePrefab; }
	}

	[SerializeField]
	private float marshTileFactor;

	/// <summary>
	/// Speed a unit loses on a marsh tile.
	/// </summary>
	public float MarshTileFactor
	{
		get { return marshTileFactor; }
	}

	[SerializeField]
	private GameObject blockerTilePrefab;

	public GameObject BlockerTilePrefab
	{
		get { return blockerTilePrefab; }
	}

	[SerializeField]
	private GameObject[] ambushTilePrefabs;

	/// <summary>
	/// One per LorbeLia.Environment, in its order.
	/// </summary>
	public GameObject[] AmbushTilePrefabs
	{
		get { return ambushTilePrefabs; }
	}

	[SerializeField]
	private GameObject flowersTilePrefab;

	public GameObject FlowersTilePrefab
	{
		get { return flowersTilePrefab; }
	}

	[SerializeField]
	private GameObject polesTilePrefab;

	public GameObject PolesTilePrefab
	{
		get { return polesTilePrefab; }
	}

	[SerializeField]
	private GameObject lavaCrackPrefab;

	public GameObject LavaCrackPrefab
	{
		get { return lavaCrackPrefab; }
	}

	[SerializeField]
	private GameObject lavaTileDamagedEffect;

	public GameObject LavaTileDamagedEffect
	{
		get { return lavaTileDamagedEffect; }
	}

	[SerializeField]
	private GameObject lavaTileDestroyedEffect;

	public GameObject LavaTileDestroyedEffect
	{
		get { return lavaTileDestroyedEffect; }
	}

	#endregion

	#region Pickables

	[SerializeField]
	private PickableDesc pickableFood;

	public PickableDesc PickableFood
	{
		get { return pickableFood; }
	}

	[SerializeField]
	private PickableDesc pickableFoodBig;

	public PickableDesc PickableFoodBig
	{
		get { return pickableFoodBig; }
	}

	[SerializeField]
	private PickableDesc pickableFoodTutorial;

	public PickableDesc PickableFoodTutorial
	{
		get { return pickableFoodTutorial; }
	}

	[SerializeField]
	private PickableDesc[] pickableGolds;

	/// <summary>
	/// The gold pickables a gold mystery splits its amount into.
	/// </summary>
	public PickableDesc[] PickableGolds
	{
		get { return pickableGolds; }
	}

	[SerializeField]
	private PickableDesc defaultSpawnPickable;

	/// <summary>
	/// What a spawn block drops when it names no pickable.
	/// </summary>
	public PickableDesc DefaultSpawnPickable
	{
		get { return defaultSpawnPickable; }
	}

	[SerializeField]
	private GridDesc defaultSpawnPickableCoord = new GridDesc();

	public Grid DefaultSpawnPickableCoord
	{
		get { return defaultSpawnPickableCoord; }
	}

	[SerializeField]
	private float pickablePickupRadius;

	public float PickablePickupRadius
	{
		get { return pickablePickupRadius; }
	}

	[SerializeField]
	private float autoPickupDelay;

	/// <summary>
	/// Seconds before an auto pickup collects itself.
	/// </summary>
	public float AutoPickupDelay
	{
		get { return autoPickupDelay; }
	}

	[SerializeField]
	private float pickableSpeedMin;

	public float PickableSpeedMin
	{
		get { return pickableSpeedMin; }
	}

	[SerializeField]
	private float pickableSpeedMax;

	public float PickableSpeedMax
	{
		get { return pickableSpeedMax; }
	}

	[SerializeField]
	private float pickableAngleMin;

	public float PickableAngleMin
	{
		get { return pickableAngleMin; }
	}

	[SerializeField]
	private float pickableAngleMax;

	public float PickableAngleMax
	{
		get { return pickableAngleMax; }
	}

	[SerializeField]
	private int pickableBounceCount;

	public int PickableBounceCount
	{
		get { return pickableBounceCount; }
	}

	[SerializeField]
	private float pickableBounceSpeedLoss;

	/// <summary>
	/// Share of the speed lost at each bounce, 0 to 1.
	/// </summary>
	public float PickableBounceSpeedLoss
	{
		get { return pickableBounceSpeedLoss; }
	}

	[SerializeField]
	private float pickableEffectDurationScale;

	/// <summary>
	/// Seconds per unit of distance that a pickup flies to its counter.
	/// </summary>
	public float PickableEffectDurationScale
	{
		get { return pickableEffectDurationScale; }
	}

	#endregion

	#region Spawning and level

	[SerializeField]
	private float waveWarningBreak;

	/// <summary>
	/// Seconds between a wave's warning unit and the wave.
	/// </summary>
	public float WaveWarningBreak
	{
		get { return waveWarningBreak; }
	}

	[SerializeField]
	private UnitDesc waveWarningUnit;

	/// <summary>
	/// The viking that announces a wave.
	/// </summary>
	public UnitDesc WaveWarningUnit
	{
		get { return waveWarningUnit; }
	}

	[SerializeField]
	private float spawnRandomness;

	/// <summary>
	/// Share of the spawn interval by which a spawn may be early or late.
	/// </summary>
	public float SpawnRandomness
	{
		get { return spawnRandomness; }
	}

	[SerializeField]
	private float distributionCostDifference;

	/// <summary>
	/// Largest cost lead a lane may have over the cheapest to get the next viking.
	/// </summary>
	public float DistributionCostDifference
	{
		get { return distributionCostDifference; }
	}

	[SerializeField]
	private float baseVikingCost;

	public float BaseVikingCost
	{
		get { return baseVikingCost; }
	}

	[SerializeField]
	private float baseKillTime;

	/// <summary>
	/// Seconds a viking of BaseVikingCost is expected to take to kill.
	/// </summary>
	public float BaseKillTime
	{
		get { return baseKillTime; }
	}

	[SerializeField]
	private int resurrectionSpacing;

	/// <summary>
	/// Normal deaths between two einherjar risings.
	/// </summary>
	public int ResurrectionSpacing
	{
		get { return resurrectionSpacing; }
	}

	[SerializeField]
	private Rect previewUnitRect;

	/// <summary>
	/// Where the level preview places the vikings to come.
	/// </summary>
	public Rect PreviewUnitRect
	{
		get { return previewUnitRect; }
	}

	[SerializeField]
	private float spawnAreaPanTime;

	public float SpawnAreaPanTime
	{
		get { return spawnAreaPanTime; }
	}

	[SerializeField]
	private float levelPreviewPanSpeed;

	public float LevelPreviewPanSpeed
	{
		get { return levelPreviewPanSpeed; }
	}

	[SerializeField]
	private float focusDuration;

	public float FocusDuration
	{
		get { return focusDuration; }
	}

	[SerializeField]
	private float focusDelay;

	public float FocusDelay
	{
		get { return focusDelay; }
	}

	[SerializeField]
	private float waveMarkerTimeOffset;

	/// <summary>
	/// Seconds before a wave that its marker on the progress bar shows.
	/// </summary>
	public float WaveMarkerTimeOffset
	{
		get { return waveMarkerTimeOffset; }
	}

	[SerializeField]
	private float sellReturnPercent;

	/// <summary>
	/// Share of a troll's cost returned when it is sold.
	/// </summary>
	public float SellReturnPercent
	{
		get { return sellReturnPercent; }
	}

	[SerializeField]
	private float sellReturnPercentUpgrade;

	/// <summary>
	/// The same share once the sell upgrade is owned.
	/// </summary>
	public float SellReturnPercentUpgrade
	{
		get { return sellReturnPercentUpgrade; }
	}

	#endregion

	#region Multiplayer

	[SerializeField]
	private CampaignDesc multiplayerCampaign;

	public CampaignDesc MultiplayerCampaign
	{
		get { return multiplayerCampaign; }
	}

	[SerializeField]
	private int maxPvpResource;

	public int MaxPvpResource
	{
		get { return maxPvpResource; }
	}

	[SerializeField]
	private int normalUnitPvpBonus;

	public int NormalUnitPvpBonus
	{
		get { return normalUnitPvpBonus; }
	}

	[SerializeField]
	private int eliteUnitPvpBonus;

	public int EliteUnitPvpBonus
	{
		get { return eliteUnitPvpBonus; }
	}

	[SerializeField]
	private int bossUnitPvpBonus;

	public int BossUnitPvpBonus
	{
		get { return bossUnitPvpBonus; }
	}

	#endregion
}

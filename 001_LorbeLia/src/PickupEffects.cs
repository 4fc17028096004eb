/*
 * Plays pooled pickup animations in the GUI for gold, food, big food and a mystery cooldown clear.
 * Positions arrive in world space, and ToGuiCoords maps them through the main camera's screen
 * point into the UI camera's world space. Gold and food effects tween from there to the matching
 * counter widget, with a duration scaled by distance, and receive the amount. Each pooled object
 * records its prefab so PoolWhenDone can return it. Start must cache both cameras before any
 * effect plays.
 */
using UnityEngine;

public class PickupEffects : Singleton<PickupEffects>
{
  [SerializeField]
  private GameObject goldPickupEffectPrefab = default;

  [SerializeField]
  private GameObject foodPickupEffectPrefab = default;

  [SerializeField]
  private GameObject foodBigPickupEffectPrefab = default;

  [SerializeField]
  private GameObject hourglassPickupEffectPrefab = default;

  [SerializeField]
  private UIWidget goldWidget = default;

  [SerializeField]
  private UIWidget foodWidget = default;

  private Camera uiCamera;
  private Camera mainCamera;

  public void Start()
  {
    uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    mainCamera = Camera.main;
  }

  private void PlayMysteryPickup(Pickable pickable)
  {
    // This requires a PickableMystery component on the pickable.
    MysteryEntryType entry = pickable.GetComponent<PickableMystery>().Entry.Type;

    // Only the ClearCooldown entry has an effect; other mystery entries play nothing.
    if (entry == MysteryEntryType.ClearCooldown)
    {
      Vector2 from = ToGuiCoords(pickable.Position);
      GameObject gameObject = PoolService.Get(hourglassPickupEffectPrefab, transform);
      gameObject.transform.position = from;
      gameObject.GetComponent<PoolWhenDone>().Prefab = hourglassPickupEffectPrefab;

      TweenScale tweenPosition = gameObject.GetComponent<TweenScale>();
      if (tweenPosition != null)
      {
        // Resetting the factor restarts the scale tween from its beginning on a reused pooled
        // object.
        tweenPosition.tweenFactor = 0.0f;
        tweenPosition.PlayForward();
      }
    }
  }

  public void PlayGoldPickup(Vector2 from, int amount)
  {
    GameObject gameObject = PlayPickup(from, goldPickupEffectPrefab, goldWidget);
    gameObject.GetComponent<GoldPickup>().Amount = amount;
  }

  public void PlayFoodPickup(Vector2 from, int amount)
  {
    GameObject gameObject = PlayPickup(from, foodPickupEffectPrefab, foodWidget);
    gameObject.GetComponent<FoodPickup>().Amount = amount;
  }

  public void PlayFoodBigPickup(Vector2 from, int amount)
  {
    GameObject gameObject = PlayPickup(from, foodBigPickupEffectPrefab, foodWidget);
    gameObject.GetComponent<FoodPickup>().Amount = amount;
  }

  private GameObject PlayPickup(Vector2 from, GameObject prefab, UIWidget toWidget)
  {
    from = ToGuiCoords(from);

    GameObject gameObject = PoolService.Get(prefab, transform);
    PoolWhenDone poolWhenDone = gameObject.GetComponent<PoolWhenDone>();
    poolWhenDone.Prefab = prefab;

    TweenGlobalPosition tweenPosition = gameObject.GetComponent<TweenGlobalPosition>();
    // A reused pooled object keeps its old tween progress, so the factor is reset before playing.
    tweenPosition.tweenFactor = 0.0f;

    gameObject.transform.position = from;
    tweenPosition.from = from;

    Vector2 to = toWidget.transform.position;
    tweenPosition.to = to;

    // For a path of 2 units and a scale of 0.5 the tween lasts 1 second; when start and end
    // coincide the duration is 0.
    tweenPosition.duration = (from - to).magnitude * Constants.Instance.PickableEffectDurationScale;
    
    tweenPosition.PlayForward();

    return gameObject;
  }

  public static Vector2 ToGuiCoords(Vector2 pos)
  {
    // Storing the screen point in a Vector2 drops its depth, so the UI point below is taken at
    // zero distance from the UI camera.
    pos = Singleton<PickupEffects>.Instance.mainCamera.WorldToScreenPoint(pos);
    // Dividing by the screen size turns pixels into 0 to 1 viewport values, and clamping pins
    // off-screen pickups to the screen edge; x = 960 on a 1920-wide screen becomes 0.5.
    pos.x = Mathf.Clamp01(pos.x / Screen.width);
    pos.y = Mathf.Clamp01(pos.y / Screen.height);
    return Singleton<PickupEffects>.Instance.uiCamera.ViewportToWorldPoint(pos);
  }

  public void PlayPickupEffect(Pickable pickable)
  {
    var desc = pickable.Desc;
    // A desc that matches none of these registry entries plays no effect.
    if (desc == PickableRegistry.PickableFoodBig)
    {
      PlayFoodBigPickup(pickable.Position, desc.Amount);
    }
    else if (desc == PickableRegistry.PickableFood || desc == PickableRegistry.PickableFoodTutorial)
    {
      PlayFoodPickup(pickable.Position, desc.Amount);
    }
    else if (desc == PickableRegistry.PickableGold1 || desc == PickableRegistry.PickableGold2 || desc == PickableRegistry.PickableGold3)
    {
      PlayGoldPickup(pickable.Position, desc.Amount);
    }
    else if (desc == PickableRegistry.PickableMystery)
    {
      PlayMysteryPickup(pickable);
    }
  }
}

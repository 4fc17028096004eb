using UnityEngine;

/// <summary>
/// A stage on the campaign map: locked or unlocked, with a star for each difficulty completed,
/// and the portraits of the friends who last played it. A click on an unlocked stage opens its
/// level preview.
/// </summary>
public class StageButton : MonoBehaviour
{
	[SerializeField] private StageDesc stageDesc;
	[SerializeField] private SceneLoad levelPreview;
	[SerializeField] private GameObject locked;
	[SerializeField] private GameObject unlocked;
	[SerializeField] private BannerStar stars;
	[SerializeField] private UIGrid userGrid;

	public StageDesc StageDesc
	{
		get { return stageDesc; }
	}

	public void OnEnable()
	{
		UpdateLayout();
	}

	public void UpdateLayout()
	{
		// Progress is read only once it is loaded.
		if (!GameProgress.IsLoaded)
		{
			return;
		}
		bool isUnlocked = Singleton<GameProgress>.Instance.IsStageUnlocked(stageDesc);
		NGUITools.SetActive(locked, !isUnlocked);
		NGUITools.SetActive(unlocked, isUnlocked);
		stars.UpdateLayout(Singleton<GameProgress>.Instance.GetDifficulty(stageDesc));
	}

	public void OnClick()
	{
		if (!Singleton<GameProgress>.Instance.IsStageUnlocked(stageDesc))
		{
			return;
		}
		Singleton<CampaignMapPanel>.Instance.CurrentSelected = this;
		// The preview reads the current stage, so it is set before the preview loads.
		PausableSingleton<Stage>.Instance.Current = stageDesc;
		levelPreview.Load(this, OpenPreview);
	}

	private void OpenPreview(GameScene scene)
	{
		Singleton<LevelPreviewPanel>.Instance.Open(Vector3.zero);
	}

	/// <summary>
	/// Moves an object, such as the highlight, onto this button.
	/// </summary>
	public void ParentTo(GameObject go)
	{
		go.transform.parent = transform;
		go.transform.localPosition = Vector3.zero;
	}

	public void AddUser(MapUser user)
	{
		user.transform.parent = userGrid.transform;
		userGrid.Reposition();
	}

	public void RemoveUser(MapUser user)
	{
		userGrid.Reposition();
	}

	public void ExpandUsers()
	{
		NGUITools.SetActive(userGrid.gameObject, true);
		userGrid.Reposition();
	}

	public void ContractUsers()
	{
		NGUITools.SetActive(userGrid.gameObject, false);
	}
}

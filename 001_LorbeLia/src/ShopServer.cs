/*
 * Once AdService and ShopService both exist, this subscribes to successful purchases. Each
 * purchase is posted to the server's LogPurchase endpoint as a record that joins the transaction's
 * ids to the player id, their current and furthest campaign progress, and the client version.
 * LogOfferwall declares a similar record with offer and gold fields.
 */
using System.Collections;

public class ShopServer : ServiceSingleton<ShopServer>
{
	public class LogPurchase
	{
		public string ShopItemName;

		public string ProductId;

		public string PlayerId;

		public string TransactionId;

		public string ShopName;

		public string CurrentLevelName;

		public string CurrentStageName;

		public string MaxDefaultCampaignStageName;

		public string ClientVersion;
	}

	public class LogOfferwall
	{
		public string OfferId;

		public string PlayerId;

		public string GoldAwarded;

		public string ShopName;

		public string CurrentLevelName;

		public string CurrentStageName;

		public string MaxDefaultCampaignStageName;

		public string ClientVersion;
	}

	protected override void InitializeService()
	{
		StartCoroutine(StartUp());
	}

	public IEnumerator StartUp()
	{
		while (!Singleton<AdService>.HasInstance())
		{
			// Polls every 0.2 s for the ad service, then every frame for the shop service.
			yield return WaitForSeconds(0.2f);
		}
		while (!Singleton<ShopService>.HasInstance())
		{
			yield return null;
		}
		// Removing first keeps a repeated StartUp from subscribing the handler twice.
		Singleton<ShopService>.Instance.ProductPurchaseSuccessful -= InstanceOnProductPurchaseSuccessful;
		Singleton<ShopService>.Instance.ProductPurchaseSuccessful += InstanceOnProductPurchaseSuccessful;
	}

	private void InstanceOnProductPurchaseSuccessful(Transaction transaction)
	{
		if (transaction == null)
		{
			// A null transaction is logged and nothing is posted.
			LogErrorNullRef("GameServer", "transaction", this);
			return;
		}
		LogPurchase logPurchase = new LogPurchase
		{
			ShopItemName = transaction.ShopItemName,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
			ShopName = transaction.ShopName,
			TransactionId = transaction.Identifier,
			ProductId = transaction.ProductIdentifier,
			CurrentLevelName = Singleton<GameProgress>.Instance.LastLevelName,
			CurrentStageName = Singleton<GameProgress>.Instance.LastStageName,
			MaxDefaultCampaignStageName = Singleton<GameProgress>.Instance.LastUnlockedStageNameInCampaigns,
			ClientVersion = Singleton<ClientVersion>.Instance.Current
		};
		// Fire-and-forget post; the completion callback takes no reply data.
		StartCoroutine(RestTools.Post("LogPurchase", logPurchase, PurchaseLogged));
	}

	private void PurchaseLogged()
	{
	}
}

// Stand-in for the game's server: the promo codes and the ad configuration that it keeps as data, in GameServerData.json beside it.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Text.Json.Nodes;

namespace GameServer
{
	/// <summary>
	/// Answers ClaimCode and configuration from the server's data file: "PromoCodes" maps each known code to what it
	/// grants, in the answer format PromoCodeService reads (Gold, Cards, Stages, ShopItems, Premium), and
	/// "Configuration" maps each platform to its ad networks (OfferWallWeights, VideoAdPriorities, InterstitialAdPriorities).
	/// </summary>
	public partial class LocalGameServer
	{
		private static readonly Lazy<JsonObject> data = new Lazy<JsonObject>(() => JsonNode.Parse(File.ReadAllText(
			Path.Combine(Path.GetDirectoryName(typeof(LocalGameServer).Assembly.Location), "GameServer", "GameServerData.json"))).AsObject());

		/// <summary>The entry of the table under the key, or 404 with the message when the key is empty or unknown.</summary>
		private static string Entry(string table, string key, string message, out int status)
		{
			JsonNode entry = string.IsNullOrEmpty(key) ? null : data.Value[table][key];
			if (entry == null) return NotFound(out status, message);
			status = 200;
			return entry.ToJsonString();
		}

		private static string ClaimCode(NameValueCollection query, out int status)
		{
			return Entry("PromoCodes", query["Code"], "Unknown promo code", out status);
		}

		private static string Configuration(NameValueCollection query, out int status)
		{
			return Entry("Configuration", query["Platform"], "No configuration for this platform", out status);
		}
	}
}

/*
 * Builds an iOS receipt verification request carrying the raw receipt, product id and current
 * player id. It posts the request to "verifyreceipt/ios" as a coroutine, using the same success
 * rule and analytics events as the Google Play path.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using System;
using TrollsModel;

public class IosPurchaseVerification : Singleton<IosPurchaseVerification> {
	private void PostRequest(Action<bool, string> callback, IOSVerificationRequest request, string productId) {
		StartCoroutine(RestTools.Post<TrollsModel.VerificationResponse>("verifyreceipt/ios", request, (error, response)=>{
			// This is true only when there is no error, the response is not null and it is marked
			// valid.
			var success = error == null && response != null && response.IsValid;
			if (!success) {
				Log.Error(Singleton<ShopService>.Instance.Current.Identifier, ErrorCode.PuchaseNotVerified, "Receipt not verified: " + error);
				Analytics.LogEvent("PurchaseNotVerified", "ProductId", productId);
			} else {
				Analytics.LogEvent("PurchaseVerified", "ProductId", productId);
			}
			callback(success, productId);
		}));
	}

	private static IOSVerificationRequest CreateRequest(string receipt, string productId) {
		var request = new IOSVerificationRequest {
			Version = 1,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
			RawReceipt = receipt,
			ProductId = productId
		};
		return request;
	}

}

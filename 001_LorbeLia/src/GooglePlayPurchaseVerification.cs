/*
 * Verifies a Google Play purchase with a REST endpoint. It posts the purchase's original JSON,
 * signature and product id, tagged with the current player id. PostRequest runs the post as a
 * coroutine on this singleton, so the callback arrives asynchronously.
 */
using System;
using UnityEngine;

public class GooglePlayPurchaseVerification : Singleton<GooglePlayPurchaseVerification> {
	private static TrollsModel.GooglePlayVerificationRequest CreateRequest(string productId, string receiptData, string receiptSignature) {
		var request = new TrollsModel.GooglePlayVerificationRequest() {
			Version = 1,
			PlayerId = Singleton<BrimedorUserService>.Instance.MyId,
			ProductId = productId,
			ReceiptData = receiptData,
			ReceiptSignature = receiptSignature
		};
		return request;
	}
	public void VerifyGooglePlayReceipt(GooglePurchase transaction, Action<bool, string> callback) {
		var receiptData = transaction.originalJson;
		var receiptSignature = transaction.signature;
		var productId = transaction.productId;

        var request = CreateRequest(productId, receiptData, receiptSignature);
        PostRequest(callback, request, productId);
	}

	private void PostRequest(Action<bool, string> callback, TrollsModel.GooglePlayVerificationRequest request, string productId) {
		StartCoroutine(RestTools.Post<TrollsModel.VerificationResponse>("verifyreceipt/googleplay", request, (error, response) => {
			// A result counts as verified only with no error, a non-null response and IsValid
			// true. For example, a null error with IsValid false is still logged and reported as a
			// failure.
			var success = error == null && response != null && response.IsValid;
			if (!success) {
				Log.Error(Singleton<ShopService>.Instance.Current.Identifier, ErrorCode.PuchaseNotVerified, "Receipt not verified: " + error);
				Analytics.LogEvent("PurchaseNotVerified", "ProductId", productId);
			} else {
				Analytics.LogEvent("PurchaseVerified", "ProductId", productId);
			}
			// The product id is passed back so callers can tell which purchase the result belongs
			// to.
			callback (success, productId);
		}));
	}
}

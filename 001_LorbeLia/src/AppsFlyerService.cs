/*
 * Singleton that configures the AppsFlyer SDK when it initializes: it sets the key, requests
 * conversion data, tracks the app launch, turns off debug and sandbox modes, and tags the user
 * once user data arrives. The lowercase public methods are SDK callbacks and only log what they
 * receive.
 */
using UnityEngine;

public class AppsFlyerService : Singleton<AppsFlyerService>
{
    protected override void Initialize()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        // The object name and method name are passed as strings, so renaming this GameObject or
        // didReceiveConversionData stops conversion data from arriving.
        AppsFlyer.loadConversionData("AppsFlyerService", "didReceiveConversionData");
        AppsFlyer.getConversionData();
        AppsFlyer.trackAppLaunch();

        AppsFlyer.setIsDebug(false);
        AppsFlyer.setIsSandbox(false);

        UserService.AdMeUpdatedEvent(me =>
        {
            // The customer ID is set only when the user data is not empty, so an empty update
            // leaves it as it was.
            if (!me.IsNullOrEmpty())
            {
                Debug.Log("AppsFlyerTrackerCallbacks. Got user Id: " + me.MegaUser.Id);
                AppsFlyer.setCustomerUserID(me.MegaUser.Id);
            }   
        });
    }

    public void ValidateReceipt()
    {
    }

    public void didReceiveConversionData(string conversionData)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data = " + conversionData );
    }

    public void didReceiveConversionDataWithError(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got conversion data error = " + error);
    }

    public void didFinishValidateReceipt(string validateResult)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got didFinishValidateReceipt  = " + validateResult);
    }

    public void didFinishValidateReceiptWithError(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got idFinishValidateReceiptWithError error = " + error);
    }

    public void onAppOpenAttribution(string validateResult)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttribution  = " + validateResult );
    }

    public void onAppOpenAttributionFailure(string error)
    {
        Debug.Log("AppsFlyerTrackerCallbacks:: got onAppOpenAttributionFailure error = " + error);
    }
}

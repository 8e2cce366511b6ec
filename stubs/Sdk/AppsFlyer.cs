// Stands in for the AppsFlyer Unity plugin (install analytics): records nothing; getAppsFlyerId gives the id
// from the environment variable XOCDIA_APPSFLYER_ID, or "appsflyer-standin".
using System;

public static class AppsFlyer
{
    public static void setAppsFlyerKey(string key)
    {
    }

    public static void setAppID(string appId)
    {
    }

    public static void setCurrencyCode(string currencyCode)
    {
    }

    public static void setIsDebug(bool isDebug)
    {
    }

    /// <summary>
    /// Never calls back, unlike the plugin's conversion callbacks.
    /// </summary>
    public static void loadConversionData(string callbackObject, string callbackMethod, string callbackFailedMethod)
    {
    }

    public static void trackAppLaunch()
    {
    }

    public static string getAppsFlyerId()
    {
        string id = Environment.GetEnvironmentVariable("XOCDIA_APPSFLYER_ID");
        return string.IsNullOrEmpty(id) ? "appsflyer-standin" : id;
    }
}

// Stand-in for the ads and analytics service the game reports to, not rebuilt: each call prints one line
// saying what was asked, and no ad is shown.
using UnityEngine;

public class IntegrationManager
{
    public static IntegrationManager Instance = new IntegrationManager();
    public Analytics Analytics = new Analytics();

    public void ShowStaticAd(string network) => Debug.Log("Ads: static ad asked of " + network + ", none shown");
    public void HideBanner() => Debug.Log("Ads: banner hidden");
}

public class Analytics
{
    public void LogScreen(string name) => Debug.Log("Analytics: screen " + name);
}

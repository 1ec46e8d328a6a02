// Stand-ins for the outside services the game calls, which are not rebuilt here: Google Analytics (logged through
// Debug.Log), the AdMob plug-in (no ad is ever filled), the Google Mobile Ads types, the device density plug-in
// (JarLoader) and the ProFlares renderer plug-in (records its refreshes).
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public enum AdPosition { Top }
}

public class GoogleAnalytics : MonoBehaviour
{
	public static GoogleAnalytics Instance;
	void Awake() { Instance = this; }
	public void Init() => Debug.Log("Analytics: started");
	public void LogScreen(string screen) => Debug.Log("Analytics screen: " + screen);
	public void LogEvent(string category, string action) => Debug.Log("Analytics event: " + category + " / " + action);
	public void LogEvent(string category, string action, string label, long value) => Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
	public void LogError(string description, bool isFatal) => Debug.Log("Analytics error: " + description + (isFatal ? " (fatal)" : string.Empty));
}

public class AdMob_Manager : MonoBehaviour
{
	public static AdMob_Manager Instance;
	public bool IntIsReady { get; private set; }
	public bool IntWantedVisible { get; private set; }
	public bool BannerVisible { get; private set; }
	void Awake() { Instance = this; }
	public void Init() => Debug.Log("Ads: started");
	public void LoadBanner(GoogleMobileAds.Api.AdSize size, GoogleMobileAds.Api.AdPosition position, bool hidden) => BannerVisible = !hidden;
	public void ShowBanner() => BannerVisible = true;
	public void HideBanner(bool hidden) => BannerVisible = false;
	public void LoadInterstitial(bool showWhenLoaded, bool fromPending) => Debug.Log("Ads: interstitial requested, none filled");
	public void CancelInterstitial() => IntWantedVisible = false;
}

public static class JarLoader
{
	public static float GetDensity() => Screen.dpi;
}

public class ProFlareBatch : MonoBehaviour
{
	public int Refreshes { get; private set; }
	public void ForceRefresh(bool refresh) => Refreshes++;
}

/*
 * Reserves room for a top banner ad. Awake turns the screen height into density-independent units.
 * Each enable then picks a banner height from that, converts it to UI units, sets the widget's
 * bottom anchor offset and loads a smart banner at the top. Disabling hides the banner.
 */
using UnityEngine;

public class DisplayGoogleBannerSelfPos : MonoBehaviour
{
	UIWidget SelfWidget;
	
	float ScrHeight;
	float ScrDPI;
	int WantedAdHeight;
	float DP;
	
    private void Awake()
	{
		SelfWidget = GetComponent<UIWidget>();
		
		ScrDPI = JarLoader.GetDensity();
		
		if (ScrDPI <= 0)
		{
			GoogleAnalytics.Instance.LogError("DPI checks failed! Falling back to default!", false);
			
			// could not get density, fallback!
			ScrDPI = 160f;
		}
		
		// Density is measured against 160 dpi; for example 320 dpi gives DP 2, so a 1280-pixel
		// screen counts as 640 units.
		DP = ScrDPI / 160f;
		
		ScrHeight = Screen.height  / DP;
	}
	
    private void OnEnable()
	{
		// For example 640 units falls in the 400 to 720 band and picks 50.
		WantedAdHeight = ScrHeight < 400f ? 32 : ScrHeight <= 720f ? 50 : 90;
		
		WantedAdHeight = Mathf.RoundToInt(WantedAdHeight / ((float)Screen.height / SelfWidget.root.activeHeight) * SelfWidget.root.pixelSizeAdjustment);
		
		SelfWidget.bottomAnchor.absolute = -Mathf.RoundToInt(WantedAdHeight / DP);
		
		AdMob_Manager.Instance.LoadBanner(GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Top, true);
	}
	
	void OnDisable()
	{
		AdMob_Manager.Instance.HideBanner(false);
	}
}

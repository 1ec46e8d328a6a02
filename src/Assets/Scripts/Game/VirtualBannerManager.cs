/*
 * Holds a static instance that shows or hides one banner object by toggling its active state; the
 * last Awake to run owns Instance.
 */
using UnityEngine;

public class VirtualBannerManager : MonoBehaviour {
   public static VirtualBannerManager                  Instance;
   public GameObject                                   VirtualBanner;

	// Use this for initialization
	void Awake () {
        Instance = this;
	}
    public void ShowBanner() {
        VirtualBanner.SetActive(true);
    }
    public void HideBanner() {
        VirtualBanner.SetActive(false);
    }
}

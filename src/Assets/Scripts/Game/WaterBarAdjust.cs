/*
 * Each frame stretches the bar's right anchor to the water level, and hides the bar while the
 * level is negative.
 */
using UnityEngine;

public class WaterBarAdjust : MonoBehaviour {
    public UIWidget			SelfWidget;

	void Update() {
		SelfWidget.rightAnchor.relative = WaterSprayerManager.Instance.WaterLevel;
		if (WaterSprayerManager.Instance.WaterLevel < 0) {
			SelfWidget.alpha = 0;
		} else {
			SelfWidget.alpha = 1;
		}
	}
}

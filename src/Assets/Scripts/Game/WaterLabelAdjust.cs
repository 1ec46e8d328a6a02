/*
 * Each frame shows the water level as a rounded percentage, e.g. 0.456 becomes "WATER - 46%".
 */
using UnityEngine;

public class WaterLabelAdjust : MonoBehaviour {
    public UILabel          SelfLabel;

	void Update() {
		SelfLabel.text = "WATER - " + Mathf.RoundToInt(WaterSprayerManager.Instance.WaterLevel * 100.0f) + "%";
	}
}

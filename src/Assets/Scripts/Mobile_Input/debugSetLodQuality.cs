/*
 * Each click toggles a label between "NO" and "YES"; any text other than "NO" becomes "NO", and
 * Start sets "NO".
 */
using UnityEngine;

public class debugSetLodQuality : MonoBehaviour {
    public UILabel                  LodLevelLabel;

    void OnClick () {
        LodLevelLabel.text = (LodLevelLabel.text == "NO") ? "YES" : "NO";
    }

    void Start () {
        LodLevelLabel.text = "NO";
    }
}

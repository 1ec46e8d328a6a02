/*
 * Re-lays out the referenced NGUI table each time this object is enabled.
 */
using UnityEngine;

public class UpdateUITableOnEnable : MonoBehaviour {
    public UITable              SelfUITable;

    void OnEnable() {
        SelfUITable.Reposition();
    }
}

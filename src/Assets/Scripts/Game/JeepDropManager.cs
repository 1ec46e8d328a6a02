/*
 * Holds the dropped jeep, if there is one. CleanupJeep destroys it and clears the field, so
 * calling it again does nothing.
 */
using UnityEngine;

public class JeepDropManager : MonoBehaviour {
	public static JeepDropManager										Instance;

	public GameObject													DroppedJeep;

	void Awake () {
		Instance = this;
	}

	public void CleanupJeep () {
		if (DroppedJeep != null) {
			Destroy(DroppedJeep);
			DroppedJeep = null;
		}
	}
}

/*
 * Collects a ring when the current plane's rigidbody enters its trigger during a level: it counts
 * and saves the ring in analytics, turns off the ring's minimap marker by RingID, and destroys the
 * ring.
 */
using UnityEngine;

public class CollectableHandler : MonoBehaviour {
	public int															RingID {get; set;}

	void OnTriggerEnter (Collider Other) {
		// Touches outside the Ingame state, and touches by any other body, such as an inactive
		// plane or the motorcycle, are ignored.
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame
			|| Other.attachedRigidbody != FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody) {
			return;
		}

		SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected++;
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

		MinimapManager.Instance.SetMarkerState(MinimapManager.MarkerType.Collectable, MinimapManager.MarkerStates.Disabled, RingID, true);
		Destroy(gameObject);
	}
}

/*
 * Stores a waypoint's state and swaps its mesh material to the matching inactive, active or
 * collected material held by the FlightManager.
 */
using UnityEngine;

public class WaypointHandler : MonoBehaviour {
	private MeshRenderer														SelfMeshRenderer;

	public WaypointStates														WaypointState {get; private set;}
	public enum WaypointStates {
		Inactive,
		Active,
		Collected
	}

	void Awake() {
		Init();
	}

	private void Init() {
		SelfMeshRenderer = GetComponent<MeshRenderer>();
	}

	public void SetState(WaypointStates SelectedState) {
		// SetState can be called before Awake, so the renderer is fetched here if it is still
		// unset.
		if (SelfMeshRenderer == null) {
			Init();
		}

		WaypointState = SelectedState;

		switch (SelectedState) {
			case WaypointStates.Inactive:
				SelfMeshRenderer.material = FlightManager.Instance.InactiveWaypointMaterial;
				break;
			case WaypointStates.Active:
				SelfMeshRenderer.material = FlightManager.Instance.ActiveWaypointMaterial;
				break;
			case WaypointStates.Collected:
				SelfMeshRenderer.material = FlightManager.Instance.CollectedWaypointMaterial;
				break;
		}
	}
}

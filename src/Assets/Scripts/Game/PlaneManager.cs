/*
 * Keeps the list of plane descriptions and which plane is current. CurrentPlane is -1 until
 * SelectPlane is called with IsPlaneSelect false. Planes and FlightManager.FlightHandlerList are
 * both indexed by plane ID, so they must list the planes in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PlaneData {
	public string														PlaneName;
	public bool															IsSeaPlane;
	public GameObject													PlaneSelectObject;
}

public class PlaneManager : MonoBehaviour {
	public static PlaneManager											Instance;

	public List<PlaneData>												Planes							= new List<PlaneData>();

	public int															CurrentPlane {get; set;}

	void Awake () {
		Instance = this;
		CurrentPlane = -1;
	}

	// Shows the plane on the plane select screen, or makes it the one that flies
	public void SelectPlane (int PlaneID, bool IsPlaneSelect) {
		// Both modes first hide every preview, so at most one preview shows at a time.
		HideAllPlaneSelectPlanes();

		if (IsPlaneSelect) {
			Planes[PlaneID].PlaneSelectObject.SetActive(true);
			return;
		}

		CurrentPlane = PlaneID;
		for (int i = 0; i < FlightManager.Instance.FlightHandlerList.Count; i++) {
			// Only the chosen plane stays active; the other planes are deactivated.
			FlightManager.Instance.FlightHandlerList[i].gameObject.SetActive(i == PlaneID);
		}
	}

	public void HideAllPlaneSelectPlanes () {
		foreach (PlaneData CurPlane in Planes) {
			CurPlane.PlaneSelectObject.SetActive(false);
		}
	}
}

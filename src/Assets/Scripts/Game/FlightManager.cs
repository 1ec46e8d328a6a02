/*
 * Tracks flight state for whichever plane PlaneManager.CurrentPlane picks out of
 * FlightHandlerList. While the level state is Ingame, Update adds to the level time and measures
 * the plane's altitude every frame. StartLevel needs LoadedLevelPrefab and a selected plane. It
 * moves that plane to the spawn point, resets the per-level flags, saves the play count, and only
 * then switches the level state to Ingame. ResetPlane stops control and deactivates every plane,
 * so a plane has to be selected again afterwards.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlightManager : MonoBehaviour {
	public static FlightManager											Instance;

	public List<FlightHandler>											FlightHandlerList				= new List<FlightHandler>();

	public Material														InactiveWaypointMaterial;
	public Material														ActiveWaypointMaterial;
	public Material														CollectedWaypointMaterial;

	public LayerMask													GroundLayers;
	/// <summary>
	/// Both altitudes are measured against this height; the water box built for the map has its top
	/// at y 0.
	/// </summary>
	public float														SeaLevel						= 0;
	public float														OnGroundAltitude				= 2;

	public LevelDataHandler												LoadedLevelPrefab {get; set;}

	public bool															IsControllable {get; set;}
	public bool															IsEngineStarted {get; set;}
	public bool															IsOnGround {get; set;}
	public bool															HasMadeValidLandingTouchDown {get; set;}

	public float														TotalTimeInLevel {get; private set;}
	public float														Altitude {get; private set;}

	void Awake () {
		Instance = this;
	}

	void Update () {
		// CurrentPlane starts at -1, so a plane must be selected before the state becomes Ingame,
		// or the list index below throws.
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) {
			return;
		}

		TotalTimeInLevel += Time.deltaTime;

		RaycastHit HitBelow;
		Vector3 PlanePosition = FlightHandlerList[PlaneManager.Instance.CurrentPlane].CachedPlanePosition;
		// The ray reaches 100000 units down and also hits trigger colliders on the ground layers.
		// If nothing is hit, for example past the map's edge, the height above SeaLevel is used
		// instead. A plane at y 120 over ground whose top is at y 20 gets an altitude of 100.
		Altitude = Physics.Raycast(PlanePosition, Vector3.down, out HitBelow, 100000, GroundLayers, QueryTriggerInteraction.Collide) ? HitBelow.distance : GetPublicFixedAltitude();
		// With the default of 2, any altitude of 2 or less counts as touching down.
		IsOnGround = Altitude <= OnGroundAltitude;
	}

	// Height above what lies below the plane
	public float GetPublicAltitude () {
		return Altitude;
	}

	// Height above sea level
	public float GetPublicFixedAltitude () {
		return FlightHandlerList[PlaneManager.Instance.CurrentPlane].CachedPlanePosition.y - SeaLevel;
	}

	public void StartLevel () {
		FlightHandler CurPlane = FlightHandlerList[PlaneManager.Instance.CurrentPlane];
		// This throws if LoadedLevelPrefab was not set first.
		CurPlane.transform.position = LoadedLevelPrefab.SelectedSpawnPoint.position;
		CurPlane.transform.rotation = LoadedLevelPrefab.SelectedSpawnPoint.rotation;
		// The velocity is cleared so the plane doesn't carry speed from its last flight into the
		// new spawn.
		CurPlane.SelfRigidbody.velocity = Vector3.zero;

		TotalTimeInLevel = 0;
		HasMadeValidLandingTouchDown = false;
		IsEngineStarted = true;
		IsControllable = true;

		SaveDataManager.Instance.PlayerAnalytics.TotalPlays++;
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

		LevelManager.Instance.SetLevelState(LevelManager.PlayerLevelStates.Ingame);
	}

	public void ResetPlane () {
		IsControllable = false;
		IsEngineStarted = false;

		// Every plane is deactivated, including the current one, so PlaneManager.SelectPlane has
		// to run before the next StartLevel.
		foreach (FlightHandler CurPlane in FlightHandlerList) {
			CurPlane.SelfRigidbody.velocity = Vector3.zero;
			CurPlane.gameObject.SetActive(false);
		}
	}
}

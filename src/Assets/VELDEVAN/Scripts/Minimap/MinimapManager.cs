/*
 * Draws markers on a minimap widget as UISprites placed around the current plane. Markers are kept
 * in one list per MarkerType, and a marker's ID is its index in that list, so IDs hold until
 * ClearAllMarkers empties the lists. Destroying a sprite through SetMarkerState leaves its slot in
 * place, and Update then skips it. Each Ingame frame, Update maps every live marker's world offset
 * to map units, hides off-screen markers or pins them to the edge, and sets their sprite and
 * rotation.
 */
using UnityEngine;
using System.Collections.Generic;

public class MinimapManager : MonoBehaviour
{
	public static MinimapManager Instance;

	// The minimap shows 100 * ZoomLevel world units from its centre to its edge, as MinimapCamera does
	public float ZoomLevel = 10.0f;
	public UIWidget MinimapWidget;

	public enum MarkerType
	{
		Waypoint,
		Collectable
	}

	public enum MarkerStates
	{
		Visible,
		Hidden,
		Disabled
	}

	public enum MarkerSprites
	{
		Waypoint,
		DefaultOffScreen,
		GoldRing
	}

	// One storage for each MarkerType
	List<MarkerStorage> Markers = new List<MarkerStorage>();

	void Awake()
	{
		Instance = this;
		// (int)Type finds its own list only while MarkerType stays numbered 0, 1, ... without
		// gaps.
		foreach (MarkerType Type in System.Enum.GetValues(typeof(MarkerType)))
		{
			Markers.Add(new MarkerStorage());
		}
	}

	public int CreateMarker(MarkerType Type, Vector3 Location, Vector3 Scale, Color MarkerColor, bool AlwaysVisible, bool RotateAway, bool RotateAwayOffScreen,
		MarkerStates State, MarkerSprites Sprite, MarkerSprites OffScreenSprite)
	{
		GameObject MarkerObj = new GameObject(Type + " Marker");
		MarkerObj.transform.parent = MinimapWidget.transform;
		MarkerObj.transform.localScale = Scale;
		UISprite MarkerSprite = MarkerObj.AddComponent<UISprite>();
		MarkerSprite.spriteName = Sprite.ToString();
		MarkerSprite.color = MarkerColor;

		Markers[(int)Type].Data.Add(new MarkerData(MarkerObj, Location, Scale, MarkerColor, AlwaysVisible, RotateAway, RotateAwayOffScreen, State, Sprite, OffScreenSprite, MarkerSprite));
		return Markers[(int)Type].Data.Count - 1;
	}

	public void CreateMarkerPool(MarkerType Type, int Count, List<Vector3> Locations, MarkerSprites Sprite)
	{
		for (int i = 0; i < Count; i++)
		{
			// Locations needs at least Count entries. Pooled markers are white, unit-scaled and
			// Visible, and are hidden rather than pinned when off screen.
			CreateMarker(Type, Locations[i], Vector3.one, Color.white, false, false, false, MarkerStates.Visible, Sprite, MarkerSprites.DefaultOffScreen);
		}
	}

	public void SetMarkerState(MarkerType Type, MarkerStates State, int ID, bool DestroySprite)
	{
		MarkerData CurMarker = Markers[(int)Type].Data[ID];
		CurMarker.State = State;
		if (DestroySprite && CurMarker.Obj != null)
		{
			Destroy(CurMarker.Obj);
			CurMarker.Obj = null;
			CurMarker.CachedSprite = null;
		}
	}

	public void ClearAllMarkers()
	{
		foreach (MarkerStorage CurStorage in Markers)
		{
			foreach (MarkerData CurMarker in CurStorage.Data)
			{
				if (CurMarker.Obj != null)
				{
					Destroy(CurMarker.Obj);
				}
			}
			CurStorage.Data.Clear();
		}
	}

	void Update()
	{
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame)
		{
			return;
		}

		FlightHandler CurPlane = FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane];
		float MapRadius = MinimapWidget.height / 2.0f;
		// For example, a widget 200 high gives a MapRadius of 100. At ZoomLevel 10 that is 100 /
		// 1000 = 0.1 map units per world unit, so the edge is 1000 world units away.
		float UnitsPerWorldUnit = MapRadius / (100.0f * ZoomLevel);
		Quaternion MapRotation = (MinimapCamera.Instance != null && MinimapCamera.Instance.DoRotate) ? Quaternion.Euler(0, -CurPlane.transform.eulerAngles.y, 0) : Quaternion.identity;

		foreach (MarkerStorage CurStorage in Markers)
		{
			foreach (MarkerData CurMarker in CurStorage.Data)
			{
				if (CurMarker.Obj == null)
				{
					continue;
				}
				bool IsShown = CurMarker.State == MarkerStates.Visible || (CurMarker.State == MarkerStates.Hidden && CurMarker.AlwaysVisible);

				Vector3 Offset = MapRotation * (CurMarker.Location - CurPlane.CachedPlanePosition);
				Vector3 MapPosition = new Vector3(Offset.x, Offset.z, 0) * UnitsPerWorldUnit;
				// Off screen is judged on a square of half-size MapRadius, using the larger of |x|
				// and |y|; the widget's width is not used.
				float EdgeDistance = Mathf.Max(Mathf.Abs(MapPosition.x), Mathf.Abs(MapPosition.y));
				bool IsOffScreen = EdgeDistance > MapRadius;

				if (IsOffScreen && !CurMarker.AlwaysVisible)
				{
					IsShown = false;
				}
				CurMarker.Obj.SetActive(IsShown);
				if (!IsShown)
				{
					continue;
				}

				if (IsOffScreen)
				{
					// Pinning keeps the direction: (150, 50) with a MapRadius of 100 is scaled by
					// 100 / 150 to (100, 33.3), which lies on the right edge.
					MapPosition *= MapRadius / EdgeDistance;
				}
				CurMarker.Obj.transform.localPosition = MapPosition;
				CurMarker.CachedSprite.spriteName = (IsOffScreen ? CurMarker.OffScreenSprite : CurMarker.Sprite).ToString();
				bool DoRotateAway = IsOffScreen ? CurMarker.RotateAwayOffScreen : CurMarker.RotateAway;
				// Rotating by the angle to the marker less 90 degrees turns the sprite's up axis
				// away from the map centre, towards the marker.
				CurMarker.Obj.transform.localRotation = DoRotateAway ? Quaternion.Euler(0, 0, Mathf.Atan2(MapPosition.y, MapPosition.x) * Mathf.Rad2Deg - 90.0f) : Quaternion.identity;
			}
		}
	}
}

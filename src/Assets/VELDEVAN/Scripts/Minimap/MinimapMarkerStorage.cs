/*
 * Plain data holders for minimap markers. MarkerStorage keeps a list of MarkerData, each bundling
 * a marker's object, placement, color, visibility and rotation flags, state, sprite choices and a
 * cached UISprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class MarkerStorage
{
	public List<MarkerData> Data = new List<MarkerData>();
}

public class MarkerData
{
	public GameObject Obj;
	public Vector3 Location;
	public Vector3 Scale;
	public Color Color;
	public bool RotateAway;
	public bool RotateAwayOffScreen;
	public bool AlwaysVisible;
	public MinimapManager.MarkerStates State;
	public MinimapManager.MarkerSprites OffScreenSprite;
	public MinimapManager.MarkerSprites Sprite;
	public UISprite CachedSprite;

	/// <summary>
	/// Copies each argument to the field with the same name minus the In prefix. The parameters put
	/// AlwaysVisible before the rotate flags and Sprite before OffScreenSprite, unlike the field
	/// order, so callers must follow the parameter order.
	/// </summary>
	public MarkerData(GameObject InObj, Vector3 InLocation, Vector3 InScale, Color InColor, bool InAlwaysVisible, bool InRotateAway, bool InRotateAwayOffScreen, 
		MinimapManager.MarkerStates InState, MinimapManager.MarkerSprites InSprite, MinimapManager.MarkerSprites InOffScreenSprite, UISprite InCachedSprite)
	{
		Obj = InObj;
		Location = InLocation;
		Scale = InScale;
		Color = InColor;
		AlwaysVisible = InAlwaysVisible;
		RotateAway = InRotateAway;
		RotateAwayOffScreen = InRotateAwayOffScreen;
		State = InState;
		Sprite = InSprite;
		OffScreenSprite = InOffScreenSprite;
		CachedSprite = InCachedSprite;
	}
}

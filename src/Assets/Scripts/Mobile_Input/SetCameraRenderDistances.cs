/*
 * Applies per-layer cull distances to the camera on this object, using a list of layer ID and
 * distance pairs.
 */
using UnityEngine;
using System.Collections.Generic;

public class SetCameraRenderDistances : MonoBehaviour {
	public List<LayerMaskRenderDistanceOverride>		LayerMaskData					= new List<LayerMaskRenderDistanceOverride>();
	private Camera										SelfCamera;

	void Awake () {
		SelfCamera = GetComponent<Camera>();

		if (SelfCamera == null) {
			Debug.Log("Camera is null!");
			return;
		}

		// Unity expects one entry per layer (32), and layers left at 0 use the camera's far clip
		// plane.
		float[] LayerValues = new float[32];

		for (int i = 0; i < LayerMaskData.Count; i++) {
			// A repeated LayerID keeps the last distance given, and an ID outside 0..31 throws.
			LayerValues[LayerMaskData[i].LayerID] = LayerMaskData[i].ViewDistance;
		}

		SelfCamera.layerCullDistances = LayerValues;
	}
}
[System.Serializable]
public class LayerMaskRenderDistanceOverride {
	public int					LayerID;

	public float				ViewDistance;
}

/*
 * Fakes lighting by setting the shader float _Lighting on a list of materials and remembers the
 * last value set. The component also runs in the editor, but it only publishes the static Instance
 * while playing. Awake resets every listed material to full light (1).
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class UnlitManager : MonoBehaviour {
    public static UnlitManager Instance;

	public List<Material>												UnlitFakeLightingMats	= new List<Material>();

    private float                                                       _CurLightLevel;
    public float CurLightLevel {
		get {return _CurLightLevel;}
		private set {_CurLightLevel = value;}
    }

    void Awake () {
        if (Application.isPlaying) {
            Instance = this;
        }

        SetLightLevels(1);
    }

    public void SetLightLevels(float Lighting) {
		CurLightLevel = Lighting;

		// An empty list only logs a warning, and null entries are skipped.
		if (UnlitFakeLightingMats.Count > 0) {
			foreach(Material MatSource in UnlitFakeLightingMats) {
				if (MatSource != null) {
					MatSource.SetFloat("_Lighting", Lighting);
				}
			}
		} else {
			Debug.LogWarning("Attempt to set light levels failed because no lighting materials are set!", gameObject);
		}
    }
}

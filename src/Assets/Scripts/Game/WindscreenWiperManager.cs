/*
 * Sweeps a set of wiper objects from rest to -90 degrees about local Z and back, repeating after
 * an idle interval. RotationSpeed is how fast RotationPercentage moves between 0 and 1 per second,
 * and a speed of 0 stops all updates. RotationInterval is the pause between sweeps.
 * TargetPercentage marks the outward stroke, and TimeSinceLastClean counts idle time after each
 * return. Rest rotations are captured in Awake and restored on each enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class WindscreenWiperManager : MonoBehaviour {
    public static WindscreenWiperManager                            Instance;

    public List<GameObject>   WindScreenWipers = new List<GameObject>();
	private List<Quaternion>										InitWiperRotations					= new List<Quaternion>();

    private float                                                   _RotationSpeed;
    public float RotationSpeed {
        get {return _RotationSpeed;}
        set {_RotationSpeed = value; }
    }
    private float													_RotationInterval;
    public float RotationInterval {
        get {return _RotationInterval;}
        set {_RotationInterval = value; }
    }

    private float                                                   RotationPercentage                  = 0;
    private float                                                   TargetPercentage                    = 0;

    private float                                                   TimeSinceLastClean                  = 0;


    // Use this for initialization
    void Awake () {
        for (int i = 0; i < WindScreenWipers.Count; i++) {
            // Stored in the same order as WindScreenWipers so ResetWipers can restore them by
            // index.
            InitWiperRotations.Add(WindScreenWipers[i].transform.rotation);
        }
    }
	void OnEnable () {
        Instance = this;

        ResetWipers();
    }

    void OnDisable() {
        Instance = null;
    }

    private void ResetWipers () {
        SetWiperSpeed(0, 0);

        RotationPercentage = 0;
        TargetPercentage = 0;

		for (int i = 0; i < WindScreenWipers.Count; i++) {
			WindScreenWipers[i].transform.rotation = InitWiperRotations[i];
		}
    }
    public void SetWiperSpeed (float Rotation, float Interval) {
        RotationSpeed = Rotation;
        RotationInterval = Interval;
        // Starting the idle timer at the full interval means a non-zero interval triggers the
        // first sweep on the next Update instead of after a full wait.
        TimeSinceLastClean = RotationInterval;
    }
    void Update () {
        if (RotationSpeed <= 0) {
            return;
        }
        if (RotationPercentage > 0 || TargetPercentage > 0) {
            // Plays the sound at each end of the stroke: when leaving rest and when turning back
            // at 1.
            if (RotationPercentage == 0 || RotationPercentage == 1) {
                SoundManager.Instance.PlaySound(SoundManager.SoundList.Windscreen);
            }
            if (TargetPercentage >= 1) {
                // Example: at speed 2 each stroke takes about half a second.
                RotationPercentage += RotationSpeed * Time.deltaTime;
                if (RotationPercentage >= 1) {
                    RotationPercentage = 1;
                    TargetPercentage = 0;
                }
            } else {
                RotationPercentage -= RotationSpeed * Time.deltaTime;
                if (RotationPercentage <= 0) {
                    RotationPercentage = 0;
                    // Coming back to rest restarts the idle timer, so the next sweep waits
                    // RotationInterval seconds.
                    TimeSinceLastClean = 0;
                }
            }
            
            foreach (GameObject Wiper in WindScreenWipers) {
                Vector3 CurRotation = Wiper.transform.localRotation.eulerAngles;
                // Only Z is replaced, as an absolute local angle, and each wiper keeps its own X
                // and Y; 0.5 gives -45 degrees.
                Wiper.transform.localRotation = Quaternion.Euler(new Vector3(CurRotation.x, CurRotation.y, -(RotationPercentage * 90)));
            }
        } else if (RotationInterval > 0) {
            TimeSinceLastClean += Time.deltaTime;
            if (TimeSinceLastClean >= RotationInterval) {
                TargetPercentage = 1;
            }
        }
    }
}

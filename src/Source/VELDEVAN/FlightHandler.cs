/*
 * Caches the plane's position and speed each frame for other scripts to read. In FixedUpdate, and
 * only for the current plane while it is controllable with its engine started, it sets the
 * velocity along the nose to MaxSpeed times the throttle fraction.
 */
using UnityEngine;

public class FlightHandler : MonoBehaviour
{
	public Rigidbody SelfRigidbody;

	public float MaxSpeed = 250.0f;

	public Vector3 CachedPlanePosition { get; private set; }
	public float PlaneSpeed { get; private set; }

	void Update()
	{
		CachedPlanePosition = transform.position;
		PlaneSpeed = SelfRigidbody.velocity.magnitude;
	}

	void FixedUpdate()
	{
		if (PlaneManager.Instance.CurrentPlane < 0 || FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane] != this
			|| !FlightManager.Instance.IsControllable || !FlightManager.Instance.IsEngineStarted)
		{
			return;
		}

		// The throttle lever's position is read as a percent
		float Throttle = (Lever_2DNGUI.Instance != null) ? Mathf.Clamp01(Lever_2DNGUI.Instance.PercentMovement.y / 100.0f) : 0;
		SelfRigidbody.velocity = transform.forward * MaxSpeed * Throttle;
	}

	public float GetPitchDegrees()
	{
		float Pitch = transform.eulerAngles.x;
		// Maps Unity's 0 to 360 range to -180 to 180; for example, 350 becomes -10.
		return (Pitch > 180) ? Pitch - 360 : Pitch;
	}

	public float GetRollDegrees()
	{
		float Roll = transform.eulerAngles.z;
		return (Roll > 180) ? Roll - 360 : Roll;
	}
}

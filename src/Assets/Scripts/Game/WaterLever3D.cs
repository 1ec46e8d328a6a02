/*
 * Turns a 3D lever into an on/off water spray switch driven by NGUI click and drag events. Lever
 * travel is tracked as a distance from 0 to MoveDistance, then mapped to PercentMovement and to a
 * tilt from 35 to -125 degrees. A click toggles the lever fully on or off, and a drag moves it
 * freely. Releasing a drag snaps the lever to the nearer end. Clicks and drag releases report
 * spraying only when the lever is fully up. A short cooldown after a click makes the drag events
 * that follow be ignored.
 */
using UnityEngine;

public class WaterLever3D : MonoBehaviour {
	public static WaterLever3D									Instance;

	public Camera												UI3DCamera;

	public GameObject											LeverObject;
	public float												MoveDistance						= 0.15f;
	private Vector2												CurPos								= Vector2.zero;
	public Vector2												PercentMovement						= Vector2.zero;

	private Vector2												DefaultPercent						= Vector2.zero;
	
	void Awake () {
		// The inspector's starting percentage is kept so ResetPosition can restore it on enable
		// and disable.
		DefaultPercent = PercentMovement;

		ResetPosition();
	}

	void OnEnable() {
		Instance = this;

		ResetPosition();
	}

	void OnDisable() {
		Instance = null;
		ResetPosition();
	}

	private float TouchCooldown;
	void Update () {
		if (TouchCooldown <= 0 || LeverObject == null) {
			return;
		}

		// Counts down in unscaled time, so the cooldown still runs out when the time scale is 0.
		TouchCooldown -= Time.unscaledDeltaTime;
	}

	private void NotifyWaterSprayChange () {
		WaterSprayerManager.Instance.SetWaterSpray(PercentMovement.y >= 1);
	}

	void OnClick () {
		// Flips between fully down (0) and fully up (1), passed as a percentage.
		SetPosition(new Vector2(0, (PercentMovement.y == 1) ? 0 : 1), true);
		// CurPos is synced to the new position so a later drag continues from it.
		CurPos = new Vector2(0, PercentMovement.y * MoveDistance);
		NotifyWaterSprayChange();
		TouchCooldown = 0.2f;
	}

	void OnDrag (Vector2 Movement) {
		if (TouchCooldown > 0) {
			return;
		}
		
		Vector3 ColliderTop = UI3DCamera.WorldToScreenPoint(new Vector3(0, GetComponent<Collider>().bounds.max.y, 0));
		Vector3 ColliderBottom = UI3DCamera.WorldToScreenPoint(new Vector3(0, GetComponent<Collider>().bounds.min.y, 0));
		
		// Converts drag pixels to lever distance using the collider's projected height, e.g.
		// MoveDistance 0.15 over a 300-pixel collider makes a 100-pixel drag add 0.05.
		CurPos += new Vector2(0, Movement.y * (MoveDistance / (ColliderTop.y - ColliderBottom.y)));

		SetPosition(CurPos);
	}

	void OnDragEnd () {
		if (TouchCooldown > 0) {
			return;
		}

		// With MoveDistance 0.15, any position at or above 0.075 snaps up and turns spraying on.
		if (CurPos.y >= MoveDistance / 2) {
			CurPos = new Vector2(0, MoveDistance);
			SetPosition(CurPos);
		} else {
			CurPos = Vector2.zero;
			SetPosition(CurPos);
		}

		NotifyWaterSprayChange();
	}

	public void ResetPosition () {
		CurPos = new Vector2(0, DefaultPercent.y * MoveDistance);
		SetPosition(CurPos);
	}

	public void SetPosition (Vector2 Position, bool IsPercentage=false) {
		if (IsPercentage) {
			Position = new Vector2(0, Position.y * MoveDistance);
		}

		// Example: 0.3 with MoveDistance 0.15 clamps to 0.15, which gives 100% and a -125 degree
		// tilt.
		Position = new Vector2(0, Mathf.Clamp(Position.y, 0, MoveDistance));
		PercentMovement = new Vector2(0, Position.y / MoveDistance);
		LeverObject.transform.localRotation = Quaternion.Euler(new Vector3(Mathf.Lerp(35, -125, PercentMovement.y), 0, 0));
	}
}

using UnityEngine;
using System.Collections;

public class WaterSprayHandler : MonoBehaviour {
	public LayerMask				AllowsLayers;
	[HideInInspector]
	public bool IsAboveFire {get; private set;}

	public float					MaxFireRaycastDist				= 10000;

	private int						ActiveFireID					= -1;

	void FixedUpdate () {
		RaycastHit HitForward;

		//Changed from raycast to spherecast for better hitbox accuracy
		if (Physics.SphereCast(transform.position, 50f, Vector3.down, out HitForward, MaxFireRaycastDist, AllowsLayers, QueryTriggerInteraction.Collide)) {
			IsAboveFire = true;

			// The last matching spawn index wins; if none matches, ActiveFireID keeps its previous
			// value.
			for (int i = 0; i < FireManager.Instance.PossibleFireSpawns.Count; i++) {
				if (HitForward.collider.gameObject == FireManager.Instance.PossibleFireSpawns[i]) {
					ActiveFireID = i;
				}
			}
		} else {
			IsAboveFire = false;
			ActiveFireID = -1;
		}
	}

	void Update() {
		if (WaterSprayerManager.Instance.IsSpraying && IsAboveFire && ActiveFireID >= 0) {
			StartCoroutine(ConfirmFireOut(ActiveFireID));
		}
	}

	/// <summary>
	/// The ID is captured at start, so later FixedUpdate changes don't affect this call.
	/// </summary>
	IEnumerator ConfirmFireOut(int ActiveFireID) {
		//I wanted to give a little delay to prevent the player seeing the fire disappear straight away. I feel that this gives a good effect.
		yield return new WaitForSeconds(FlightManager.Instance.Altitude / 25 * Time.deltaTime);

		FireManager.Instance.FirePutOut(ActiveFireID);
		yield break;
	}
}

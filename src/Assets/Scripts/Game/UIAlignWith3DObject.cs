/*
 * Moves this UI element over a target transform using NGUI overlay positioning, then zeroes its
 * local Z.
 */
using UnityEngine;

public class UIAlignWith3DObject : MonoBehaviour {
	public	Transform				TargetTransform;

	public void UpdateOverlayTransform () {
		if (TargetTransform != null) {
			NGUIMath.OverlayPosition(transform, TargetTransform);
		}

		// Z is reset even when there is no target.
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0);
	}
}

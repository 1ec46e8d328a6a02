/*
 * Stretches a lever bar from its anchor target's vertical midpoint toward a throttle position, and
 * scales the throttle bar by distance from the middle. Below 0.5, the bar spans from Position
 * (plus 5) up to the midpoint. At or above 0.5, it spans from the midpoint up to Position (minus
 * 5).
 */
using UnityEngine;

public class ThrottleLeverBarHandler : MonoBehaviour {
    private UIWidget        SelfLeverBar;
    public UIWidget         ThrottleBar;

	// Use this for initialization
	void Awake () {
        SelfLeverBar = GetComponent<UIWidget>();
	}
	
    public void UpdateLeverAnchors (float Position) {
        if (Position < 0.5f) {
            SelfLeverBar.bottomAnchor.relative = Position;
            SelfLeverBar.bottomAnchor.absolute = 5;

            SelfLeverBar.topAnchor.relative = 0.5f;
            SelfLeverBar.topAnchor.absolute = 0;
        } else {
            SelfLeverBar.topAnchor.relative = Position;
            SelfLeverBar.topAnchor.absolute = -5;

            SelfLeverBar.bottomAnchor.relative = 0.5f;
            SelfLeverBar.bottomAnchor.absolute = 0;
        }

		// Scale is 1 at positions 0 and 1 and peaks at 1.25 at 0.5; e.g. 0.25 gives 1.125.
		ThrottleBar.cachedTransform.localScale = Vector3.one + Vector3.one * (Mathf.Abs((Mathf.Abs((Position - 0.5f) % 1) - 0.5f)) * 0.5f);

		// Applies the new anchor values right away instead of waiting for NGUI's next anchor
		// update.
		SelfLeverBar.ResetAndUpdateAnchors();
    }
}

/*
 * Slides an anchored NGUI widget in from one screen edge using its position tween. The first play
 * runs Init, which reads the widget's sides and the root panel's sides in root space. Init sets
 * the tween start just past the chosen edge and the tween end at the widget's current local
 * position. The widget is kept at alpha 0 while enabled and is only shown once a tween has been
 * started.
 */
using UnityEngine;
using System.Collections;

public class UIAnchorAdjustPositionTween : MonoBehaviour {
	
	public ScreenEdges					TweenInEdge;
	public enum ScreenEdges {
		Left,
		Right,
		Top,
		Bottom
	}
    public UIWidget                     SelfWidget;
    public TweenPosition                SelfPosTween;

    private bool                        HasInitCompleted;

    void Awake () {
        SelfWidget.alpha = (isActiveAndEnabled) ? 0 : 1;
    }

    void OnEnable() {
        SelfWidget.alpha = 0;
    }

    void OnDisable() {
        SelfWidget.alpha = 0;
    }

    void Init () {
        // Anchors are refreshed first so that width, height and sides match the current layout.
        SelfWidget.ResetAndUpdateAnchors();

        int SelfWidth = SelfWidget.width;
        int SelfHeight = SelfWidget.height;

        GameObject RootUI = NGUITools.GetRoot(gameObject);

        // NGUI's GetSides returns left, top, right and bottom in that order, and the switch below
        // indexes them as 0 to 3.
        Vector3[] SelfWidgetSides = SelfWidget.GetSides(RootUI.transform);
        Vector3[] ScreenSides = RootUI.GetComponent<UIPanel>().GetSides(RootUI.transform);

        float DistanceFromEdgeToAdjust = 0;

        switch (TweenInEdge) {
            case ScreenEdges.Left:
                // Example, where local and root space match: screen left -480, widget left -400
                // and width 200 at local x -300 give -80 and from.x = -300 - 80 - 200 = -580, so
                // the widget's right edge starts on the screen's left edge.
                DistanceFromEdgeToAdjust = ScreenSides[0].x - SelfWidgetSides[0].x;
                SelfPosTween.from = new Vector2(Mathf.RoundToInt(transform.localPosition.x + DistanceFromEdgeToAdjust - SelfWidth), Mathf.RoundToInt(transform.localPosition.y));
                break;
            case ScreenEdges.Top:
                DistanceFromEdgeToAdjust = ScreenSides[1].y - SelfWidgetSides[1].y;
                SelfPosTween.from = new Vector2(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y + DistanceFromEdgeToAdjust + SelfHeight));
                break;
            case ScreenEdges.Right:
                DistanceFromEdgeToAdjust = ScreenSides[2].x - SelfWidgetSides[2].x;
                SelfPosTween.from = new Vector2(Mathf.RoundToInt(transform.localPosition.x + DistanceFromEdgeToAdjust + SelfWidth), Mathf.RoundToInt(transform.localPosition.y));
                break;
            case ScreenEdges.Bottom:
                DistanceFromEdgeToAdjust = ScreenSides[3].y - SelfWidgetSides[3].y;
                SelfPosTween.from = new Vector2(Mathf.RoundToInt(transform.localPosition.x), Mathf.RoundToInt(transform.localPosition.y + DistanceFromEdgeToAdjust - SelfHeight));
                break;
        }

        // The end point is the anchored resting position, so a forward play lands the widget
        // exactly where the layout put it.
        SelfPosTween.to = transform.localPosition;
        // Rewinds the tween to its start so the first forward play begins off screen.
        SelfPosTween.ResetToBeginning();

        HasInitCompleted = true;
    }
    void Update() {
        
    }

    public void PlayTween (bool PlayForward = true) {
        // Playing goes through a coroutine because the first call has to wait a frame after Init.
        StartCoroutine(PlayTweenCoroutine(PlayForward));
    }

    public IEnumerator PlayTweenCoroutine (bool PlayForward = true) {
        

        if (!HasInitCompleted) {
            Init();

            //Wait to make sure the anchors are processed first otherwise the init will be in the wrong positions
            yield return new WaitForEndOfFrame();
        }

        if (PlayForward) {
            SelfPosTween.PlayForward();
        } else {
            SelfPosTween.PlayReverse();
        }

        // Alpha is raised only after the tween has started, so the widget does not flash at its
        // resting spot.
        SelfWidget.alpha = 1;
    }
}

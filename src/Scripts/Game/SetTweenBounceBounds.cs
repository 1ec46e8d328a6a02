/*
 * Sets up a position tween for a widget anchored to a parent widget. UpdateBounds anchors and
 * measures the widget with a bottom-left pivot. It then writes tween endpoints on one axis from
 * that position plus half the widget's size, and switches the pivot back to center. PlayTween only
 * plays forward, so UpdateBounds needs to have run first for the endpoints to be set.
 */
using UnityEngine;

public class SetTweenBounceBounds : MonoBehaviour {
    public UIWidget                     ParentWidget;
    public TweenPosition                PositionTween;
    public Orientation                  SetOrientation;
    public enum Orientation {
        Horizontal,
        Vertical,
    }
    public UIWidget                     SelfWidget;
    private float                       OrigPosition;

    public void PlayTween() {
        PositionTween.PlayForward();
	}

    public void UpdateBounds () {
        SelfWidget.pivot = UIWidget.Pivot.BottomLeft;
        // Relative values 0 for left and bottom and 1 for right and top stretch the widget over
        // the whole parent, with zero offsets.
        SelfWidget.SetAnchor(ParentWidget.cachedGameObject, 0, 0, 0, 0, 1, 0, 1, 0);
        SelfWidget.ResetAndUpdateAnchors();
		
        switch(SetOrientation) {
            case Orientation.Horizontal:
                OrigPosition = SelfWidget.cachedTransform.localPosition.x;                
                // The start uses the absolute value, so a negative sum starts on the opposite
                // side, e.g. position -100 and width 80 give from 60 and to -60.
                PositionTween.from = new Vector3(Mathf.Abs(OrigPosition + SelfWidget.width / 2f), 0);
                PositionTween.to = new Vector3(OrigPosition + SelfWidget.width / 2f, 0);
                break;
            case Orientation.Vertical:
                OrigPosition = SelfWidget.cachedTransform.localPosition.y;  
                PositionTween.from = new Vector3(0, Mathf.Abs(OrigPosition + SelfWidget.height / 2f));
                PositionTween.to = new Vector3(0, OrigPosition + SelfWidget.height / 2f);
                break;
        }

        SelfWidget.pivot = UIWidget.Pivot.Center;
    }
}

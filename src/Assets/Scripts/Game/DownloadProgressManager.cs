/*
 * Shows download progress by joining the text set with SetPrependString to the rounded percent;
 * for example, "Map" and 0.456 give "Map (46%)". SetDownloadProgressState shows or hides the whole
 * bar.
 */
using UnityEngine;

public class DownloadProgressManager : MonoBehaviour {
	public static DownloadProgressManager								Instance;

	public GameObject													ProgressObject;
	public UILabel														ProgressLabel;

	private string														PrependString					= string.Empty;

	void Awake () {
		Instance = this;
	}

	public void SetDownloadProgressState (bool State) {
		ProgressObject.SetActive(State);
	}

	public void SetPrependString (string Text) {
		PrependString = Text;
	}

	public void UpdateProgress (float Progress) {
		ProgressLabel.text = PrependString + " (" + Mathf.RoundToInt(Progress * 100.0f) + "%)";
	}
}

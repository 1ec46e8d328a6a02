/*
 * Runs one of two HD map actions from OnClick, chosen by CurrentButtonAction.
 */
using UnityEngine;

public class MenuButtonHandler : MonoBehaviour {
	public enum ButtonAction {
		DownloadHDMap,
		RemoveHDMap
	}
	public ButtonAction													CurrentButtonAction;

	void OnClick () {
		switch (CurrentButtonAction) {
			case ButtonAction.DownloadHDMap:
				MapChunkManager.Instance.DownloadHDMap();
				break;
			case ButtonAction.RemoveHDMap:
				// ClearCache drops every cached download, not only the HD map. The flag and the
				// analytics record are then cleared, only the analytics data is saved, and the
				// button is refreshed.
				Caching.ClearCache();
				MapChunkManager.Instance.IsHDMapAvailable = false;
				SaveDataManager.Instance.PlayerAnalytics.HasDownloadedHDMap = false;
				SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
				SetHDMapButtonState.Instance.UpdateState();
				break;
		}
	}
}

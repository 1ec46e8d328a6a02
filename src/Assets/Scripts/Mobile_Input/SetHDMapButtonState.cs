/*
 * Switches a menu button between removing and downloading an HD map, depending on whether
 * MapChunkManager reports the HD map as available. UpdateState sets the label, icon, colour and
 * button action together. It runs on each enable and can be called through the static Instance.
 */
using UnityEngine;

public class SetHDMapButtonState : MonoBehaviour {
	public static SetHDMapButtonState			Instance;

    public UILabel                              SelfLabel;
    public UISprite                             SelfSprite;

    public MenuButtonHandler                    SelfButtonHandler;

    void Awake() {
		Instance = this;
	}

    void OnEnable() {
       
        UpdateState();
    }

    public void UpdateState() {
        if (MapChunkManager.Instance.IsHDMapAvailable) {
            // NGUI colour tags: [RRGGBB] starts a colour and [-] ends it.
            SelfLabel.text = "Remove HD Map\n[FFAA00](Revert to standard)[-]";
            SelfSprite.spriteName = "Delete-104";
            SelfSprite.color = new Color(0.772f, 0.239f, 0.239f);
            SelfButtonHandler.CurrentButtonAction = MenuButtonHandler.ButtonAction.RemoveHDMap;
        } else {
            SelfLabel.text = "Download HD map\n[44DD44](free)[-] [FFAA00](95 MB)[-]";
            SelfSprite.spriteName = "Downloading Updates-104";
            SelfSprite.color = new Color(0.321f, 0.772f, 0.239f);
            SelfButtonHandler.CurrentButtonAction = MenuButtonHandler.ButtonAction.DownloadHDMap;
        }
    }
}

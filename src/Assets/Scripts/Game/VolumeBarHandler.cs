/*
 * Binds an NGUI scroll bar to either the music volume or the sound-effects volume. On enable it
 * loads the saved value into the bar. After that, OnVolumeChanged pushes the bar's value to the
 * GameManager.
 */
using UnityEngine;

public class VolumeBarHandler : MonoBehaviour {
    public VolumeBarMode                SelectedMode = VolumeBarMode.Music;

    public enum VolumeBarMode {
        Music,
        SFX,
    }

    private UIScrollBar                 SelfBar;
    /// <summary>
    /// Stays false until OnEnable has loaded the saved value, so a change callback raised while the
    /// bar is set for the first time returns early.
    /// </summary>
    private bool                        HasSettingsLoaded;

    // Use this for initialization
    void Awake () {
        // The scroll bar must be on the same object; it is fetched here, before OnEnable uses it.
        SelfBar = GetComponent<UIScrollBar>();
    }
    void OnEnable () {
        //update the volume
        switch(SelectedMode) {
            case VolumeBarMode.Music:
                SelfBar.value = SaveDataManager.Instance.PlayerSettings.SoundMusicVolume;
                break;
            case VolumeBarMode.SFX:
                SelfBar.value = SaveDataManager.Instance.PlayerSettings.SoundEffectsVolume;
                break;
        }

        HasSettingsLoaded = true;
    }

    public void OnVolumeChanged() {
        if (!HasSettingsLoaded) {
            return;
        }

        switch(SelectedMode) {
            case VolumeBarMode.Music:
                GameManager.Instance.SetSoundMusicVolume(SelfBar.value);
                break;
            case VolumeBarMode.SFX:
                GameManager.Instance.SetSoundEffectsVolume(SelfBar.value);
                break;
        }        
    }
}

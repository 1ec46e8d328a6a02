/*
 * Holds game-wide state: the control mode, pause, and the interstitial flag. Its volume setters
 * write each change to the settings and save it at once; SoundManager reads those settings every
 * frame, so a new volume is heard on the next frame. Start initialises the map chunks and starts
 * the looping menu music. UpdateControlsIngame shows at most one control group, and only in the
 * Ingame state.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public static GameManager											Instance;

	public enum ControlModes {
		None,
		Joystick,
		Accelerometer
	}
	public ControlModes													ActiveControlMode				= ControlModes.None;

	public enum QualityLevels {
		Low,
		Mid,
		High
	}

	public bool															InterstitialWanted {get; set;}
	public bool															IsPaused {get; private set;}

	public GameObject													TopBar;
	public GameObject													JoystickControls;
	public GameObject													AccelerometerControls;

	void Awake () {
		Instance = this;
	}

	void Start () {
		MapChunkManager.Instance.Init();
		SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuMusic, 1.0f, 1.0f, true);
	}

	public void TogglePause (bool State) {
		IsPaused = State;
		// Time scale 0 freezes scaled time. SoundManager fades use unscaled time, so they keep
		// running while the game is paused.
		Time.timeScale = State ? 0 : 1;
	}

	public void SetSoundMusicVolume (float Volume) {
		SaveDataManager.Instance.PlayerSettings.SoundMusicVolume = Volume;
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
	}

	public void SetSoundEffectsVolume (float Volume) {
		SaveDataManager.Instance.PlayerSettings.SoundEffectsVolume = Volume;
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
	}

	public void SetTopBarState (bool State) {
		TopBar.SetActive(State);
	}

	public void UpdateControlsIngame () {
		bool IsIngame = LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame;
		// Outside Ingame, or with the mode set to None, both control groups are hidden.
		JoystickControls.SetActive(IsIngame && ActiveControlMode == ControlModes.Joystick);
		AccelerometerControls.SetActive(IsIngame && ActiveControlMode == ControlModes.Accelerometer);
	}
}

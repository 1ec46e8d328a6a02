/*
 * Gives each SoundList entry its own AudioSource. Parallel lists hold each sound's current volume,
 * target volume, fade speed and stop-when-silent flag, all indexed by the enum's int value.
 * PlaySound sets the volume at once and cancels any fade, while the two fade methods only set a
 * target and a speed. Every frame, Update moves fading volumes toward their targets in unscaled
 * time and applies the saved music or effects volume to each source.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour {
	public static SoundManager											Instance;

	public enum SoundList {
		MenuMusic,
		WaterSpray,
		Thunder1,
		Thunder2,
		Windscreen,
		PullUpWarn,
		FireAlarm,
		ClockAlarm,
		Alarm1,
		Alarm2,
		TerrainWarn
	}

	public float														DefaultFadeSpeed				= 1.0f;

	private List<AudioSource>											Sources							= new List<AudioSource>();
	private List<float>													CurVolumes						= new List<float>();
	private List<float>													TargetVolumes					= new List<float>();
	private List<float>													FadeSpeeds						= new List<float>();
	private List<bool>													StopWhenSilent					= new List<bool>();

	void Awake () {
		Instance = this;

		// One entry is added to every list per enum value, in enum order, so (int)Sound is a valid
		// index into all five lists.
		foreach (SoundList Sound in System.Enum.GetValues(typeof(SoundList))) {
			AudioSource NewSource = gameObject.AddComponent<AudioSource>();
			Sources.Add(NewSource);
			CurVolumes.Add(0);
			TargetVolumes.Add(0);
			FadeSpeeds.Add(0);
			StopWhenSilent.Add(false);
		}
	}

	public void PlaySound (SoundList Sound, float Volume = 1.0f, float Pitch = 1.0f, bool Loop = false) {
		int ID = (int)Sound;
		CurVolumes[ID] = Volume;
		// A speed of 0 cancels any fade in progress on this sound.
		FadeSpeeds[ID] = 0;
		Sources[ID].pitch = Pitch;
		Sources[ID].loop = Loop;
		Sources[ID].volume = Volume * GetVolumeSetting(Sound);
		Sources[ID].Play();
	}

	public void StopSound (SoundList Sound) {
		FadeSpeeds[(int)Sound] = 0;
		Sources[(int)Sound].Stop();
	}

	public void FadeInAudio (SoundList Sound, float Volume, float Speed, bool Loop) {
		int ID = (int)Sound;
		// A sound that is already playing fades from its current volume; only a stopped sound
		// restarts from 0.
		if (!Sources[ID].isPlaying) {
			CurVolumes[ID] = 0;
			Sources[ID].loop = Loop;
			Sources[ID].Play();
		}
		TargetVolumes[ID] = Volume;
		FadeSpeeds[ID] = Speed;
	}

	public void FadeOutAudio (SoundList Sound, bool StopWhenSilentAfter) {
		int ID = (int)Sound;
		TargetVolumes[ID] = 0;
		// Fade-outs always use DefaultFadeSpeed; at 1, a sound at volume 1 goes silent in about
		// one second.
		FadeSpeeds[ID] = DefaultFadeSpeed;
		StopWhenSilent[ID] = StopWhenSilentAfter;
	}

	float GetVolumeSetting (SoundList Sound) {
		// Only MenuMusic follows the music volume; every other sound follows the effects volume.
		return (Sound == SoundList.MenuMusic) ? SaveDataManager.Instance.PlayerSettings.SoundMusicVolume : SaveDataManager.Instance.PlayerSettings.SoundEffectsVolume;
	}

	void Update () {
		for (int i = 0; i < Sources.Count; i++) {
			// A speed of 0 means no fade is running, but the volume below is still applied again.
			if (FadeSpeeds[i] > 0) {
				CurVolumes[i] = Mathf.MoveTowards(CurVolumes[i], TargetVolumes[i], FadeSpeeds[i] * Time.unscaledDeltaTime);
				if (CurVolumes[i] == TargetVolumes[i]) {
					FadeSpeeds[i] = 0;
					// A fade that ends at silence stops the source only if FadeOutAudio asked for
					// it.
					if (TargetVolumes[i] <= 0 && StopWhenSilent[i]) {
						Sources[i].Stop();
					}
				}
			}
			// This line applies a changed volume setting on the next frame, even to sounds that
			// aren't fading.
			Sources[i].volume = CurVolumes[i] * GetVolumeSetting((SoundList)i);
		}
	}
}

/*
 * Controls the rain particles, the skybox material for the time of day, and random thunder and
 * lightning in heavy rain. SetWeather stores the rain strength, toggles and scales the two rain
 * emitters, and picks a skybox. While the strength is at least 0.6, Update rolls for a lightning
 * strike every frame. Each strike restarts a coroutine that ramps LightningStage up and down twice
 * and then turns lightning emission off. A strike may also play one of two thunder sounds, limited
 * by a cooldown.
 */
using UnityEngine;
using System.Collections;

public class WeatherManager : MonoBehaviour {
    public static WeatherManager                                    Instance;

    public ParticleSystem                                           RainWorld;
	public ParticleSystem											RainSplashController;
    public ParticleSystem                                           Lightning;

    public Renderer                                                 SkyBox;

    public Material                                                 MorningMaterial;
    public Material                                                 DayMaterial;
    public Material                                                 AlmostNightMaterial;
    public Material                                                 NightMaterial;

    private bool                                                    LightningUpwards                    = true;
    private float                                                   LightningStage;
    /// <summary>
    /// Counts how often LightningStage has reached 1 in the current strike; the strike ends after
    /// two peaks.
    /// </summary>
    private int 													NumCompleted;

    private float                                                   CurRainStrength;
    private float                                                   LightLevelStartOfThunder;

    private float                                                   ThunderCooldown;

    void Awake () {
        Instance = this;
    }

    private IEnumerator DoLightningStrike (float UpSpeed, float DownSpeed) {
        // Runs until both peaks are done and the stage is back at 0, and stops early if the level
        // leaves the in-game state.
        while ((LightningStage > 0 || LightningUpwards || NumCompleted < 2) && LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame) {
            // The stage rises by UpSpeed per second and falls by DownSpeed per second, clamped to
            // 0..1.
            LightningStage += ((LightningUpwards) ? UpSpeed : -DownSpeed) * Time.deltaTime;
            LightningStage = Mathf.Clamp(LightningStage, 0, 1);

            if (LightningStage >= 1) {
                LightningUpwards = false;
                NumCompleted++;
            }

            if (LightningStage <= 0 && NumCompleted < 2) {
                LightningUpwards = true;
            }

            yield return null;
        }

        Lightning.enableEmission = false;
    }

    void Update () {
        if (CurRainStrength >= 0.6f) {
            // Counts the cooldown down, stopping at 0.
            ThunderCooldown = (ThunderCooldown - Time.deltaTime <= 0) ? 0 : ThunderCooldown - Time.deltaTime;
            // Random.Range with a float bound returns a float, and only values under 0.5 round to
            // 0. At strength 1 the range is 0..200, about 1 in 400 frames; at 0.6 it is 0..280,
            // about 1 in 560.
            if (Mathf.RoundToInt(Random.Range(0, (1 + (1 - CurRainStrength)) * 200)) == 0) {
                //Thunder
                if (ThunderCooldown <= 0) {
                    // When thunder is ready, four strikes in five play Thunder1 with an 8 s
                    // cooldown, and the rest play Thunder2 with a 6 s cooldown.
                    if (Random.Range(0, 5) != 0) {
                        SoundManager.Instance.PlaySound(SoundManager.SoundList.Thunder1);
                        ThunderCooldown = 8;
                    } else {
                        SoundManager.Instance.PlaySound(SoundManager.SoundList.Thunder2);
                        ThunderCooldown = 6;
                    }
                }


                // The lightning resets and replays even while thunder is still cooling down.
                LightningStage =  0;

                LightningUpwards = true;

                NumCompleted = 0;

                Lightning.enableEmission = true;
                Lightning.Play();
                
                // Any running strike is stopped first so that only one coroutine drives
                // LightningStage.
                StopAllCoroutines();
                StartCoroutine(DoLightningStrike(Random.Range(15.0f, 25.0f), Random.Range(0.5f, 7.0f)));
            }
        }
    }

    public void SetWeather (float PercentDay, bool isRaining=false, float rainStrength=0) {
        CurRainStrength = rainStrength;

        RainWorld.enableEmission = isRaining;
		RainSplashController.enableEmission = isRaining;

		if (isRaining) {
			// Emission rates are per second: strength 0.5 gives 1000 rain and 25 splash particles.
			RainWorld.emissionRate = rainStrength * 2000;
			RainSplashController.emissionRate = rainStrength * 50;
		}

        // At 1 and above the sky is day, from 0.6 it is morning, from 0.3 almost night, and below
        // that night; e.g. 0.75 picks the morning material.
        if (PercentDay >= 1.0f) {
            SkyBox.material = DayMaterial;
        } else if (PercentDay >= 0.6f) {
            SkyBox.material = MorningMaterial;
        } else if (PercentDay >= 0.3f) {
            SkyBox.material = AlmostNightMaterial;
        } else {
            SkyBox.material = NightMaterial;
        }
    }
}

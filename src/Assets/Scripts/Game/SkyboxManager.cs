/*
 * Turns the wanted time of day and weather into a daylight share and a rain strength by looking
 * them up in two tables. It then pushes those values to WeatherManager, UnlitManager and, if
 * present, the wipers. Awake records the starting values, and ReSetTime restores them and applies
 * them again.
 */
using UnityEngine;

public class SkyboxManager : MonoBehaviour {
	public static SkyboxManager											Instance;

	public LevelManager.TimeOfDay										WantedTimeOfDay					= LevelManager.TimeOfDay.Midday;
	public LevelManager.WeatherStates									WantedWeather					= LevelManager.WeatherStates.Sunny;

	// Share of daylight for each LevelManager.TimeOfDay, and rain strength for each LevelManager.WeatherStates
	private float[]														PercentDayByTime				= {0.6f, 1.0f, 0.8f, 0.3f, 0.1f};
	/// <summary>
	/// The enum's int value is the index, so the enums must not have more values than these five
	/// and seven entries. A strength of 0 means no rain.
	/// </summary>
	private float[]														RainStrengthByWeather			= {0, 0, 0, 0.2f, 0.4f, 0.55f, 1.0f};

	private LevelManager.TimeOfDay										StartTimeOfDay;
	private LevelManager.WeatherStates									StartWeather;

	void Awake () {
		Instance = this;
		StartTimeOfDay = WantedTimeOfDay;
		StartWeather = WantedWeather;
	}

	public void SetTimeAsWanted () {
		float PercentDay = PercentDayByTime[(int)WantedTimeOfDay];
		float RainStrength = RainStrengthByWeather[(int)WantedWeather];
		bool IsRaining = RainStrength > 0;

		WeatherManager.Instance.SetWeather(PercentDay, IsRaining, RainStrength);
		UnlitManager.Instance.SetLightLevels(PercentDay);

		if (WindscreenWiperManager.Instance != null) {
			// Wipers run only in rain. The second value falls as rain strength rises; for example,
			// 0.4 gives 3.0 - 0.8 = 2.2, and 1.0 gives 1.0.
			WindscreenWiperManager.Instance.SetWiperSpeed(IsRaining ? 2.0f : 0, IsRaining ? 3.0f - (2.0f * RainStrength) : 0);
		}
	}

	public void ReSetTime () {
		WantedTimeOfDay = StartTimeOfDay;
		WantedWeather = StartWeather;
		SetTimeAsWanted();
	}
}

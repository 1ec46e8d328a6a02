/*
 * On each enable, writes the saved total play time, play count and crash count into its label.
 */
using UnityEngine;

public class DisplayPlayerStats : MonoBehaviour
{
	UILabel SelfUILabel;

    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}

    private void OnEnable()
	{
		AnalyticsStore PlayerAnalytics = SaveDataManager.Instance.PlayerAnalytics;
		
		// TotalPlayTime is treated as seconds and split into days, hours mod 24 and minutes mod
		// 60; for example 90061 seconds shows 1d 1h 1m.
		int PlayMins = Mathf.FloorToInt(PlayerAnalytics.TotalPlayTime / 60f % 60f);
		int PlayHours = Mathf.FloorToInt(PlayerAnalytics.TotalPlayTime / 60f / 60f % 24f);
		int PlayDays = Mathf.FloorToInt(PlayerAnalytics.TotalPlayTime / 60f / 60f / 24f);
		
		string FinalMessage = string.Empty;
		
		FinalMessage += "[4BAC4E]Play Time:[-] " + PlayDays + "d " + PlayHours + "h " + PlayMins + "m\n";
		FinalMessage += "[4BAC4E]Total Plays:[-] " + PlayerAnalytics.TotalPlays + "\n";
		FinalMessage += "[4BAC4E]Crashes:[-] " + PlayerAnalytics.TotalCrashes;
		
		SelfUILabel.text = FinalMessage;
	}
}

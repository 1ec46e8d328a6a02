/*
 * While in game, shows two altitude values from the flight manager each frame, each to one decimal
 * place with FT, the second in parentheses.
 */
using UnityEngine;

public class DisplayDistance : MonoBehaviour
{
	UILabel SelfUILabel;
	
    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}
	
    private void Update()
	{
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

		SelfUILabel.text = FlightManager.Instance.GetPublicAltitude().ToString("F1") + "FT (" + FlightManager.Instance.GetPublicFixedAltitude().ToString("F1") + "FT)";
	}
}

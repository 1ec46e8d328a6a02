/*
 * While in game, shows the current plane's roll in whole degrees with a degree sign, refreshed
 * every frame.
 */
using UnityEngine;

public class DisplayCurrentZAngle : MonoBehaviour
{
	UILabel SelfUILabel;
	
    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}

    private void Update()
	{
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

		SelfUILabel.text = Mathf.RoundToInt(FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].GetRollDegrees()) + "°";
	}
}

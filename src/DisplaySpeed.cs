/*
 * While the level is in game, shows one character of the current plane's rounded speed,
 * zero-padded to three places. SelfDigit picks the position, so three copies can form a readout.
 */
using UnityEngine;

public class DisplaySpeed : MonoBehaviour
{
	UILabel SelfUILabel;
	
	public enum SpeedLabelDigit
	{
		First,
		Second,
		Third
	}
	public SpeedLabelDigit SelfDigit;
	
    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
		
		// Without a label the object is removed, so Update never runs against a missing component.
		if (!SelfUILabel)
		{
			Debug.LogWarning("Missing UILabel for altitude display!", gameObject);
			Destroy(gameObject);
		}
	}

    private void Update()
	{
		if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

		string SpeedUpdate = Mathf.RoundToInt(FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].PlaneSpeed).ToString();
		
		// Pads to at least three characters, for example 7 becomes 007 and 45 becomes 045. A speed
		// of four or more digits keeps them all, so 1234 shows 1, 2 and 3.
		SpeedUpdate = (SpeedUpdate.Length < 1 ? "000" : (SpeedUpdate.Length < 2 ? "00" : (SpeedUpdate.Length < 3 ? "0" : string.Empty))) + SpeedUpdate;
		
		if (SpeedUpdate.Length > (int)SelfDigit)
		{
			SelfUILabel.text = SpeedUpdate[(int)SelfDigit].ToString();
		}
		else
		{
			SelfUILabel.text = "0";
		}
	}
}

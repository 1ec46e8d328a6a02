/*
 * Sets its label to a short failure headline for the given reason. A static Instance, set by the
 * latest Awake, gives callers access.
 */
using UnityEngine;

public class DisplayShortFailureReason : MonoBehaviour
{
	UILabel SelfUILabel;
	
	public static DisplayShortFailureReason Instance;

    private void Awake()
	{
		Instance = this;
		SelfUILabel = GetComponent<UILabel>();
	}

    public void SetShortFailReason(LevelManager.FailureReason FailReason)
	{
		switch (FailReason)
		{
		case LevelManager.FailureReason.Crashed :
			SelfUILabel.text = "Crashed!";
			break;
	
		case LevelManager.FailureReason.TimeUp :
			SelfUILabel.text = "Ran out of time!";
			break;
	
		// Any reason besides Crashed and TimeUp gets the generic headline.
		default :
			SelfUILabel.text = "Failed!";
			break;
		}
	}
}

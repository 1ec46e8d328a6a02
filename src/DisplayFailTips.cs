/*
 * Fills its UILabel with a block of tips chosen by failure reason. A static Instance points at the
 * most recently awoken copy so other code can reach it without a reference.
 */
using UnityEngine;

public class DisplayFailTips : MonoBehaviour
{
	UILabel SelfUILabel;
	
	public static DisplayFailTips Instance;

    private void Awake()
	{
		// Each Awake overwrites Instance, so with several copies only the last one to wake is
		// reachable.
		Instance = this;
		SelfUILabel = GetComponent<UILabel>();
	}

    public void SetFailTipsReason(LevelManager.FailureReason FailReason)
	{
		// clear the text first
		SelfUILabel.text = string.Empty;
		
		// Crashed and the default branch build identical text, so every reason other than TimeUp
		// shows the crash tips. In each heading the bracketed hex code colours the text and [-]
		// ends that colour.
		switch (FailReason)
		{
		case LevelManager.FailureReason.Crashed :
			SelfUILabel.text += "[FFCA28]Crash Prevention Tips![-]\n";
			SelfUILabel.text += "- Lower the throttle early to slowly appropach the runway\n";
			SelfUILabel.text += "- The landing runway lights help judge your landing angle\n";
			SelfUILabel.text += "- Only Sea Planes can land on the water safely\n";
			// The last tip has no trailing newline, so the label does not end in an empty line.
			SelfUILabel.text += "- Lower your landing gear during flight for better control";
			break;
	
		case LevelManager.FailureReason.TimeUp :
			SelfUILabel.text += "[FFCA28]Time Management Tips![-]\n";
			SelfUILabel.text += "- Raise your throttle to maximum during flight\n";
			SelfUILabel.text += "- Don't make detours! Follow your GPS directly to the destination\n";
			SelfUILabel.text += "- The landing runway lights help judge your landing angle\n";
			SelfUILabel.text += "- Lower your landing gear during flight for better control";
			break;
			
		default :
			SelfUILabel.text += "[FFCA28]Crash Prevention Tips![-]\n";
			SelfUILabel.text += "- Lower the throttle early to slowly appropach the runway\n";
			SelfUILabel.text += "- The landing runway lights help judge your landing angle\n";
			SelfUILabel.text += "- Only Sea Planes can land on the water safely\n";
			SelfUILabel.text += "- Lower your landing gear during flight for better control";
			break;
		}
	}
}

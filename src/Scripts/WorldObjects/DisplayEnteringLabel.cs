/*
 * On each enable, shows the name of the first entry in the level list after a coloured prefix.
 */
using UnityEngine;

public class DisplayEnteringLabel : MonoBehaviour
{
	UILabel SelfUILabel;
	
    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}
	
    private void OnEnable()
	{
		SelfUILabel.text = "[4BAC4E]Entering[-] " + LevelManager.Instance.Levels[0].LevelName;
	}
}

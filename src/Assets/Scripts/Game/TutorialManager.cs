/*
 * Holds one TutorialsPaused flag, reached through Instance, that callers set and that
 * ResetTutorials clears back to false.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager										Instance;

	public bool															TutorialsPaused {get; private set;}

	void Awake () {
		Instance = this;
	}

	public void ResetTutorials () {
		TutorialsPaused = false;
	}

	public void SetTutorialsPaused (bool State) {
		TutorialsPaused = State;
	}
}

/*
 * Counts TimeRemaining down by each frame's deltaTime while the timer runs and the level is
 * Ingame; at zero it stops itself and calls LevelManager.OutOfTime once.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour {
	public static TimerManager											Instance;

	public float														TimeRemaining {get; set;}
	private bool														IsTimerRunning;

	void Awake () {
		Instance = this;
	}

	public void SetTimerRunning (bool State) {
		IsTimerRunning = State;
	}

	void Update () {
		if (!IsTimerRunning || LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) {
			return;
		}

		TimeRemaining -= Time.deltaTime;
		if (TimeRemaining <= 0) {
			TimeRemaining = 0;
			IsTimerRunning = false;
			LevelManager.Instance.OutOfTime();
		}
	}
}

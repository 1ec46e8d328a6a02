/*
 * Switches the UI screens by name. Each ScreenNames value is used as an index into Screens, so the
 * list order must match the enum and the list needs at least one entry per value.
 * CloseAllScreens(true) also hides objects that belong only in a level; OpenScreen closes with
 * false, so those objects stay as they are.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuScreenManager : MonoBehaviour {
	public static MenuScreenManager										Instance;

	public GameObject													MainMap;
	public List<GameObject>												IngameOnlyObjects				= new List<GameObject>();

	public enum ScreenNames {
		Loading,
		Ingame,
		ControlSelection,
		Fail
	}
	// One screen object for each entry of ScreenNames, in the same order
	public List<GameObject>												Screens							= new List<GameObject>();

	void Awake () {
		Instance = this;
	}

	public void OpenScreen (ScreenNames Screen, bool CloseOthers) {
		if (CloseOthers) {
			CloseAllScreens(false);
		}
		// If Screens is shorter than the enum, this index throws.
		Screens[(int)Screen].SetActive(true);
	}

	public void CloseScreen (ScreenNames Screen) {
		Screens[(int)Screen].SetActive(false);
	}

	public void CloseAllScreens (bool AlsoIngameOnlyObjects) {
		foreach (GameObject CurScreen in Screens) {
			CurScreen.SetActive(false);
		}
		if (AlsoIngameOnlyObjects) {
			foreach (GameObject CurIngameObj in IngameOnlyObjects) {
				CurIngameObj.SetActive(false);
			}
		}
	}
}

/*
 * Serializable level data in which each spawn airport pairs an object with a runway light mode and
 * colour. LevelDataHandler takes the spawn point whose index is LevelManager's
 * SelectedSpawnAirportID and activates that point's parent, so SpawnPoints must be ordered to
 * match those IDs.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpawnAirportData
{
	public GameObject Obj;
	public RunwayLightFlash.RunwayModes RunwayMode;
	public Color RunwayLightColor = Color.white;
}

[System.Serializable]
public class LevelData
{
	public string LevelName;
	public List<SpawnAirportData> SpawnAirports = new List<SpawnAirportData>();
}

public class LevelDataHandler : MonoBehaviour
{
	public List<Transform> SpawnPoints = new List<Transform>();
	public float TotalLevelTime = 300;
	public bool IsLevelTimed = true;

	public Transform SelectedSpawnPoint { get; private set; }

	public void SelectSpawnPoint()
	{
		SelectedSpawnPoint = SpawnPoints[LevelManager.Instance.SelectedSpawnAirportID];
		SelectedSpawnPoint.parent.gameObject.SetActive(true);
	}
}

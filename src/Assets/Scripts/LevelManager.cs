/*
 * Coordinates the level lifecycle as a scene-wide singleton reached through Instance.
 * PrepareMission starts the LoadMission coroutine, which shows the loading screen, waits for the
 * map and selects the plane. It then spawns collectable rings, sets up spawn airports and the
 * timer, opens the in-game screen and starts the flight. QuitLevel undoes that setup and returns
 * to the menu state, and RetryLevel chains QuitLevel and PrepareMission for the same plane.
 * LevelFailed acts only while ActiveLevelState is Ingame: it picks a score message, updates
 * analytics and opens the fail screen.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
	
	/// <summary>
	/// Assigned in Awake, so the last LevelManager to wake is the one every caller reaches,
	/// including this class's own methods.
	/// </summary>
	public static LevelManager Instance;
	
	public enum PlayerLevelStates
	{
		Menu,
		PlaneSelection,
		Loading,
		Ingame,
		Win,
		Fail
	}
	public PlayerLevelStates ActiveLevelState { get; private set; }

	/// <summary>
	/// LoadMission reads spawn airports only from Levels[0].
	/// </summary>
	public List<LevelData> Levels = new List<LevelData>();
	public List<string> PageNames = new List<string>();
	public int LevelsPerPage = 4;

	public int LastBriefLevel { get; set; }

	public int ActiveLevelStage { get; set; }

	public int LastDestinationAirportID { get; set; }

	public int SelectedSpawnAirportID { get; set; }

	public enum TimeOfDay
	{
		Morning,
		Midday,
		Afternoon,
		Dusk,
		Night
	}

	public enum WeatherStates
	{
		Sunny,
		Clear,
		Cloudy,
		MinRain,
		MidRain,
		HeavyRain,
		ThunderStorms
	}

	public bool DifficultyChangedDuringLevel { get; set; }

	public bool DebugUnlockAllLevels;
	public int DistanceFromDebug;

	public ProFlareBatch PrimaryProFlaresBatch;
	public ProFlareBatch MinimapProFlaresBatch;

	public LevelDataHandler CurLevelDataHandler;

	public bool CollectableEnabled;
	public GameObject RingsButton;
	public GameObject CollectableRing;
	/// <summary>
	/// Pool of candidate ring positions. RandomizeRingPositions replaces it with a shuffled and
	/// possibly shortened list, so its contents change each time a level loads with collectables
	/// on.
	/// </summary>
	public List<Vector3> CollectableRingPositions = new List<Vector3>();
	/// <summary>
	/// Rings spawned for the current level; QuitLevel destroys and clears them.
	/// </summary>
	public List<GameObject> CollectableRings = new List<GameObject>();
	GameObject RingContainer;
	public LayerMask RingCollisionLayers;
	/// <summary>
	/// Destroyed by CleanupStartingRings, but only while collectables are enabled.
	/// </summary>
	public List<GameObject> StartingCollectableRings = new List<GameObject>();
	/// <summary>
	/// Rings placed by the editor context-menu tools; CopyRingsFromScene matches them to
	/// CollectableRingPositions by index.
	/// </summary>
	public List<GameObject> DebugRingsInScene = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		// RingsButton must be assigned; the button is shown only when collectables are enabled.
		RingsButton.SetActive(CollectableEnabled);
	}

	public void SetLevelState(PlayerLevelStates NewLevelState)
	{
		// Background loading runs at low thread priority during play and at normal priority in
		// every other state. Only entering Ingame logs a screen view.
		if(NewLevelState == PlayerLevelStates.Ingame)
		{
			GoogleAnalytics.Instance.LogScreen("Ingame");
			Application.backgroundLoadingPriority = ThreadPriority.Low;
		}
		else
		{
			Application.backgroundLoadingPriority = ThreadPriority.Normal;
		}
		ActiveLevelState = NewLevelState;
	}

	/// <summary>
	/// Does nothing without a main map. Setting true makes every water collider a pass-through
	/// trigger, and false makes them solid. LoadMission passes true for any plane that is not a sea
	/// plane.
	/// </summary>
	public void SetWaterTriggerMode(bool IsTrigger)
	{
		if(!MenuScreenManager.Instance.MainMap)
		{
			return;
		}

		WaterReferences WaterRefer = MenuScreenManager.Instance.MainMap.GetComponent<WaterReferences>();
		if(WaterRefer != null)
		{
			foreach (BoxCollider CurWaterCollider in WaterRefer.WaterColliders)
			{
				CurWaterCollider.isTrigger = IsTrigger;
			}
		}
	}
	/// <summary>
	/// Tears the level down in place and returns to Menu state. It records play time, hides spawn
	/// airports, resets the plane, tutorials and markers, hides the map and in-game objects,
	/// destroys rings, removes the jeep and unpauses. It sets CurrentPlane to -1, so callers that
	/// need the plane must read it first.
	/// </summary>
	public void QuitLevel()
	{
		// Add play time
		#region Analytics

			SaveDataManager.Instance.PlayerAnalytics.TotalPlayTime += FlightManager.Instance.TotalTimeInLevel;
			SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

		#endregion

		// Disable all airport reels
		#region Disable Airport Reels

		for (int i = 0; i < Instance.CurLevelDataHandler.SpawnPoints.Count; i++)
		{
			if (Instance.CurLevelDataHandler.SpawnPoints[i] != null)
			{
				// Hides the object holding each spawn transform and skips empty slots.
				Instance.CurLevelDataHandler.SpawnPoints[i].parent.gameObject.SetActive(false);
			}
		}

		#endregion

		Instance.SetLevelState(PlayerLevelStates.Menu);
		MenuScreenManager.Instance.CloseScreen(MenuScreenManager.ScreenNames.Ingame);
		GameManager.Instance.UpdateControlsIngame();
		GameManager.Instance.SetTopBarState(true);
		
		
		PlaneManager.Instance.HideAllPlaneSelectPlanes();
		FlightManager.Instance.ResetPlane();

		TutorialManager.Instance.ResetTutorials();

		MinimapManager.Instance.ClearAllMarkers();
		
		PlaneManager.Instance.CurrentPlane = -1;

		SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuMusic, 1.0f, 1.0f, true);

		if(MenuScreenManager.Instance.MainMap != null)
		{
			MenuScreenManager.Instance.MainMap.SetActive(false);
		}

		List<GameObject> IngameObjects = MenuScreenManager.Instance.IngameOnlyObjects;
		foreach (GameObject CurIngameObj in IngameObjects)
		{
			if (CurIngameObj != null)
			{
				CurIngameObj.SetActive(false);
			}
		}

		if(CollectableRings.Count > 0)
		{
			for(int i = 0; i < CollectableRings.Count; i++)
			{
				if(CollectableRings[i] != null)
				{
					Destroy(CollectableRings[i]);
				}
			}
			CollectableRings.Clear();
		}

		CleanupStartingRings();
		// Remove jeep!
		JeepDropManager.Instance.CleanupJeep();

		GameManager.Instance.TogglePause(false);
	}
	public void RetryLevel()
	{
		// Read before QuitLevel, which resets CurrentPlane to -1.
		int LastPlaneID = PlaneManager.Instance.CurrentPlane;
		QuitLevel();
		// PrepareMission only starts the load coroutine, so SelectPlane and ReSetTime below run
		// before most of the loading happens.
		PrepareMission(LastPlaneID);
		PlaneManager.Instance.SelectPlane(LastPlaneID, true);
		SkyboxManager.Instance.ReSetTime();


		#region Analytics
			SaveDataManager.Instance.PlayerAnalytics.LastUsedPlaneID = LastPlaneID;
			SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
		#endregion
	}

	/// <summary>
	/// Editor tool that instantiates one ring per stored position under a shared container and
	/// tracks them in DebugRingsInScene for hand editing.
	/// </summary>
	[ContextMenu("Add Ring Positions to scene")]
	public void AddRingsToScene()
	{
		if(RingContainer == null)
		{
			RingContainer = new GameObject("Ring Container");
		}
		for(int i = 0; i < CollectableRingPositions.Count; i++)
		{
			DebugRingsInScene.Add((GameObject)Instantiate(CollectableRing, CollectableRingPositions[i], Quaternion.identity));
			DebugRingsInScene[DebugRingsInScene.Count - 1].transform.parent = RingContainer.transform;
		}
	}
	[ContextMenu("Copy Ring Positions from scene")]
	public void CopyRingsFromScene()
	{
		// Needs exactly one scene ring per stored position, or nothing is copied. Ring i
		// overwrites position i.
		if(DebugRingsInScene.Count != CollectableRingPositions.Count)
		{
			Debug.Log("Ring count does not match debug ring count in scene!");
			return;
		}
		for(int i = 0; i < DebugRingsInScene.Count; i++)
		{
			CollectableRingPositions[i] = DebugRingsInScene[i].transform.position;
		}
	}
	[ContextMenu("Remove Rings from scene")]
	public void RemoveRingsFromScene()
	{
		for(int i = 0; i < DebugRingsInScene.Count; i++)
		{
			DestroyImmediate(RingContainer);
			RingContainer = null;
		}
		DebugRingsInScene.Clear();
		if(RingContainer != null)
		{
			Destroy(RingContainer);
			RingContainer = null;
		}
	}

	[ContextMenu("Generate Random Ring Positions")]
	public void GenerateRandomRingPositions()
	{
		// Keeps drawing until 250 positions pass. The integer Random.Range excludes its upper
		// bound, so x and z fall in -30000..29999 and height in 100..1999, all whole numbers. A
		// candidate fails if a radius-10 sphere touches RingCollisionLayers, or if nothing in
		// those layers lies within 100000 units below it.
		CollectableRingPositions.Clear();
		for(int i = 0; i < 250; i++)
		{
			bool Failed = false;
			Vector3 ToTestPos = new Vector3(UnityEngine.Random.Range(-30000,30000), UnityEngine.Random.Range(100,2000), UnityEngine.Random.Range(-30000,30000));
			Failed = Physics.CheckSphere(ToTestPos, 10, RingCollisionLayers, QueryTriggerInteraction.Collide);
			if(Failed == false)
			{
				Failed = !Physics.Raycast(ToTestPos, Vector3.down, 100000, RingCollisionLayers, QueryTriggerInteraction.Collide);
			}
			if(Failed == false)
			{
				CollectableRingPositions.Add(ToTestPos);
			}
			if(Failed == true)
			{
				// Repeats this slot, so only accepted positions advance the count.
				i--;
			}
		}
	}
	/// <summary>
	/// Draws positions at random without replacement into a new list, then replaces the pool, so
	/// positions that are not picked are dropped. A negative LimitSorting shuffles all of them. For
	/// example, 250 positions with LimitSorting 70 leave 70 positions in random order.
	/// </summary>
	public void RandomizeRingPositions(int LimitSorting = -1)
	{
		List<Vector3> NewRingPositions = new List<Vector3>();
		int TotalCount = CollectableRingPositions.Count;
		for(int i = 0; i < (LimitSorting >= 0 ? LimitSorting : TotalCount); i++)
		{
			int RandomIndex = UnityEngine.Random.Range(0, CollectableRingPositions.Count);
			NewRingPositions.Add(CollectableRingPositions[RandomIndex]);
			CollectableRingPositions.RemoveAt(RandomIndex);
		}
		CollectableRingPositions = NewRingPositions;
	}

	public void CleanupStartingRings()
	{
		// Starting rings are left in place when collectables are disabled.
		if(!LevelManager.Instance.CollectableEnabled)
		{
			return;
		}
		for(int i = 0; i < StartingCollectableRings.Count; i++)
		{
			Destroy(StartingCollectableRings[i]);
		}
		StartingCollectableRings.Clear();
	}

	/// <summary>
	/// Sets the plane before loading so LoadMission can select it and check IsSeaPlane. It then
	/// fades out the menu music and starts loading as a coroutine.
	/// </summary>
	public void PrepareMission(int PlaneID)
	{
		PlaneManager.Instance.CurrentPlane = PlaneID;
		TutorialManager.Instance.ResetTutorials();
		SoundManager.Instance.FadeOutAudio(SoundManager.SoundList.MenuMusic, false);
		StartCoroutine(LoadMission());
	}

	IEnumerator LoadMission()
	{
		// Restores normal time first, because WaitForSeconds below runs on scaled time and a
		// timeScale of 0 would stall the load.
		Time.timeScale = 1;
		yield return new WaitForEndOfFrame();
		MenuScreenManager.Instance.OpenScreen (MenuScreenManager.ScreenNames.Loading, true);
		yield return new WaitForSeconds(1.5f);
		Instance.SetLevelState(PlayerLevelStates.Loading);

		// Show a pending interstitial
		if (GameManager.Instance.InterstitialWanted && AdMob_Manager.Instance.IntIsReady) {
			
			// A pending interstitial is requested while the loading screen is up, and only when
			// one is ready. The flag is then cleared so it is not requested again.
			AdMob_Manager.Instance.LoadInterstitial(true,true);

			GameManager.Instance.InterstitialWanted = false;
		}

		yield return new WaitForEndOfFrame();

		SkyboxManager.Instance.SetTimeAsWanted();

		// Wait for the map chunk to be ready
		while(!MapChunkManager.Instance.IsPreMapReady)
		{
			// Polls once per frame until the map chunks report ready; the main map is activated
			// only after that.
			yield return null;
		}
		MenuScreenManager.Instance.MainMap.SetActive(true);
		yield return new WaitForEndOfFrame();
		PlaneManager.Instance.SelectPlane(PlaneManager.Instance.CurrentPlane, false);
		yield return new WaitForEndOfFrame();

		List<GameObject> IngameObjects = MenuScreenManager.Instance.IngameOnlyObjects;
		foreach (GameObject CurIngameObj in IngameObjects)
		{
			if (CurIngameObj != null)
			{
				CurIngameObj.SetActive(true);
			}
			else
			{
				Debug.Log("MenuScreenManager has a null object in the IngameObjects list!");
			}
		}
		if(CollectableEnabled)
		{
			// Create rings
			RandomizeRingPositions(100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected);
			// The ring count is 100 minus the rings already collected. For example, 30 collected
			// gives 70 rings with RingID 0 to 69, placed at the first 70 shuffled positions and
			// mirrored by 70 minimap markers.
			if(RingContainer == null)
			{
				RingContainer = new GameObject("Ring Container");
			}
			for(int i = 0; i < 100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected; i++)
			{
				CollectableRings.Add((GameObject)Instantiate(CollectableRing, CollectableRingPositions[i], Quaternion.identity));
				CollectableRings[i].transform.parent = RingContainer.transform;
				CollectableRings[i].GetComponent<CollectableHandler>().RingID = i;
			}
			MinimapManager.Instance.CreateMarkerPool(MinimapManager.MarkerType.Collectable, 100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected, CollectableRingPositions, MinimapManager.MarkerSprites.GoldRing);
		}
		#region Setup spawn stuff

		// Get all spawn points for the level
		List<Transform> SpawnPositions = new List<Transform>();
		for (int i = 0; i < Levels[0].SpawnAirports.Count; i++)
		{
			// Every spawn airport and its runway marker start hidden. SpawnPositions keeps the
			// same index order as SpawnAirports.
			Levels[0].SpawnAirports[i].Obj.SetActive(false);
			Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().RunwayPos.gameObject.SetActive(false);
			// Reverse-mode runways spawn from the backward position; every other mode uses the
			// forward one.
			switch (Levels[0].SpawnAirports[i].RunwayMode)
			{
				case RunwayLightFlash.RunwayModes.Reverse:
					SpawnPositions.Add(Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().SpawnPosBkwd);
					break;
				default:
					SpawnPositions.Add(Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().SpawnPosFwd);
					break;
			}
			Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayLightFlash>().SetColor(Levels[0].SpawnAirports[i].RunwayLightColor);
			Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayLightFlash>().SetRunwayMode(Levels[0].SpawnAirports[i].RunwayMode);
		}
		CurLevelDataHandler.SpawnPoints = SpawnPositions;
		// Runs after SpawnPoints is replaced, so it picks from this level's points.
		CurLevelDataHandler.SelectSpawnPoint();

		FlightManager.Instance.LoadedLevelPrefab = CurLevelDataHandler;
		// The timer is always loaded with TotalLevelTime but runs only for timed levels.
		TimerManager.Instance.TimeRemaining = FlightManager.Instance.LoadedLevelPrefab.TotalLevelTime;
		if(FlightManager.Instance.LoadedLevelPrefab.IsLevelTimed)
		{
			TimerManager.Instance.SetTimerRunning(true);
		}
		else
		{
			TimerManager.Instance.SetTimerRunning(false);
		}
		// Sea planes get solid water colliders; every other plane gets trigger colliders.
		Instance.SetWaterTriggerMode(!PlaneManager.Instance.Planes[PlaneManager.Instance.CurrentPlane].IsSeaPlane);
		#endregion

		// An interstitial still wanted-visible at this point is cancelled and re-queued through
		// InterstitialWanted instead of being shown over the level.
		if(AdMob_Manager.Instance.IntWantedVisible)
		{
			GameManager.Instance.InterstitialWanted = true;
			AdMob_Manager.Instance.CancelInterstitial();
		}
		// Both flare batches are forced to refresh once the level's objects are in place.
		PrimaryProFlaresBatch.ForceRefresh(true);
		MinimapProFlaresBatch.ForceRefresh(true);
		yield return new WaitForEndOfFrame();
		MenuScreenManager.Instance.CloseAllScreens(false);
		MenuScreenManager.Instance.OpenScreen (MenuScreenManager.ScreenNames.Ingame, true);

		// The flight starts only after the in-game screen is open.
		FlightManager.Instance.StartLevel();

		// A player with no control mode, including after every third fail in LevelFailed, gets the
		// control-selection screen and the tutorials are paused.
		if(GameManager.Instance.ActiveControlMode == GameManager.ControlModes.None)
		{
			MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.ControlSelection, false);
			TutorialManager.Instance.SetTutorialsPaused(true);
		}
	}

	#region Analytics
		/// <summary>
		/// Incremented by LevelFailed and drives its every-third-fail rule.
		/// </summary>
		public int TotalFailsThisSession { get; set; }
	#endregion

	public enum FailureReason
	{
		Unknown,
		Crashed,
		TimeUp,
		OutOfBounds
	}

	/// <summary>
	/// Locks the controls, then reports a TimeUp fail.
	/// </summary>
	public void OutOfTime()
	{
		FlightManager.Instance.IsControllable = false;
		LevelFailed(LevelManager.FailureReason.TimeUp);
	}

	/// <summary>
	/// Runs only while Ingame. With ShowScreen false the state stays Ingame, and no top bar, fail
	/// screen, fail reason or tips are shown.
	/// </summary>
	public void LevelFailed(FailureReason FailReason = FailureReason.Unknown, bool ShowScreen = true)
	{
		if(Instance.ActiveLevelState != PlayerLevelStates.Ingame)
		{
			return;
		}

		// Analytics
		int TotalFiresPutOut = FireManager.Instance.TotalFiresPutOut;

		// The event label records the control mode (tilt or joystick) and whether a valid
		// touchdown was made. The failure reason is passed as the next argument.
		GoogleAnalytics.Instance.LogEvent("Level Failed", "(" + (GameManager.Instance.ActiveControlMode == GameManager.ControlModes.Accelerometer ? "tilt" : "joystick") + ") (" + (FlightManager.Instance.HasMadeValidLandingTouchDown ? "touchdown true" : "touchdown false") + ")", FailReason.ToString(), 0);
		// Set fail screen final score text
		string MessageToDisplay = string.Empty;
		// The integer Random.Range(0,3) yields 0, 1 or 2, so 2 falls to the default tone. Each
		// tone has tiers for fires put out: 0 or fewer, 1, 2, 3 to 5, and over 5. For example, 4
		// fires selects the 3-to-5 message.
		switch(UnityEngine.Random.Range(0,3))
		{
			case 0: // Strict
				if(TotalFiresPutOut <= 0)
				{
					MessageToDisplay = ("You put out.. " + TotalFiresPutOut + " fires? What happened pilot?!?");
				}
				else if(TotalFiresPutOut <= 1)
				{
					MessageToDisplay = ("You only managed to put out " + TotalFiresPutOut + " fire, you can do better pilot!");
				}
				else if(TotalFiresPutOut <= 2)
				{
					MessageToDisplay = ("Pretty good flying but I'm sure you could easily extinguish more than " + TotalFiresPutOut + " fires!");
				}
				else if(TotalFiresPutOut <= 5)
				{
					MessageToDisplay = ("Nice flying pilot! You successfully extinguished " + TotalFiresPutOut + " fires!");
				}
				else if(TotalFiresPutOut > 5)
				{
					MessageToDisplay = ("That was the greatest flying I've ever seen! " + TotalFiresPutOut + " fires extinguished!");
				}
				break;
			case 1: // Nice
				if(TotalFiresPutOut <= 0)
				{
					MessageToDisplay = ("You didn't even manage to extinguish a single fire! You scored " + TotalFiresPutOut + "!");
				}
				else if(TotalFiresPutOut <= 1)
				{
					MessageToDisplay = ("Pilot what happened? You only put out " + TotalFiresPutOut + " fire!");
				}
				else if(TotalFiresPutOut <= 2)
				{
					MessageToDisplay = ("Pilot you can manage more fires than that! You only extinguished " + TotalFiresPutOut + " fires!");
				}
				else if(TotalFiresPutOut <= 5)
				{
					MessageToDisplay = ("Nice flying pilot! You successfully extinguished " + TotalFiresPutOut + " fires!");
				}
				else if(TotalFiresPutOut > 5)
				{
					MessageToDisplay = ("Wow you were amazing pilot! You put out a total of " + TotalFiresPutOut + " fires!");
				}
				break;
			default: // Base
				if(TotalFiresPutOut <= 0)
				{
					MessageToDisplay = ("Boo! You extinguished " + TotalFiresPutOut + " fires..");
				}
				else if(TotalFiresPutOut <= 1)
				{
					MessageToDisplay = ("You only successfully managed to put out " + TotalFiresPutOut + " fire?");
				}
				else if(TotalFiresPutOut <= 2)
				{
					MessageToDisplay = ("Keep going pilot; there's more fires starting all over the island! You just extinguished " + TotalFiresPutOut + " fires!");
				}
				else if(TotalFiresPutOut <= 5)
				{
					MessageToDisplay = ("Great job pilot! " + TotalFiresPutOut + " fires successfully extinguished!");
				}
				else if(TotalFiresPutOut > 5)
				{
					MessageToDisplay = ("Excellent flight skills pilot! You extinguished " + TotalFiresPutOut + " fires!");
				}
				break;
		}

		MessageLogManager.Instance.AddMessage(MessageToDisplay, MessageLogManager.MessageType.Normal, true);

		MessagePopupHandler.Instance.SetValues("Final Score", MessageToDisplay, "Tap to continue!", true);

		if(ShowScreen)
		{
			GameManager.Instance.SetTopBarState(true);
		}

		SoundManager.Instance.StopSound(SoundManager.SoundList.PullUpWarn);
		SoundManager.Instance.StopSound(SoundManager.SoundList.FireAlarm);
		SoundManager.Instance.StopSound(SoundManager.SoundList.ClockAlarm);
		SoundManager.Instance.StopSound(SoundManager.SoundList.Alarm1);
		SoundManager.Instance.StopSound(SoundManager.SoundList.Alarm2);
		SoundManager.Instance.StopSound(SoundManager.SoundList.TerrainWarn);

		if(FlightManager.Instance != null)
		{
			FlightManager.Instance.IsControllable = false;
		}

		// Analytics
		TotalFailsThisSession++;
		SaveDataManager.Instance.PlayerAnalytics.TotalCrashes++;

		// Every third failure in the session (3, 6, 9...) clears the control mode, so the next
		// load asks for controls again, and queues an interstitial.
		if(TotalFailsThisSession > 0 && TotalFailsThisSession % 3 == 0)
		{
			GameManager.Instance.ActiveControlMode = GameManager.ControlModes.None;
			GameManager.Instance.InterstitialWanted = true;
		}
		if(ShowScreen)
		{
			Instance.SetLevelState(PlayerLevelStates.Fail);
		}

		if(ShowScreen)
		{
			MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.Fail, true);
		}

		// Save Analytics
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

		if(ShowScreen)
		{
			DisplayShortFailureReason.Instance.SetShortFailReason(FailReason);
			DisplayFailTips.Instance.SetFailTipsReason(FailReason);
		}
	}
}

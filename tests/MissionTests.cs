// Loading, the menu, a mission from start to quit, failing, the timer, fires and water.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static World;

public class MissionTests
{
	/// <summary>
	/// Tolerant of slow loading: the loop stops once LevelManager exists or after 300 steps,
	/// whichever comes first.
	/// </summary>
	[Fact]
	public void LoadingScreenRisesAndGivesWayToTheMenu()
	{
		Load();
		List<int> shown = new List<int>();
		for (int i = 0; i < 300 && Find("LevelManager") == null; i++)
		{
			Engine.Step();
			string text = Find("LoadingLabel")?.GetComponent<UILabel>().text;
			// Reads the number between '(' and '%': a label such as "Loading (42%)" splits into
			// "Loading ", "42" and ")", so index 1 gives 42.
			if (!string.IsNullOrEmpty(text)) shown.Add(int.Parse(text.Split('(', '%')[1]));
		}
		// Needs at least two readings that never go down and that rise overall from the first to
		// the last.
		Assert.True(shown.Count >= 2 && shown.SequenceEqual(shown.OrderBy(p => p)) && shown[0] < shown[^1]);
		Assert.Null(Find("LoadingScript"));
		Assert.NotNull(Find("GoogleAnalytics"));
		Assert.NotNull(Find("AdMob_Manager"));
		Assert.Contains(Logs, l => l.EndsWith("Analytics: started"));
		Assert.Contains(Logs, l => l.EndsWith("Ads: started"));

		// The console entry point is fed one line, and its output is captured to check how it
		// answers a command it does not recognise.
		StringWriter printed = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetIn(new StringReader("move LoadingLabel 1 x 3\n"));
		Console.SetOut(printed);
		// Console.Out is put back in finally so that a failing Main does not leave later output
		// going into the captured writer.
		try { Program.Main(); } finally { Console.SetOut(console); }
		Assert.Contains("Unknown command: move LoadingLabel 1 x 3", printed.ToString());
	}

	[Fact]
	public void MenuLoadsSettingsPlacesThePreloadMapAndPlaysMusic()
	{
		// The callback runs after the save folder is recreated and before the first scene, so the
		// menu starts with a stored music volume of 0.3.
		Start(() => Save(SaveDataManager.SaveDataTypes.SavedData_Settings, "<SoundMusicVolume>0.3</SoundMusicVolume>"));
		MapChunkManager chunks = MapChunkManager.Instance;
		Assert.True(chunks.IsPreMapReady);
		// The preload map shows up as 64 chunks in the LowQuality state.
		Assert.Equal(64, chunks.MapChunk.X.Sum(x => x.Y.Count(y => y.ChunkState == MapChunkDataStorageY.ChunkStates.LowQuality)));
		// Chunk X0 Y7 is one corner of the map; the test pins its clone name, its parent and its
		// position at (3675, 0, -3675).
		GameObject corner = chunks.MapChunk.X[0].Y[7].ChunkObject;
		Assert.Equal("PRELOAD X0 Y7(Clone)", corner.name);
		Assert.Equal(chunks.MapContainer.transform, corner.transform.parent);
		Assert.Equal(new Vector3(3675, 0, -3675), corner.transform.position);
		Assert.True(Sound(SoundManager.SoundList.MenuMusic).isPlaying);
		Assert.Equal(0.3f, Sound(SoundManager.SoundList.MenuMusic).volume, 3);
		// The stored volume also has to show on the first volume slider, not only on the music
		// source.
		Assert.Equal(0.3f, Get<UIScrollBar>("VolumeBarHandler0").value, 3);
	}

	[Fact]
	public void StartingAMissionSetsUpTheWorldForTheSelectedPlane()
	{
		Start();
		// The spawn airport is chosen before the mission starts, so Airport1 and SpawnPosBkwd1 are
		// used and Airport0 is never created.
		LevelManager.Instance.SelectedSpawnAirportID = 1;
		StartMission(1);
		Assert.Equal(1, PlaneManager.Instance.CurrentPlane);
		Assert.True(MenuScreenManager.Instance.MainMap.activeSelf);
		Assert.Equal(Find("SpawnPosBkwd1").transform.position, Plane.transform.position);
		Assert.NotNull(Find("Airport1"));
		Assert.Null(Find("Airport0"));
		Assert.Equal(Color.yellow, Get<Renderer>("LightHandler5").material.color);
		Assert.NotNull(Find("FireManager"));
		// A new mission has 300 seconds on the clock; precision 0 allows for the frame that ran
		// after the state became Ingame.
		Assert.Equal(300, TimerManager.Instance.TimeRemaining, 0);
		Assert.Equal(100, LevelManager.Instance.CollectableRings.Count);
		// Each of the 100 collectable rings gets one child on the minimap.
		Assert.Equal(100, Find("Minimap").transform.childCount);
		Assert.False(MenuScreenManager.Instance.MainMap.GetComponent<WaterReferences>().WaterColliders[0].isTrigger);
		Assert.NotNull(Find("Screen_Ingame"));
		Assert.Null(Find("Screen_Loading"));
		Assert.NotNull(Find("Screen_ControlSelection"));
		Assert.True(TutorialManager.Instance.TutorialsPaused);
		Assert.Equal(1, Get<ProFlareBatch>("ProFlares").Refreshes);
		Assert.Contains("<TotalPlays>1</TotalPlays>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
	}

	[Fact]
	public void QuitReturnsToTheMenuAndRetryFliesTheSamePlaneAgain()
	{
		Start();
		// A null entry in IngameOnlyObjects means that quitting has to cope with missing objects.
		MenuScreenManager.Instance.IngameOnlyObjects.Add(null);
		StartMission(0);
		Assert.True(MenuScreenManager.Instance.MainMap.GetComponent<WaterReferences>().WaterColliders[0].isTrigger);
		Run(2);
		LevelManager.Instance.LevelFailed();
		Send("LevelManager", "QuitLevel");
		Frames(1);
		Assert.Equal(LevelManager.PlayerLevelStates.Menu, State);
		Assert.True(SaveDataManager.Instance.PlayerAnalytics.TotalPlayTime >= 2);
		// Parsed with the invariant culture because the saved XML writes the value with a '.'
		// decimal point.
		Assert.True(float.Parse(Regex.Match(Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics), "<TotalPlayTime>(.*)</TotalPlayTime>").Groups[1].Value, CultureInfo.InvariantCulture) >= 2);
		Assert.Null(Find("Airport0"));
		Assert.Null(Find("Screen_Ingame"));
		Assert.Null(Find("Plane0"));
		Assert.Null(Find("MainMap"));
		Assert.Equal(-1, PlaneManager.Instance.CurrentPlane);
		Assert.Equal(0, MinimapManager.Instance.MinimapWidget.transform.childCount);
		Assert.Null(Find("CollectableRing(Clone)"));
		// Nothing was saved to settings in this test, so music goes back to full volume in the
		// menu.
		Assert.Equal(1, Sound(SoundManager.SoundList.MenuMusic).volume);
		Assert.Equal(1, Time.timeScale);

		// A second mission in the same session, this time with plane 1, to check that retry keeps
		// the chosen plane.
		StartMission(1);
		LevelManager.Instance.LevelFailed();
		Send("LevelManager", "RetryLevel");
		// Retry goes through loading again, so the test waits for the state rather than a fixed
		// time.
		RunUntil(() => State == LevelManager.PlayerLevelStates.Ingame);
		Assert.Equal(1, PlaneManager.Instance.CurrentPlane);
		Assert.NotNull(Find("Plane1"));
		Assert.Contains("<LastUsedPlaneID>1</LastUsedPlaneID>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
	}

	[Fact]
	public void FailingShowsTheScoreStopsAlarmsAndCountsTheCrash()
	{
		Start();
		// Uses the default plane 0.
		StartMission();
		SoundManager.Instance.PlaySound(SoundManager.SoundList.FireAlarm);
		FireManager.Instance.TotalFiresPutOut = 3;
		LevelManager.Instance.LevelFailed(LevelManager.FailureReason.Crashed);
		string score = Text("PopupMessage");
		// Three fires put out accepts either phrasing, and the same text must also be the last
		// entry in the message log.
		Assert.Contains(score, new[] { "Nice flying pilot! You successfully extinguished 3 fires!", "Great job pilot! 3 fires successfully extinguished!" });
		Assert.Equal(score, MessageLogManager.Instance.Messages.Last().Message);
		Assert.False(Sound(SoundManager.SoundList.FireAlarm).isPlaying);
		Assert.False(FlightManager.Instance.IsControllable);
		Assert.Equal(LevelManager.PlayerLevelStates.Fail, State);
		Assert.Contains("<TotalCrashes>1</TotalCrashes>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
		Assert.Equal("Crashed!", Text("DisplayShortFailureReason"));
		Assert.StartsWith("[FFCA28]Crash Prevention Tips![-]", Text("DisplayFailTips"));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void EveryThirdFailWantsAnInterstitialAndResetsTheControlMode()
	{
		Start();
		StartMission();
		// Each pass puts the state back to Ingame and the mode back to Joystick, so the pass
		// number alone decides the outcome: only pass 3 wants an interstitial and clears the
		// control mode.
		for (int fail = 1; fail <= 3; fail++)
		{
			GameManager.Instance.ActiveControlMode = GameManager.ControlModes.Joystick;
			LevelManager.Instance.SetLevelState(LevelManager.PlayerLevelStates.Ingame);
			LevelManager.Instance.LevelFailed();
			Assert.Equal(fail == 3, GameManager.Instance.InterstitialWanted);
			Assert.Equal(fail == 3 ? GameManager.ControlModes.None : GameManager.ControlModes.Joystick, GameManager.Instance.ActiveControlMode);
		}
		// The state is still Fail here, so the crash total stays at the 3 from the loop and this
		// fourth fail adds none.
		LevelManager.Instance.LevelFailed();
		Assert.Equal(3, SaveDataManager.Instance.PlayerAnalytics.TotalCrashes);
	}

	/// <summary>
	/// Fire counts 0, 1, 2 and 6 each pick their own set of three messages, and any one message of
	/// the set is accepted.
	/// </summary>
	[Theory]
	[InlineData(0, "You put out.. 0 fires? What happened pilot?!?", "You didn't even manage to extinguish a single fire! You scored 0!", "Boo! You extinguished 0 fires..")]
	[InlineData(1, "You only managed to put out 1 fire, you can do better pilot!", "Pilot what happened? You only put out 1 fire!", "You only successfully managed to put out 1 fire?")]
	[InlineData(2, "Pretty good flying but I'm sure you could easily extinguish more than 2 fires!", "Pilot you can manage more fires than that! You only extinguished 2 fires!", "Keep going pilot; there's more fires starting all over the island! You just extinguished 2 fires!")]
	[InlineData(6, "That was the greatest flying I've ever seen! 6 fires extinguished!", "Wow you were amazing pilot! You put out a total of 6 fires!", "Excellent flight skills pilot! You extinguished 6 fires!")]
	public void FailMessageFollowsTheFiresPutOut(int fires, string strict, string nice, string plain)
	{
		Start();
		StartMission();
		FireManager.Instance.TotalFiresPutOut = fires;
		// With the second argument false only the message appears: the state stays Ingame and no
		// fail screen opens.
		LevelManager.Instance.LevelFailed(LevelManager.FailureReason.OutOfBounds, false);
		Assert.Contains(Text("PopupMessage"), new[] { strict, nice, plain });
		Assert.Equal(LevelManager.PlayerLevelStates.Ingame, State);
		Assert.Null(Find("Screen_Fail"));
	}

	[Fact]
	public void TimerRunsDownInGameTimeThenFailsTheLevel()
	{
		Start();
		StartMission();
		TimerManager.Instance.TimeRemaining = 1;
		// While paused, two seconds of frames leave the timer at 1.
		GameManager.Instance.TogglePause(true);
		Run(2);
		Assert.Equal(1, TimerManager.Instance.TimeRemaining);
		GameManager.Instance.TogglePause(false);
		// After unpausing, 0.5 s takes the timer from 1 to 0.5; another 0.6 s runs it past zero
		// and fails the level with the time tips.
		Run(0.5f);
		Assert.Equal(0.5f, TimerManager.Instance.TimeRemaining, 2);
		Run(0.6f);
		Assert.Equal(LevelManager.PlayerLevelStates.Fail, State);
		Assert.Equal("Ran out of time!", Text("DisplayShortFailureReason"));
		Assert.StartsWith("[FFCA28]Time Management Tips![-]", Text("DisplayFailTips"));
	}

	[Fact]
	public void FiresStartOnScheduleWithMarkersAndMessages()
	{
		Start();
		StartMission();
		// At 9.8 s no fire is burning and the distance query returns -1; by 10.1 s exactly one
		// fire is burning.
		Run(9.8f);
		Assert.DoesNotContain(FireManager.Instance.PossibleFireSpawns, f => f.activeSelf);
		Assert.Equal(-1, FireManager.Instance.GetDistanceFromClosestFire());
		Run(0.3f);
		Assert.Single(FireManager.Instance.PossibleFireSpawns, f => f.activeSelf);
		Assert.Contains(Find("Waypoint Marker").GetComponent<UISprite>().spriteName, new[] { "Waypoint", "DefaultOffScreen" });
		Assert.Equal("FF0000", MessageLogManager.Instance.Messages.Last().HexColor);
		Vector3 plane = Plane.CachedPlanePosition;
		// Horizontal distance only: y is set to 0 on both sides, so the plane's height does not
		// count.
		float closest = FireManager.Instance.PossibleFireSpawns.Where(f => f.activeSelf).Min(f => Vector3.Distance(new Vector3(f.transform.position.x, 0, f.transform.position.z), new Vector3(plane.x, 0, plane.z)));
		Assert.Equal(closest, FireManager.Instance.GetDistanceFromClosestFire(), 1);
		// At 99.1 s there is still one fire and at 190.1 s there are two, which pins when the
		// second fire starts.
		Run(89);
		Assert.Single(FireManager.Instance.PossibleFireSpawns, f => f.activeSelf);
		Run(91);
		Assert.Equal(2, FireManager.Instance.PossibleFireSpawns.Count(f => f.activeSelf));
	}

	[Fact]
	public void FiresStopAtTheLimitAndNeedMoreSpawnsThanTheLimit()
	{
		Start();
		StartMission();
		// Five requests with the default limit leave only 3 fires burning.
		for (int i = 0; i < 5; i++) FireManager.Instance.ActivateNewFire();
		Assert.Equal(3, FireManager.Instance.PossibleFireSpawns.Count(f => f.activeSelf));
		// After one fire is put out, 2 remain; raising the limit to 4 does not add a fire, and the
		// refusal is logged.
		FireManager.Instance.FirePutOut(FireManager.Instance.PossibleFireSpawns.FindIndex(f => f.activeSelf));
		FireManager.Instance.MaxFiresAtOnce = 4;
		FireManager.Instance.ActivateNewFire();
		Assert.Equal(2, FireManager.Instance.PossibleFireSpawns.Count(f => f.activeSelf));
		Assert.Contains("Log: More max fires than possible fires to spawn! Cannot activate fire", Logs);
	}

	[Fact]
	public void WaterLeverSpraysDrainsAndShowsTheLevel()
	{
		Start();
		StartMission();
		// A click on the lever starts the spray, the spray particles and the spray sound.
		Send("WaterLever3D", "OnClick");
		WaterSprayerManager water = WaterSprayerManager.Instance;
		ParticleSystem spray = Get<ParticleSystem>("WaterSpray0");
		Assert.True(water.IsSpraying && spray.isPlaying && spray.emission.enabled);
		Assert.True(Sound(SoundManager.SoundList.WaterSpray).isPlaying);
		// Two seconds of spraying drain the tank from 1.0 to 0.9, and the label and bar show the
		// same level.
		Run(2);
		Assert.Equal(0.9f, water.WaterLevel, 2);
		Assert.Equal("WATER - 90%", Text("WaterLabelAdjust"));
		Assert.Equal(180, Get<UIWidget>("WaterBarAdjust").width);
		// A small downward drag moves the lever part way, and the spray is still on after the drag
		// ends.
		Send("WaterLever3D", "OnDrag", new Vector2(0, -10));
		Assert.InRange(WaterLever3D.Instance.PercentMovement.y, 0.5f, 0.99f);
		Send("WaterLever3D", "OnDragEnd");
		Assert.True(water.IsSpraying);
		Run(0.3f);
		// A click while spraying stops both the flag and the particles.
		Send("WaterLever3D", "OnClick");
		Assert.False(water.IsSpraying || spray.isPlaying);
		Run(0.3f);
		// A large upward drag puts the lever at full travel (1) and turns the spray back on.
		Send("WaterLever3D", "OnDrag", new Vector2(0, 150));
		Send("WaterLever3D", "OnDragEnd");
		Assert.True(water.IsSpraying);
		Assert.Equal(1, WaterLever3D.Instance.PercentMovement.y);
	}

	[Fact]
	public void RunningDryStopsTheSprayAndCollectingRefills()
	{
		Start();
		StartMission();
		WaterSprayerManager water = WaterSprayerManager.Instance;
		// At 0.01 the tank runs dry within one second, the spray stops, and a message and an
		// analytics event follow.
		water.WaterLevel = 0.01f;
		Send("WaterLever3D", "OnClick");
		Run(1);
		Assert.False(water.IsSpraying);
		Assert.False(Get<ParticleSystem>("WaterSpray0").isPlaying);
		Assert.Equal("Out of water! Skim or land on water to refill!", MessageLogManager.Instance.Messages.Last().Message);
		Assert.Single(Logs, l => l.Contains("Analytics event: Out of water"));
		// Turning the spray on again with an empty tank does not log a second out-of-water event.
		water.SetWaterSpray(true);
		Assert.Single(Logs, l => l.Contains("Analytics event: Out of water"));
		// Starting from empty, 10 units bring the level to 0.5 and post a message; the next 10
		// reach 1 and post no new message.
		water.CollectWater(10);
		Assert.Equal(0.5f, water.WaterLevel, 2);
		Assert.Equal("Water level: 50%", MessageLogManager.Instance.Messages.Last().Message);
		water.CollectWater(10);
		Assert.Equal(1, water.WaterLevel);
		Assert.Equal("Water level: 50%", MessageLogManager.Instance.Messages.Last().Message);
	}

	[Fact]
	public void SprayingAboveAFirePutsItOut()
	{
		Start();
		StartMission();
		FireManager.Instance.ActivateNewFire();
		GameObject fire = FireManager.Instance.PossibleFireSpawns.Single(f => f.activeSelf);
		// The plane sits 250 units above the fire and 20 to the side, and half a second of
		// spraying from there puts the fire out.
		Plane.transform.position = fire.transform.position + new Vector3(20, 250, 0);
		Send("WaterLever3D", "OnClick");
		Run(0.5f);
		Assert.False(fire.activeSelf);
		Assert.Equal(1, FireManager.Instance.TotalFiresPutOut);
		Assert.Contains(MessageLogManager.Instance.Messages, m => m.Message == "Fire extinguished!");
		// With no fire left, the waypoint marker is removed.
		Assert.Null(Find("Waypoint Marker"));
	}
}

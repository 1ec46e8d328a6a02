// Message log, HUD, throttle, landing gear, weather, map streaming, HD map, minimap markers and rings.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;
using static World;

/// <summary>
/// Every test calls Start and later StartMission from the statically imported World, then advances
/// the game by frames or seconds before checking labels, transforms, component state and saved
/// data.
/// </summary>
public class FlightTests
{
	[Fact]
	public void MessageLogKeepsFourNewestFirstRefusesDuplicatesAndFades()
	{
		Start();
		StartMission();
		FireManager.Instance.enabled = false;
		MessageLogManager log = MessageLogManager.Instance;
		for (int i = 0; i < 5; i++) log.AddMessage("Line " + i, MessageLogManager.MessageType.Normal);
		log.AddMessage("Line 4", MessageLogManager.MessageType.Warning);
		log.AddMessage("Line 3", MessageLogManager.MessageType.Warning, true);
		Run(0.3f);
		Assert.Equal(new[] { "Line 3", "Line 4", "Line 3", "Line 2" }, Text("MessageLog").Split('\n').Select(l => l.Substring(10, 6)));
		// The newest line, the flagged Warning, opens with the FFEB04 colour tag.
		Assert.StartsWith("[FFEB04", Text("MessageLog"));
		// After 14 more seconds the log holds no messages and its label is empty.
		Run(14);
		Assert.Empty(log.Messages);
		Assert.Equal(string.Empty, Text("MessageLog"));
	}

	[Fact]
	public void HudShowsSpeedAnglesAltitudeAndPlane()
	{
		Start();
		StartMission();
		// Euler(-10, 30, 20) gives -10 on X and 20 on Z, which the HUD shows as -10° and 20°. The
		// minimap camera is expected to copy the 30 as its Y angle.
		Plane.transform.rotation = Quaternion.Euler(-10, 30, 20);
		Plane.SelfRigidbody.velocity = new Vector3(0, 0, 125);
		FlightManager.Instance.IsControllable = false;
		Frames(2);
		// The three speed labels, read in order, must spell out 125.
		Assert.Equal("125", Text("DisplaySpeed0") + Text("DisplaySpeed1") + Text("DisplaySpeed2"));
		Assert.Equal("-10°", Text("DisplayCurrentXAngle"));
		Assert.Equal("20°", Text("DisplayCurrentZAngle"));
		Vector3 at = Plane.CachedPlanePosition;
		// The distance label shows the height less 20 and then the raw height, both with one
		// decimal. At a height of 320 it reads 300.0FT (320.0FT).
		Assert.Equal((at.y - 20).ToString("F1") + "FT (" + at.y.ToString("F1") + "FT)", Text("DisplayDistance"));
		Assert.Equal("[FFC928]Air Tanker[-]", Text("DisplaySelectedPlane"));
		Assert.Equal("[4BAC4E]Entering[-] Mountain Island", Text("DisplayEnteringLabel"));
		Transform minimapCamera = Find("MinimapCamera").transform;
		// The minimap camera sits 25000 above the plane's X and Z, with an orthographic size of
		// 1000.
		Assert.Equal(new Vector3(at.x, 25000, at.z), minimapCamera.position);
		Assert.Equal(30, minimapCamera.eulerAngles.y, 1);
		Assert.Equal(1000, Get<Camera>("MinimapCamera").orthographicSize);
	}

	[Fact]
	public void ThrottleLeverDrivesThePlaneAndTheLeverBar()
	{
		Start();
		StartMission();
		Vector3 start = Plane.transform.position;
		// A drag of (0, 40) sets the lever to 40 percent, and the knob's local Z follows with the
		// same 40.
		Send("Lever_2DNGUI", "OnDrag", new Vector2(0, 40));
		Assert.Equal(40, Lever_2DNGUI.Instance.PercentMovement.y);
		Assert.Equal(40, Find("ThrottleKnob").transform.localPosition.z);
		Run(1);
		// After one second the speed is about 100, and the plane has moved 95 to 105 units, close
		// to speed times time.
		Assert.Equal(100, Plane.PlaneSpeed, 1);
		Assert.InRange(Vector3.Distance(start, Plane.transform.position), 95, 105);
		ThrottleLeverBarHandler bar = Get<ThrottleLeverBarHandler>("ThrottleLeverBarHandler");
		UIWidget widget = Get<UIWidget>("ThrottleLeverBarHandler");
		bar.UpdateLeverAnchors(0.25f);
		// The bar spans from the lever value to the middle. At 0.25 the bottom anchor is 0.25 plus
		// 5 and the top is 0.5; at 0.8 the bottom is 0.5 and the top is 0.8 less 5. The expected
		// heights are 70 and 85, and the bar's X scale is 1.125.
		Assert.Equal((0.25f, 5, 0.5f, 0), (widget.bottomAnchor.relative, widget.bottomAnchor.absolute, widget.topAnchor.relative, widget.topAnchor.absolute));
		Assert.Equal(70, widget.height);
		Assert.Equal(1.125f, Find("ThrottleBar").transform.localScale.x, 3);
		bar.UpdateLeverAnchors(0.8f);
		Assert.Equal((0.5f, 0, 0.8f, -5), (widget.bottomAnchor.relative, widget.bottomAnchor.absolute, widget.topAnchor.relative, widget.topAnchor.absolute));
		Assert.Equal(85, widget.height);
	}

	[Fact]
	public void LandingGearFoldsInTurnAndStopsWhenBroken()
	{
		Start();
		StartMission();
		LandingGearHandler nose = Get<LandingGearHandler>("LandingGearHandler0"), main = Get<LandingGearHandler>("LandingGearHandler1");
		// The nose gear folds by toggling and the main gear by FoldLandingGear. After 0.5 s the
		// nose is folding and already counts as folded, while the main gear has not moved yet.
		nose.ToggleFoldLandingGear();
		main.FoldLandingGear();
		Run(0.5f);
		Assert.True(nose.IsFolding && nose.IsFolded);
		Assert.Equal(Vector3.zero, main.transform.localPosition);
		Run(0.6f);
		Assert.False(nose.IsFolding);
		// Once folding ends, the nose gear's forward axis points straight down.
		Assert.Equal(-1, nose.transform.forward.y, 2);
		Assert.Equal(0, nose.transform.forward.z, 3);
		Run(0.5f);
		float folding = main.transform.localPosition.y;
		// At 1.6 s the main gear is partway down, between -1.5 and -0.5.
		Assert.InRange(folding, -1.5f, -0.5f);
		// Once broken, the main gear keeps its height even after a toggle and a further second.
		main.PartBroken();
		main.ToggleFoldLandingGear();
		Run(1);
		Assert.Equal(folding, main.transform.localPosition.y);
		nose.UnFoldLandingGear();
		Run(1.1f);
		Assert.Equal(1, nose.transform.forward.z, 2);
	}

	[Fact]
	public void WeatherFollowsTheWantedTimeAndIsResetAfter()
	{
		Start();
		SkyboxManager sky = SkyboxManager.Instance;
		WeatherManager weather = WeatherManager.Instance;
		// The wanted dusk and thunderstorm are set before StartMission, and the checks that follow
		// expect them in effect.
		sky.WantedTimeOfDay = LevelManager.TimeOfDay.Dusk;
		sky.WantedWeather = LevelManager.WeatherStates.ThunderStorms;
		StartMission();
		// Dusk with storms expects the almost-night skybox, rain emitting at a rate of 2000, a
		// light level of 0.3 also written to the first unlit material's _Lighting, and wipers at
		// speed 2.
		Assert.Same(weather.AlmostNightMaterial, weather.SkyBox.material);
		Assert.True(weather.RainWorld.enableEmission);
		Assert.Equal(2000, weather.RainWorld.emissionRate);
		Assert.Equal(0.3f, UnlitManager.Instance.CurLightLevel);
		Assert.Equal(0.3f, UnlitManager.Instance.UnlitFakeLightingMats[0].GetFloat("_Lighting"));
		Assert.Equal(2, WindscreenWiperManager.Instance.RotationSpeed);
		Frames(5);
		Assert.NotEqual(0, Find("Wiper0").transform.localEulerAngles.z);
		// Runs with a limit of 20000 until either thunder sound plays, then expects the lightning
		// effect to be playing too.
		RunUntil(() => Sound(SoundManager.SoundList.Thunder1).isPlaying || Sound(SoundManager.SoundList.Thunder2).isPlaying, 20000);
		Assert.True(weather.Lightning.isPlaying);
		// ReSetTime brings back the day skybox, stops the rain and sets the wiper speed to 0.
		sky.ReSetTime();
		Assert.Same(weather.DayMaterial, weather.SkyBox.material);
		Assert.False(weather.RainWorld.enableEmission);
		Assert.Equal(0, WindscreenWiperManager.Instance.RotationSpeed);
	}

	[Fact]
	public void ChunksNearThePlaneLoadDetailAndFarOnesFallBack()
	{
		Start();
		StartMission();
		MapChunkManager chunks = MapChunkManager.Instance;
		// At X 30000 every chunk is low quality after 5.5 s. At 18000, within 0.1 s, between 1 and
		// 63 chunks become high quality.
		Plane.transform.position = new Vector3(30000, 300, 0);
		Run(5.5f);
		Assert.Equal(0, chunks.MapChunk.X.Sum(x => x.Y.Count(y => y.ChunkState != MapChunkDataStorageY.ChunkStates.LowQuality)));
		Plane.transform.position = new Vector3(18000, 300, 0);
		Run(0.1f);
		int near = chunks.MapChunk.X.Sum(x => x.Y.Count(y => y.ChunkState == MapChunkDataStorageY.ChunkStates.HighQuality));
		Assert.InRange(near, 1, 63);
		MapChunkDataStorageY loaded = chunks.MapChunk.X.SelectMany(x => x.Y).First(y => y.ChunkState == MapChunkDataStorageY.ChunkStates.HighQuality);
		// A high-quality chunk uses an object whose name starts with LOD X, and keeps its cached
		// low-quality object inactive.
		Assert.StartsWith("LOD X", loaded.ChunkObject.name);
		Assert.False(loaded.CachedLowQualityChunkObject.activeSelf);
		// At X 60000 the chunk falls back to low quality by showing that same cached object again.
		Plane.transform.position = new Vector3(60000, 300, 0);
		Run(5.5f);
		Assert.Equal(MapChunkDataStorageY.ChunkStates.LowQuality, loaded.ChunkState);
		Assert.Same(loaded.CachedLowQualityChunkObject, loaded.ChunkObject);
		Assert.True(loaded.ChunkObject.activeSelf);
	}

	/// <summary>
	/// Answers one request on the listener. It reads until the blank line that ends the headers,
	/// then writes a 200 reply carrying the given body and Connection: close.
	/// </summary>
	static async Task Serve(TcpListener listener, byte[] body)
	{
		using TcpClient client = await listener.AcceptTcpClientAsync();
		NetworkStream stream = client.GetStream();
		byte[] buffer = new byte[4096];
		string request = string.Empty;
		while (!request.Contains("\r\n\r\n")) request += Encoding.ASCII.GetString(buffer, 0, await stream.ReadAsync(buffer));
		await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n").Concat(body).ToArray());
	}

	[Fact]
	public void HdMapDownloadsSwitchesTheButtonAndIsRemovedAgain()
	{
		// Port 0 lets the system choose a free loopback port, which is read back from
		// LocalEndpoint.
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		IWebProxy before = HttpClient.DefaultProxy;
		try
		{
			// Makes the listener the HttpClient proxy, so HTTP downloads the game starts are
			// answered by Serve. The earlier proxy is put back in finally.
			HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
			// Serves a 300000-byte body of zeros to a single request.
			Task served = Serve(listener, new byte[300000]);
			Start();
			MapChunkManager chunks = MapChunkManager.Instance;
			// The first click starts the download and shows a progress bar. Once the map is
			// available, the bar is gone, the analytics save holds true and the button has
			// switched to removing the map.
			Send("SetHDMapButtonState", "OnClick");
			Assert.NotNull(Find("DownloadProgressBar"));
			RunUntil(() => chunks.IsHDMapAvailable);
			Assert.Null(Find("DownloadProgressBar"));
			Assert.StartsWith("HD map downloading (", DownloadProgressManager.Instance.ProgressLabel.text);
			Assert.Contains("<HasDownloadedHDMap>true</HasDownloadedHDMap>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
			Assert.StartsWith("Remove HD Map", Text("HDMapButtonLabel"));
			Assert.Equal(MenuButtonHandler.ButtonAction.RemoveHDMap, Get<MenuButtonHandler>("SetHDMapButtonState").CurrentButtonAction);

			StartMission();
			Run(5.5f);
			// With the map present, at least one chunk loads in high definition with an object
			// named HD X.
			Assert.Contains(chunks.MapChunk.X.SelectMany(x => x.Y), y => y.ChunkState == MapChunkDataStorageY.ChunkStates.HighDefinition && y.ChunkObject.name.StartsWith("HD X"));
			Send("LevelManager", "QuitLevel");

			// The second click removes the map. It deletes the Cache folder under the save folder,
			// saves the flag as false and sets the label back to downloading.
			Send("SetHDMapButtonState", "OnClick");
			Assert.False(chunks.IsHDMapAvailable);
			Assert.False(Directory.Exists(Path.Combine(SaveFolder, "Cache")));
			Assert.Contains("<HasDownloadedHDMap>false</HasDownloadedHDMap>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
			Assert.StartsWith("Download HD map", Text("HDMapButtonLabel"));

			// The proxy still points at the now-stopped listener, so the third click cannot
			// connect. The download ends without the map, a Download Failed! popup shows, and the
			// progress bar is removed.
			listener.Stop();
			Send("SetHDMapButtonState", "OnClick");
			RunUntil(() => !chunks.IsHDMapDownloading);
			Assert.False(chunks.IsHDMapAvailable);
			Assert.Equal("Download Failed!", Text("PopupTitle"));
			Assert.Null(Find("DownloadProgressBar"));
		}
		finally
		{
			HttpClient.DefaultProxy = before;
			listener.Stop();
		}
	}

	[Fact]
	public void MarkersArePlacedAroundThePlaneAndClampedOffScreen()
	{
		Start();
		StartMission();
		MinimapManager minimap = MinimapManager.Instance;
		// Markers are cleared and a frame is run, so the three markers made next are read back as
		// children 0 to 2.
		minimap.ClearAllMarkers();
		Frames(1);
		Vector3 at = Plane.CachedPlanePosition;
		int near = minimap.CreateMarker(MinimapManager.MarkerType.Waypoint, at + new Vector3(500, 0, 300), Vector3.one, Color.red, false, false, false, MinimapManager.MarkerStates.Visible, MinimapManager.MarkerSprites.Waypoint, MinimapManager.MarkerSprites.DefaultOffScreen);
		minimap.CreateMarker(MinimapManager.MarkerType.Waypoint, at + new Vector3(5000, 0, 0), Vector3.one, Color.red, true, false, true, MinimapManager.MarkerStates.Hidden, MinimapManager.MarkerSprites.Waypoint, MinimapManager.MarkerSprites.DefaultOffScreen);
		minimap.CreateMarker(MinimapManager.MarkerType.Waypoint, at + new Vector3(0, 0, -5000), Vector3.one, Color.red, false, false, false, MinimapManager.MarkerStates.Visible, MinimapManager.MarkerSprites.Waypoint, MinimapManager.MarkerSprites.DefaultOffScreen);
		Frames(1);
		Transform[] markers = Enumerable.Range(0, 3).Select(i => minimap.MinimapWidget.transform.GetChild(i)).ToArray();
		// The world offset (500, 300) on X and Z lands at local (50, 30), a tenth of the offset,
		// with world Z mapped to local Y.
		Assert.Equal(new Vector3(50, 30, 0), markers[0].localPosition);
		// The marker 5000 along X is clamped to (100, 0) and shows the off-screen sprite turned to
		// 270 degrees, although it was created Hidden and with its first and third flags set.
		Assert.Equal(new Vector3(100, 0, 0), markers[1].localPosition);
		Assert.Equal("DefaultOffScreen", markers[1].GetComponent<UISprite>().spriteName);
		Assert.Equal(270, markers[1].localEulerAngles.z, 1);
		// The marker 5000 behind, created without those flags, is deactivated.
		Assert.False(markers[2].gameObject.activeSelf);
		// At zoom level 1 the near marker is deactivated too.
		minimap.ZoomLevel = 1;
		Frames(1);
		Assert.False(markers[0].gameObject.activeSelf);
		// Disabling the near marker by the id CreateMarker returned, with the last flag true,
		// leaves two children.
		minimap.SetMarkerState(MinimapManager.MarkerType.Waypoint, MinimapManager.MarkerStates.Disabled, near, true);
		Frames(1);
		Assert.Equal(2, minimap.MinimapWidget.transform.childCount);
	}

	[Fact]
	public void RingsAreCollectedAndTheRingToolsWork()
	{
		Start();
		LevelManager level = LevelManager.Instance;
		// The positions are copied before StartMission so each spawned ring can be matched against
		// them.
		Vector3[] positions = level.CollectableRingPositions.ToArray();
		StartMission();
		Assert.All(level.CollectableRings, r => Assert.Contains(r.transform.position, positions));
		// Moving the plane onto ring 7 collects it within two frames. The ring is destroyed and so
		// compares equal to null, the total reaches 1 in memory and in the analytics save, and 99
		// minimap children remain.
		GameObject ring = level.CollectableRings[7];
		Plane.transform.position = ring.transform.position;
		Frames(2);
		Assert.True(ring == null);
		Assert.Equal(1, SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected);
		Assert.Contains("<TotalRingsCollected>1</TotalRingsCollected>", Saved(SaveDataManager.SaveDataTypes.SavedData_Analytics));
		Assert.Equal(99, MinimapManager.Instance.MinimapWidget.transform.childCount);

		Send("LevelManager", "QuitLevel");
		Frames(1);
		MenuScreenManager.Instance.MainMap.SetActive(true);
		// GenerateRandomRingPositions gives 250 positions, and each must hit something on
		// RingCollisionLayers within 100000 straight down, triggers included.
		level.GenerateRandomRingPositions();
		Assert.Equal(250, level.CollectableRingPositions.Count);
		Assert.All(level.CollectableRingPositions, p => Assert.True(Physics.Raycast(p, Vector3.down, 100000, level.RingCollisionLayers, QueryTriggerInteraction.Collide)));
		// AddRingsToScene puts 250 debug rings under Ring Container. CopyRingsFromScene reads
		// moved rings back by index, and with one ring removed it logs a count mismatch.
		// RemoveRingsFromScene empties the list and removes the container.
		level.AddRingsToScene();
		Assert.Equal(250, Find("Ring Container").transform.childCount);
		level.DebugRingsInScene[3].transform.position = new Vector3(1, 2, 3);
		level.CopyRingsFromScene();
		Assert.Equal(new Vector3(1, 2, 3), level.CollectableRingPositions[3]);
		level.DebugRingsInScene.RemoveAt(0);
		level.CopyRingsFromScene();
		Assert.Contains("Log: Ring count does not match debug ring count in scene!", Logs);
		level.RemoveRingsFromScene();
		Assert.Empty(level.DebugRingsInScene);
		Assert.Null(Find("Ring Container"));
	}
}

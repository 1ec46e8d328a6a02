// Settings, player stats, popups, the ad banner, cameras, UI motion and labels, small world parts.
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;
using static World;

public class UiTests
{
	[Fact]
	public void SettingsVolumeHintToggleAndDebugHide()
	{
		Start();
		// No settings file exists until a setting changes.
		Assert.False(File.Exists(Path.Combine(SaveFolder, "SavedData_Settings.xml")));
		// A drag of -100 on the music slider gives 0.5, and the extra frame lets the new volume
		// reach the menu music.
		Send("VolumeBarHandler0", "OnDrag", new Vector2(-100, 0));
		Frames(1);
		Assert.Equal(0.5f, SaveDataManager.Instance.PlayerSettings.SoundMusicVolume);
		Assert.Contains("<SoundMusicVolume>0.5</SoundMusicVolume>", Saved(SaveDataManager.SaveDataTypes.SavedData_Settings));
		Assert.Equal(0.5f, Sound(SoundManager.SoundList.MenuMusic).volume);
		// A drag of -50 on the effects slider gives 0.75, and the file is written at once.
		Send("VolumeBarHandler1", "OnDrag", new Vector2(-50, 0));
		Assert.Contains("<SoundEffectsVolume>0.75</SoundEffectsVolume>", Saved(SaveDataManager.SaveDataTypes.SavedData_Settings));

		// The hint slides to (0, 100, 0) by 1.1 s and is back at the origin by 4.3 s, and its
		// finish callbacks have been cleared by then.
		Send("DontClickMe", "OnClick");
		Assert.Equal("[FFFFFF]Drag the slider to change the quality![-]", Text("DragMessage"));
		Run(1.1f);
		Assert.Equal(new Vector3(0, 100, 0), Find("DragMessage").transform.localPosition);
		Run(3.2f);
		Assert.Equal(Vector3.zero, Find("DragMessage").transform.localPosition);
		Assert.Empty(Get<TweenPosition>("DragMessage").onFinished);

		Assert.Equal("NO", Text("LodQualityLabel"));
		// Each click flips the LOD label between NO and YES.
		Send("debugSetLodQuality", "OnClick");
		Assert.Equal("YES", Text("LodQualityLabel"));
		Send("debugSetLodQuality", "OnClick");
		Assert.Equal("NO", Text("LodQualityLabel"));
		Assert.Null(Find("debugHide"));
	}

	[Fact]
	public void PlayerStatsShowSavedPlayTimePlaysAndCrashes()
	{
		// 90061 seconds is 86400 + 3600 + 60 + 1, shown as "1d 1h 1m" with the last second
		// dropped.
		Start(() => Save(SaveDataManager.SaveDataTypes.SavedData_Analytics, "<TotalPlayTime>90061</TotalPlayTime><TotalPlays>5</TotalPlays><TotalCrashes>2</TotalCrashes>"));
		Assert.Equal("[4BAC4E]Play Time:[-] 1d 1h 1m\n[4BAC4E]Total Plays:[-] 5\n[4BAC4E]Crashes:[-] 2", Text("DisplayPlayerStats"));
	}

	[Fact]
	public void PopupsPauseUntilDismissedAndHideTheBanner()
	{
		Start();
		// The banner is shown first so the test can check that the popup hides it and that closing
		// the popup brings it back.
		AdMob_Manager.Instance.ShowBanner();
		FeedbackPopupHandler.Instance.ShowFeedbackPopup(true);
		Assert.NotNull(Find("FeedbackContainer"));
		Assert.True(GameManager.Instance.IsPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.False(AdMob_Manager.Instance.BannerVisible);
		Send("FeedbackPopupHandler", "Close");
		Assert.Null(Find("FeedbackContainer"));
		Assert.Equal(1, Time.timeScale);
		Assert.True(AdMob_Manager.Instance.BannerVisible);

		// The game is paused before the message popup opens, and it is still paused after either
		// kind of close.
		GameManager.Instance.TogglePause(true);
		MessagePopupHandler.Instance.SetValues("Title", "Message", "Button", true);
		Assert.Equal(("Title", "Message", "Button"), (Text("PopupTitle"), Text("PopupMessage"), Text("PopupButton")));
		Send("MessagePopupHandler", "Close");
		Assert.Null(Find("MessageContainer"));
		Assert.True(GameManager.Instance.IsPaused);
		MessagePopupHandler.Instance.SetValues("Title", "Message", "Button");
		Send("MessagePopupHandler", "Close");
		Assert.True(GameManager.Instance.IsPaused);
	}

	[Fact]
	public void BannerSpaceFollowsTheScreenDensityAndFallsBack()
	{
		Start();
		// With the test screen the bottom anchor is -16.
		Assert.Equal(-16, Get<UIWidget>("DisplayGoogleBannerSelfPos").bottomAnchor.absolute);
		AdMob_Manager.Instance.ShowBanner();
		// Turning off the banner position object hides the ad banner.
		Find("DisplayGoogleBannerSelfPos").SetActive(false);
		Assert.False(AdMob_Manager.Instance.BannerVisible);
		VirtualBannerManager.Instance.ShowBanner();
		Assert.NotNull(Find("VirtualBanner"));
		VirtualBannerManager.Instance.HideBanner();
		Assert.Null(Find("VirtualBanner"));

		// A screen with DPI 0 makes the DPI checks fail, so the anchor falls back to -50 and an
		// error is logged.
		Start(() => Engine.SetScreen(1280, 720, 0));
		Assert.Contains("Log: Analytics error: DPI checks failed! Falling back to default!", Logs);
		Assert.Equal(-50, Get<UIWidget>("DisplayGoogleBannerSelfPos").bottomAnchor.absolute);
	}

	[Fact]
	public void CamerasDockCullCubemapShadowAndOverlay()
	{
		Start();
		Transform camera = Find("DockToCameraPoint").transform;
		// Dock point 2 gives a 20° pitch and CurActiveCam 3; asking for point 3 logs an error and
		// leaves the camera where it was.
		DockToCameraPoint.Instance.SwitchToDockPoint(2);
		Assert.Equal(Find("DockPoint2").transform.localPosition, camera.localPosition);
		Assert.Equal(20, camera.localEulerAngles.x, 2);
		Assert.Equal(3, DockToCameraPoint.Instance.CurActiveCam);
		DockToCameraPoint.Instance.SwitchToDockPoint(3);
		Assert.Contains("Error: Dock ID not found! Could not dock camera to dock point!", Logs);
		Assert.Equal(3, DockToCameraPoint.Instance.CurActiveCam);

		// Ground layers are culled at 20000 and fire layers at 8000; layer 0 keeps 0, which in
		// Unity means the far clip plane is used.
		Assert.Equal(20000, Get<Camera>("SetCameraRenderDistances").layerCullDistances[Scenes.GroundLayer]);
		Assert.Equal(8000, Get<Camera>("SetCameraRenderDistances").layerCullDistances[Scenes.FireLayer]);
		Assert.Equal(0, Get<Camera>("SetCameraRenderDistances").layerCullDistances[0]);
		// The cubemap is rendered once.
		Assert.Equal(1u, Get<MakeCubemap>("MakeCubemap").InCubemap.updateCount);

		StartMission();
		// When the plane turns 90° the shadow stays 20 units below it and keeps facing straight
		// down.
		Plane.transform.rotation = Quaternion.Euler(0, 90, 0);
		Frames(1);
		Transform shadow = Find("ShadowFollow").transform;
		Assert.Equal(Plane.transform.position + new Vector3(0, -20, 0), shadow.position);
		Assert.Equal(new Vector3(90, 0, 0), shadow.eulerAngles);
		UIAlignWith3DObject overlay = Get<UIAlignWith3DObject>("UIAlignWith3DObject");
		overlay.UpdateOverlayTransform();
		// The overlay takes the target's x and y and has z set to 0.
		Assert.Equal(new Vector3(overlay.TargetTransform.position.x, overlay.TargetTransform.position.y, 0), overlay.transform.localPosition);
	}

	[Fact]
	public void TweensTablePaperAndLabels()
	{
		Start();
		UIAnchorAdjustPositionTween panel = Get<UIAnchorAdjustPositionTween>("UIAnchorAdjustPositionTween");
		// The panel starts hidden; playing it sets the start point to (-790, 0, 0), shows it, and
		// slides it to the origin within 1.1 s.
		Assert.Equal(0, panel.SelfWidget.alpha);
		panel.PlayTween();
		Frames(1);
		Assert.Equal(new Vector3(-790, 0, 0), panel.SelfPosTween.from);
		Assert.Equal(1, panel.SelfWidget.alpha);
		Run(1.1f);
		Assert.Equal(Vector3.zero, panel.transform.localPosition);

		SetTweenBounceBounds bounce = Get<SetTweenBounceBounds>("SetTweenBounceBounds");
		bounce.UpdateBounds();
		// Horizontal bounds on a 400×80 widget run from +300 to -300 on x; vertical bounds run
		// from +150 to -150 on y.
		Assert.Equal((400, 80), (bounce.SelfWidget.width, bounce.SelfWidget.height));
		Assert.Equal((new Vector3(300, 0, 0), new Vector3(-300, 0, 0)), (bounce.PositionTween.from, bounce.PositionTween.to));
		bounce.SetOrientation = SetTweenBounceBounds.Orientation.Vertical;
		bounce.UpdateBounds();
		Assert.Equal((new Vector3(0, 150, 0), new Vector3(0, -150, 0)), (bounce.PositionTween.from, bounce.PositionTween.to));
		bounce.PlayTween();
		Assert.True(bounce.PositionTween.enabled);

		DragPaper paper = DragPaper.Instance;
		// A downward drag is clamped at uv y 0; an upward drag of 100 moves uv y to -0.5 and the
		// contents to 425.
		Send("DragPaper", "OnDrag", new Vector2(0, -100));
		Assert.Equal(0, paper.PaperSprite.uvRect.y);
		Send("DragPaper", "OnDrag", new Vector2(0, 100));
		Assert.Equal((-0.5f, 425f), (paper.PaperSprite.uvRect.y, paper.PaperContents.localPosition.y));
		// ScrollBackToDefault returns false while it is still moving: one call takes uv y from
		// -0.5 to -0.35, and calls keep going until it returns true with everything reset.
		Assert.False(paper.ScrollBackToDefault());
		Assert.Equal(-0.35f, paper.PaperSprite.uvRect.y, 3);
		while (!paper.ScrollBackToDefault()) { }
		Assert.Equal((0f, 1f, Vector3.zero), (paper.PaperSprite.uvRect.y, paper.PaperSprite.uvRect.height, paper.PaperContents.localPosition));

		Assert.Contains(Text("DisplayRandomPositiveMessage"), Get<DisplayRandomPositiveMessage>("DisplayRandomPositiveMessage").PositivePhrases);
		// A score of 0.756 is shown as 76%.
		DisplayStarsUnlockedLabel.Instance.SetDisplayStarsUnlocked(2, 0.756f);
		Assert.Equal("Stars Unlocked!\n[c][FF8800](2 new!) [55FF33](Score: 76%)[-][/c]", Text("DisplayStarsUnlockedLabel"));

		StartMission();
		LevelManager.Instance.LevelFailed();
		// After a fail the table rows are 40 units apart, starting at 0.
		Assert.Equal(new[] { 0f, -40f, -80f }, Enumerable.Range(0, 3).Select(i => Find("TableRow" + i).transform.localPosition.y));
	}

	[Fact]
	public void LightsWaypointsMotorcycleWobbleAndStateItems()
	{
		// Only the loading scene is loaded here, so the wobble can be checked before the menu
		// exists: it stays within 0.35 units and 1° of rest.
		Load();
		Frames(10);
		Assert.InRange(Find("LoadingPlaneWobble").transform.localPosition.magnitude, 0.0001f, 0.35f);
		Vector3 wobble = Find("LoadingPlaneWobble").transform.localEulerAngles;
		Assert.All(new[] { wobble.x, wobble.y, wobble.z }, a => Assert.True(a < 1 || a > 359));

		Start();
		LightHandler beacon = Get<LightHandler>("LightHandler0");
		Renderer beaconRenderer = Get<Renderer>("LightHandler0");
		// Flashing with 0.5 turns the light off by 0.55 s and on again by 1.05 s; SetLight(true)
		// keeps it on.
		beacon.SetFlashing(0.5f);
		Run(0.55f);
		Assert.False(beaconRenderer.enabled);
		Run(0.5f);
		Assert.True(beaconRenderer.enabled);
		beacon.SetLight(true);
		Run(0.55f);
		Assert.True(beaconRenderer.enabled);

		StartMission();
		Run(0.15f);
		// Shortly after the mission starts, exactly one of LightHandler1 to LightHandler4 is lit.
		Assert.Single(Enumerable.Range(0, 4), j => Get<Renderer>("LightHandler" + (1 + j)).enabled);
		WaypointHandler waypoint = Get<WaypointHandler>("WaypointHandler");
		waypoint.SetState(WaypointHandler.WaypointStates.Active);
		Assert.Same(FlightManager.Instance.ActiveWaypointMaterial, Get<Renderer>("WaypointHandler").material);
		waypoint.SetState(WaypointHandler.WaypointStates.Collected);
		Assert.Same(FlightManager.Instance.CollectedWaypointMaterial, Get<Renderer>("WaypointHandler").material);

		Assert.True(FlightManager.Instance.IsOnGround);
		LogCollision zone = Get<LogCollision>("LogCollision");
		// HasActivated is private, so it is read through reflection to see whether the zone fired.
		FieldInfo activated = typeof(LogCollision).GetField("HasActivated", BindingFlags.Instance | BindingFlags.NonPublic);
		Assert.False((bool)activated.GetValue(zone));
		Find("Motorcycle").transform.position = zone.transform.position;
		// Two frames after the motorcycle enters the zone, the zone has activated.
		Frames(2);
		Assert.True((bool)activated.GetValue(zone));

		ActionStateItems items = new ActionStateItems();
		items.items.Add(new ActionStateChecks(false, "Gear down"));
		items.items.Add(new ActionStateChecks(false, "Engine on"));
		// Three states for two items still set both items, and the count mismatch is logged.
		items.UpdateItems(new List<bool> { true, true, true });
		Assert.True(items.items[0].State && items.items[1].State);
		Assert.Contains("Log: Invalid inItem count!", Logs);
	}
}

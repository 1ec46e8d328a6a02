// The scenes that the game's .unity files would hold, built in code: every manager and every component of the game on an
// object named after it, wired as their fields need, with the scene's data. Also the project settings (layers, screen).
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// These are the layer indices for objects and for masks built as 1 &lt;&lt; layer. WaterLayer
	/// 4 is the slot that Register names "Water" in the built-in list, and the other layers use
	/// free slots from 8 to 12.
	/// </summary>
	public const int GroundLayer = 8, WaterLayer = 4, FireLayer = 9, PlaneLayer = 10, RingLayer = 11, MotorcycleLayer = 12;

	/// <summary>
	/// Fills Engine.LayerNames, sets the screen, and registers the two builders under their scene
	/// names; the builders are passed as delegates and are not called here.
	/// </summary>
	public static void Register()
	{
		string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };
		// Every slot past the six built-in names is cleared, so after this only the layers named
		// below keep a name; for example, index 7 ends up null and index 8 becomes "Ground".
		// LayerNames needs at least 13 slots, or the assignments below throw.
		for (int i = 0; i < Engine.LayerNames.Length; i++) Engine.LayerNames[i] = i < layers.Length ? layers[i] : null;
		Engine.LayerNames[GroundLayer] = "Ground";
		Engine.LayerNames[FireLayer] = "Fire";
		Engine.LayerNames[PlaneLayer] = "Plane";
		Engine.LayerNames[RingLayer] = "Ring";
		Engine.LayerNames[MotorcycleLayer] = "Motorcycle";
		Engine.SetScreen(1280, 720, 320);
		Engine.RegisterScene("scene_loading", BuildLoading);
		Engine.RegisterScene("scene_menu", BuildMenu);
	}

	/// <summary>
	/// Every other helper builds on this one. The object is deactivated after it is parented, and
	/// any child made active still stays inactive in the hierarchy while a parent is inactive.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, bool active = true, int layer = 0)
	{
		GameObject go = new GameObject(name) { layer = layer };
		if (parent != null) go.transform.parent = parent;
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Add always uses layer 0. Objects that need a layer are made with Make and then given their
	/// components.
	/// </summary>
	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component, new() => Make(name, parent, active).AddComponent<T>();

	static UILabel Label(string name, Transform parent, bool active = true) => Add<UILabel>(name, parent, active);

	/// <summary>
	/// Returns the added behaviour rather than the label, so callers can set the behaviour's own
	/// fields in the same expression.
	/// </summary>
	static T LabelWith<T>(string name, Transform parent) where T : MonoBehaviour, new()
	{
		UILabel label = Label(name, parent);
		return label.gameObject.AddComponent<T>();
	}

	/// <summary>
	/// Each call makes a separate material, even when the names are the same.
	/// </summary>
	static Material Mat(string name) => new Material { name = name };

	static MeshRenderer Mesh(GameObject go, string material)
	{
		MeshRenderer r = go.AddComponent<MeshRenderer>();
		r.material = Mat(material);
		return r;
	}

	/// <summary>
	/// Colliders are solid unless trigger is passed as true.
	/// </summary>
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static void BuildLoading()
	{
		// The loading camera and label are handed to LoadingScript through its fields.
		Camera camera = Add<Camera>("LoadingCamera");
		UILabel label = Label("LoadingLabel", null);
		LoadingScript loading = Add<LoadingScript>("LoadingScript");
		loading.SelfCamera = camera;
		loading.ProgressPercent = label;
		Add<LoadingPlaneWobble>("LoadingPlaneWobble");
		// The analytics and ad managers each get a DontDestroyOnLoad component on their own
		// object.
		Add<GoogleAnalytics>("GoogleAnalytics").gameObject.AddComponent<DontDestroyOnLoad>();
		Add<AdMob_Manager>("AdMob_Manager").gameObject.AddComponent<DontDestroyOnLoad>();
	}

	static void BuildMenu()
	{
		// Builds the menu scene, which also holds the whole playable game: the map, the UI
		// screens, the planes, every manager, the level data and the cameras. Objects are made
		// first and then wired into the manager fields that refer to them.
		Add<SaveDataManager>("SaveDataManager");
		Add<SoundManager>("SoundManager");
		// UI Root goes on layer 5, which Register names "UI".
		GameObject uiRoot = Make("UI Root", null, true, 5);
		uiRoot.AddComponent<UIRoot>();
		uiRoot.AddComponent<UIPanel>();
		Transform ui = uiRoot.transform;

		// The map: ground and water colliders, the map chunk container, airports, fires
		GameObject mainMap = Make("MainMap", null, false);
		// MainMap is made inactive, so everything under it stays inactive in the hierarchy until
		// MainMap is activated; MenuScreenManager receives it below.
		Add<CombineChildren>("CombineChildren", mainMap.transform);
		// Ground is 5200 wide and centred at x -1600, so it spans x -4200 to 1000. Its top is at y
		// 20, and both boxes span z -4200 to 4200.
		Box(Make("Ground", mainMap.transform, true, GroundLayer), new Vector3(5200, 40, 8400)).center = new Vector3(-1600, 0, 0);
		// Water is 3200 wide and centred at x 2600, so it spans x 1000 to 4200 and meets the
		// ground at x 1000. With its centre at y -10 and a height of 20, its top lies at y 0.
		BoxCollider water = Box(Make("Water", mainMap.transform, true, WaterLayer), new Vector3(3200, 20, 8400));
		water.center = new Vector3(2600, -10, 0);
		mainMap.AddComponent<WaterReferences>().WaterColliders.Add(water);
		GameObject mapContainer = Make("MapContainer", mainMap.transform);
		List<SpawnAirportData> airports = new List<SpawnAirportData>();
		// This builds two airports, at (-2000, 20, 0) and (-1000, 20, 2000). Both are over ground,
		// at the height of the ground's top.
		for (int i = 0; i < 2; i++)
		{
			GameObject airport = Make("Airport" + i, mainMap.transform);
			airport.transform.position = new Vector3(-2000 + i * 1000, 20, i * 2000);
			RunwayData runway = airport.AddComponent<RunwayData>();
			runway.RunwayPos = Make("RunwayPos" + i, airport.transform).transform;
			runway.SpawnPosFwd = Make("SpawnPosFwd" + i, airport.transform).transform;
			runway.SpawnPosBkwd = Make("SpawnPosBkwd" + i, airport.transform).transform;
			// The two spawn points sit 400 units to either side of the airport, and the backward
			// one is turned 180 degrees so that it faces the other way.
			runway.SpawnPosFwd.localPosition = new Vector3(0, 1, -400);
			runway.SpawnPosBkwd.localPosition = new Vector3(0, 1, 400);
			runway.SpawnPosBkwd.localRotation = Quaternion.Euler(0, 180, 0);
			RunwayLightFlash flash = airport.AddComponent<RunwayLightFlash>();
			// Each airport gets four lights at local z -300, -100, 100 and 300. Across both
			// airports they are numbered 1 to 8, which leaves LightHandler0 for the beacon made at
			// the end.
			for (int j = 0; j < 4; j++)
			{
				LightHandler light = Add<LightHandler>("LightHandler" + (1 + i * 4 + j), airport.transform);
				Mesh(light.gameObject, "RunwayLight");
				light.transform.localPosition = new Vector3(0, 0, -300 + j * 200);
				flash.RunwayLights.Add(light);
			}
			// The mode is cast from the loop index, so airport 0 takes the enum's first value and
			// airport 1 its second. The light color is green for airport 0 and yellow for airport
			// 1.
			airports.Add(new SpawnAirportData { Obj = airport, RunwayMode = (RunwayLightFlash.RunwayModes)i, RunwayLightColor = i == 0 ? Color.green : Color.yellow });
		}
		List<GameObject> fires = new List<GameObject>();
		// This builds four fires at x -3500, -2600, -1700 and -800 and at z -2500, -1000, 500 and
		// 2000. Their triggers are 50 high and centred at y 45, so each trigger's bottom rests on
		// the ground's top at y 20.
		for (int i = 0; i < 4; i++)
		{
			GameObject fire = Make("Fire" + i, mainMap.transform, true, FireLayer);
			fire.transform.position = new Vector3(-3500 + i * 900, 45, -2500 + i * 1500);
			Box(fire, new Vector3(100, 50, 100), true);
			fires.Add(fire);
		}
		GameObject zone = Make("LogCollision", mainMap.transform);
		zone.transform.position = new Vector3(-500, 30, -3000);
		Box(zone, new Vector3(50, 20, 50), true);
		zone.AddComponent<LogCollision>();
		// The motorcycle is a solid rigid body 200 units along z from the LogCollision trigger,
		// with its box on MotorcycleLayer.
		GameObject motorcycle = Make("Motorcycle", mainMap.transform, true, MotorcycleLayer);
		motorcycle.transform.position = new Vector3(-500, 25, -3200);
		motorcycle.AddComponent<Rigidbody>();
		Box(motorcycle, new Vector3(2, 2, 4));
		Mesh(Make("WaypointHandler", mainMap.transform), "Waypoint").gameObject.AddComponent<WaypointHandler>();

		// Screens, HUD, menu
		GameObject topBar = Make("TopBar", ui);
		// The control groups and all four screens start hidden, while TopBar starts shown;
		// GameManager and MenuScreenManager switch them later.
		GameObject joystick = Make("JoystickControls", ui, false);
		GameObject tilt = Make("AccelerometerControls", ui, false);
		GameObject loadingScreen = Make("Screen_Loading", ui, false);
		GameObject ingame = Make("Screen_Ingame", ui, false);
		GameObject controlSelection = Make("Screen_ControlSelection", ui, false);
		GameObject fail = Make("Screen_Fail", ui, false);
		Transform hud = ingame.transform;
		// The loop index is cast to SpeedLabelDigit, so the three labels take the enum's first
		// three values in order.
		for (int i = 0; i < 3; i++) LabelWith<DisplaySpeed>("DisplaySpeed" + i, hud).SelfDigit = (DisplaySpeed.SpeedLabelDigit)i;
		LabelWith<DisplayCurrentXAngle>("DisplayCurrentXAngle", hud);
		LabelWith<DisplayCurrentZAngle>("DisplayCurrentZAngle", hud);
		LabelWith<DisplayDistance>("DisplayDistance", hud);
		LabelWith<DisplaySelectedPlane>("DisplaySelectedPlane", hud);
		LabelWith<DisplayEnteringLabel>("DisplayEnteringLabel", hud);
		UILabel waterLabel = Label("WaterLabelAdjust", hud);
		waterLabel.gameObject.AddComponent<WaterLabelAdjust>().SelfLabel = waterLabel;
		UIWidget waterBack = Add<UIWidget>("WaterBarBack", hud);
		waterBack.width = 200;
		waterBack.height = 20;
		UIWidget waterBar = Add<UIWidget>("WaterBarAdjust", hud);
		// The anchor's relative sides are 0, 0, 1, 1 with zero offsets, so the fill widget is
		// stretched over the whole back widget; the throttle bar below is anchored the same way.
		waterBar.SetAnchor(waterBack.gameObject, 0, 0, 0, 0, 1, 0, 1, 0);
		waterBar.gameObject.AddComponent<WaterBarAdjust>().SelfWidget = waterBar;
		Lever_2DNGUI throttle = Add<Lever_2DNGUI>("Lever_2DNGUI", hud);
		throttle.LeverObject = Make("ThrottleKnob", throttle.transform);
		UIWidget throttleBack = Add<UIWidget>("ThrottleBarBack", hud);
		throttleBack.height = 300;
		UIWidget leverBar = Add<UIWidget>("ThrottleLeverBarHandler", hud);
		leverBar.SetAnchor(throttleBack.gameObject, 0, 0, 0, 0, 1, 0, 1, 0);
		// ThrottleBar is a separate widget, not the anchored one that the handler sits on.
		leverBar.gameObject.AddComponent<ThrottleLeverBarHandler>().ThrottleBar = Add<UIWidget>("ThrottleBar", hud);
		Camera ui3D = Add<Camera>("UI3DCamera", hud);
		ui3D.orthographicSize = 1;
		WaterLever3D waterLever = Add<WaterLever3D>("WaterLever3D", hud);
		waterLever.UI3DCamera = ui3D;
		waterLever.LeverObject = Make("WaterLeverHandle", waterLever.transform);
		Box(waterLever.gameObject, new Vector3(0.3f, 0.5f, 0.3f));
		// RingsButton sits under the UI root rather than the ingame screen, so hiding screens
		// doesn't hide it; LevelManager receives it below.
		GameObject rings = Make("RingsButton", ui);
		UILabel logLabel = Label("MessageLog", hud);
		UIWidget minimap = Add<UIWidget>("Minimap", hud);
		minimap.width = minimap.height = 200;
		LabelWith<DisplayShortFailureReason>("DisplayShortFailureReason", fail.transform);
		LabelWith<DisplayFailTips>("DisplayFailTips", fail.transform);

		// Planes
		GameObject planeSelect = Make("PlaneSelect");
		// All three lists are filled once per plane in the same loop. Index i means the same plane
		// in each list, which PlaneManager relies on when it uses CurrentPlane for both Planes and
		// FlightHandlerList.
		List<PlaneData> planeData = new List<PlaneData>();
		List<FlightHandler> planes = new List<FlightHandler>();
		List<WaterParticleData> sprays = new List<WaterParticleData>();
		string[] planeNames = { "Air Tanker", "Sea Plane" };
		for (int i = 0; i < 2; i++)
		{
			// Planes are inactive root objects on PlaneLayer; PlaneManager.SelectPlane activates
			// one of them.
			GameObject plane = Make("Plane" + i, null, false, PlaneLayer);
			FlightHandler flight = plane.AddComponent<FlightHandler>();
			flight.SelfRigidbody = plane.AddComponent<Rigidbody>();
			Box(plane, new Vector3(20, 5, 20));
			// The spray mask holds only FireLayer, which is 1 << 9 = 512.
			Add<WaterSprayHandler>("WaterSprayHandler" + i, plane.transform).AllowsLayers = 1 << FireLayer;
			// Gear handlers are numbered 0 and 1 on plane 0 and 2 and 3 on plane 1. The second
			// gear on each plane waits for the first.
			LandingGearHandler nose = Add<LandingGearHandler>("LandingGearHandler" + (2 * i), plane.transform);
			nose.FoldRotation = PlanePartHandler.Axis.X;
			nose.MovementAmount = 90;
			LandingGearHandler main = Add<LandingGearHandler>("LandingGearHandler" + (2 * i + 1), plane.transform);
			main.WaitForLandingGearIn = nose;
			main.MovementAmount = 2;
			sprays.Add(new WaterParticleData { WaterSprayParticles = Add<ParticleSystem>("WaterSpray" + i, plane.transform), PlaneID = i });
			planes.Add(flight);
			// Plane 1 is the sea plane, and each plane gets an inactive preview object under
			// PlaneSelect.
			planeData.Add(new PlaneData { PlaneName = planeNames[i], IsSeaPlane = i == 1, PlaneSelectObject = Make("PlaneSelect" + i, planeSelect.transform, false) });
		}

		// Managers
		PlaneManager planeManager = Add<PlaneManager>("PlaneManager");
		planeManager.Planes = planeData;
		FlightManager flightManager = Add<FlightManager>("FlightManager");
		flightManager.FlightHandlerList = planes;
		flightManager.InactiveWaypointMaterial = Mat("WaypointInactive");
		flightManager.ActiveWaypointMaterial = Mat("WaypointActive");
		flightManager.CollectedWaypointMaterial = Mat("WaypointCollected");
		// The mask is (1 << 8) | (1 << 4) = 272, so the altitude ray hits both the ground box and
		// the water box.
		flightManager.GroundLayers = (1 << GroundLayer) | (1 << WaterLayer);
		Add<WaterSprayerManager>("WaterSprayerManager").WaterData = sprays;
		GameManager gameManager = Add<GameManager>("GameManager");
		gameManager.TopBar = topBar;
		gameManager.JoystickControls = joystick;
		gameManager.AccelerometerControls = tilt;
		MapChunkManager chunks = Add<MapChunkManager>("MapChunkManager");
		chunks.MapContainer = mapContainer;
		chunks.GrassTexture = new Texture2D { name = "Grass" };
		Add<MessageLogManager>("MessageLogManager").MessageLogLabel = logLabel;
		Add<MinimapManager>("MinimapManager").MinimapWidget = minimap;
		MinimapCamera minimapCamera = Add<MinimapCamera>("MinimapCamera");
		minimapCamera.SelfCamera = minimapCamera.gameObject.AddComponent<Camera>();
		// FireManager and ShadowFollow start inactive and are listed below as objects that belong
		// only in a level.
		FireManager fireManager = Add<FireManager>("FireManager", null, false);
		fireManager.PossibleFireSpawns = fires;
		ShadowFollow shadow = Add<ShadowFollow>("ShadowFollow", null, false);
		// The shadow follows plane 0 only, 20 units below it.
		shadow.FollowTransform = planes[0].transform;
		shadow.Offset = new Vector3(0, -20, 0);
		MenuScreenManager screens = Add<MenuScreenManager>("MenuScreenManager");
		screens.MainMap = mainMap;
		screens.IngameOnlyObjects = new List<GameObject> { fireManager.gameObject, shadow.gameObject };
		// This order must match MenuScreenManager.ScreenNames: Loading, Ingame, ControlSelection,
		// Fail.
		screens.Screens = new List<GameObject> { loadingScreen, ingame, controlSelection, fail };
		Add<TimerManager>("TimerManager");
		Add<TutorialManager>("TutorialManager");
		Add<JeepDropManager>("JeepDropManager");
		Add<SkyboxManager>("SkyboxManager");
		WeatherManager weather = Add<WeatherManager>("WeatherManager");
		weather.RainWorld = Add<ParticleSystem>("Rain", weather.transform);
		weather.RainSplashController = Add<ParticleSystem>("RainSplash", weather.transform);
		weather.Lightning = Add<ParticleSystem>("Lightning", weather.transform);
		weather.SkyBox = Mesh(Make("SkyBox", weather.transform), "Sky");
		weather.MorningMaterial = Mat("SkyMorning");
		weather.DayMaterial = Mat("SkyDay");
		weather.AlmostNightMaterial = Mat("SkyAlmostNight");
		weather.NightMaterial = Mat("SkyNight");
		Add<UnlitManager>("UnlitManager").UnlitFakeLightingMats.Add(Mat("UnlitTerrain"));
		WindscreenWiperManager wipers = Add<WindscreenWiperManager>("WindscreenWiperManager");
		for (int i = 0; i < 2; i++) wipers.WindScreenWipers.Add(Make("Wiper" + i, wipers.transform));

		// Level
		LevelDataHandler levelData = Add<LevelDataHandler>("LevelData");
		// Prefabs is inactive, so the ring template under it never takes part in play;
		// LevelManager receives it as CollectableRing.
		GameObject prefabs = Make("Prefabs", null, false);
		GameObject ring = Make("CollectableRing", prefabs.transform, true, RingLayer);
		// Ring triggers are 60 by 60 by 10 on RingLayer, and CollectableHandler reacts when a
		// plane enters them.
		Box(ring, new Vector3(60, 60, 10), true);
		ring.AddComponent<CollectableHandler>();
		LevelManager level = Add<LevelManager>("LevelManager");
		level.Levels.Add(new LevelData { LevelName = "Mountain Island", SpawnAirports = airports });
		level.RingsButton = rings;
		level.CollectableEnabled = true;
		level.CollectableRing = ring;
		level.RingCollisionLayers = (1 << GroundLayer) | (1 << WaterLayer);
		// This lays out 250 rings in 10 rows of 25. x runs from -3900 to 3780 in steps of 320, z
		// from -3900 to 3300 in steps of 800, and y cycles through 300 to 900. For example, i = 26
		// gives (-3580, 800, -3100).
		for (int i = 0; i < 250; i++) level.CollectableRingPositions.Add(new Vector3(-3900 + i % 25 * 320, 300 + i % 7 * 100, -3900 + i / 25 * 800));
		level.PrimaryProFlaresBatch = Add<ProFlareBatch>("ProFlares");
		level.MinimapProFlaresBatch = Add<ProFlareBatch>("MinimapProFlares");
		level.CurLevelDataHandler = levelData;

		// Menu
		GameObject menu = Make("Menu", ui);
		// The HD map button's sprite, label and button handler are all on one object and are wired
		// into SetHDMapButtonState.
		UISprite hdButton = Add<UISprite>("SetHDMapButtonState", menu.transform);
		SetHDMapButtonState hdState = hdButton.gameObject.AddComponent<SetHDMapButtonState>();
		hdState.SelfSprite = hdButton;
		hdState.SelfLabel = Label("HDMapButtonLabel", hdButton.transform);
		hdState.SelfButtonHandler = hdButton.gameObject.AddComponent<MenuButtonHandler>();
		DownloadProgressManager progress = Add<DownloadProgressManager>("DownloadProgress", menu.transform);
		// The progress bar starts hidden and the label sits inside it, so
		// DownloadProgressManager.SetDownloadProgressState shows or hides both together.
		progress.ProgressObject = Make("DownloadProgressBar", progress.transform, false);
		progress.ProgressLabel = Label("DownloadProgressLabel", progress.ProgressObject.transform);
		foreach (VolumeBarHandler.VolumeBarMode mode in new[] { VolumeBarHandler.VolumeBarMode.Music, VolumeBarHandler.VolumeBarMode.SFX })
		{
			// Each bar is named after the mode's numeric value, and its onChange event calls that
			// mode's handler.
			UIScrollBar bar = Add<UIScrollBar>("VolumeBarHandler" + (int)mode, menu.transform);
			bar.gameObject.AddComponent<UIWidget>().width = 200;
			VolumeBarHandler handler = bar.gameObject.AddComponent<VolumeBarHandler>();
			handler.SelectedMode = mode;
			bar.onChange.Add(new EventDelegate(handler.OnVolumeChanged));
		}
		DontClickMe dontClick = Add<DontClickMe>("DontClickMe", menu.transform);
		dontClick.DragMessageLabel = Label("DragMessage", menu.transform);
		TweenPosition dragTween = dontClick.DragMessageLabel.gameObject.AddComponent<TweenPosition>();
		// The tween starts disabled, with a target 100 units up.
		dragTween.enabled = false;
		dragTween.to = new Vector3(0, 100, 0);
		dontClick.DragMessageTween = dragTween;
		Add<debugSetLodQuality>("debugSetLodQuality", menu.transform).LodLevelLabel = Label("LodQualityLabel", menu.transform);
		Make("debugHide", menu.transform).AddComponent<debugHide>();
		LabelWith<DisplayPlayerStats>("DisplayPlayerStats", menu.transform);
		LabelWith<DisplayStarsUnlockedLabel>("DisplayStarsUnlockedLabel", menu.transform);
		LabelWith<DisplayRandomPositiveMessage>("DisplayRandomPositiveMessage", menu.transform).PositivePhrases.AddRange(new[] { "Great flying!", "Well done pilot!", "The island thanks you!" });
		FeedbackPopupHandler feedback = Add<FeedbackPopupHandler>("FeedbackPopupHandler", ui);
		// Both popup containers start hidden, and the popup's title, message and button labels sit
		// inside its container.
		feedback.MessageContainer = Make("FeedbackContainer", feedback.transform, false);
		MessagePopupHandler popup = Add<MessagePopupHandler>("MessagePopupHandler", ui);
		popup.MessageContainer = Make("MessageContainer", popup.transform, false);
		popup.TitleLabel = Label("PopupTitle", popup.MessageContainer.transform);
		popup.MessageLabel = Label("PopupMessage", popup.MessageContainer.transform);
		popup.ButtonLabel = Label("PopupButton", popup.MessageContainer.transform);
		UIWidget banner = Add<UIWidget>("DisplayGoogleBannerSelfPos", ui);
		// Left, bottom, right and top are set to relative 0, 1, 1 and 1, so the banner becomes a
		// zero-height strip along the top edge of the UI root.
		banner.SetAnchor(uiRoot, 0, 0, 1, 0, 1, 0, 1, 0);
		banner.gameObject.AddComponent<DisplayGoogleBannerSelfPos>();
		VirtualBannerManager virtualBanner = Add<VirtualBannerManager>("VirtualBannerManager", ui);
		virtualBanner.VirtualBanner = Make("VirtualBanner", virtualBanner.transform, false);
		UIWidget tweenPanel = Add<UIWidget>("UIAnchorAdjustPositionTween", menu.transform);
		tweenPanel.width = 300;
		UIAnchorAdjustPositionTween anchorTween = tweenPanel.gameObject.AddComponent<UIAnchorAdjustPositionTween>();
		anchorTween.SelfWidget = tweenPanel;
		anchorTween.SelfPosTween = tweenPanel.gameObject.AddComponent<TweenPosition>();
		anchorTween.SelfPosTween.enabled = false;
		UIWidget bounceParent = Add<UIWidget>("BounceParent", menu.transform);
		bounceParent.width = 400;
		bounceParent.height = 80;
		// The bounce area is 400 by 80 and sits at (-300, -150), and SetTweenBounceBounds gets it
		// as ParentWidget.
		bounceParent.transform.localPosition = new Vector3(-300, -150, 0);
		SetTweenBounceBounds bounce = Add<SetTweenBounceBounds>("SetTweenBounceBounds", menu.transform);
		bounce.ParentWidget = bounceParent;
		bounce.SelfWidget = bounce.gameObject.AddComponent<UIWidget>();
		bounce.PositionTween = bounce.gameObject.AddComponent<TweenPosition>();
		bounce.PositionTween.enabled = false;
		// The table sits on the fail screen with three rows, each 40 high.
		UITable table = Add<UITable>("UpdateUITableOnEnable", fail.transform);
		table.gameObject.AddComponent<UpdateUITableOnEnable>().SelfUITable = table;
		for (int i = 0; i < 3; i++) Add<UIWidget>("TableRow" + i, table.transform).height = 40;
		DragPaper paper = Make("DragPaper", menu.transform).AddComponent<DragPaper>();
		paper.PaperSprite = Add<UITexture>("PaperTexture", paper.transform);
		paper.PaperContents = Make("PaperContents", paper.transform).transform;
		// The UI element tracks the first fire.
		Add<UIAlignWith3DObject>("UIAlignWith3DObject", ui).TargetTransform = fires[0].transform;

		// Cameras
		GameObject rig = Make("CameraRig");
		Camera mainCamera = Add<Camera>("DockToCameraPoint", rig.transform);
		DockToCameraPoint dock = mainCamera.gameObject.AddComponent<DockToCameraPoint>();
		// This adds three dock points at (0, 5, -30), (0, 15, -10) and (0, 25, 10), pitched 0, 10
		// and 20 degrees.
		for (int i = 0; i < 3; i++)
		{
			Transform point = Make("DockPoint" + i, rig.transform).transform;
			point.localPosition = new Vector3(0, 5 + i * 10, -30 + i * 20);
			point.localRotation = Quaternion.Euler(10 * i, 0, 0);
			dock.CameraDockPoints.Add(point);
		}
		SetCameraRenderDistances distances = Add<SetCameraRenderDistances>("SetCameraRenderDistances", rig.transform);
		distances.gameObject.AddComponent<Camera>();
		// Ground is drawn out to 20000 and fires out to 8000.
		distances.LayerMaskData.Add(new LayerMaskRenderDistanceOverride { LayerID = GroundLayer, ViewDistance = 20000 });
		distances.LayerMaskData.Add(new LayerMaskRenderDistanceOverride { LayerID = FireLayer, ViewDistance = 8000 });
		MakeCubemap cubemap = Make("MakeCubemap").AddComponent<MakeCubemap>();
		cubemap.SelfCamera = Add<Camera>("CubemapCamera");
		cubemap.InCubemap = new Cubemap { name = "Reflections" };
		// The beacon takes the name LightHandler0, the one number the runway lights leave free.
		LightHandler beacon = Add<LightHandler>("LightHandler0");
		Mesh(beacon.gameObject, "Beacon");
	}
}

// The game as the start builds it: host/'s scenes, driven frame by frame, with what Debug printed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Static state shared by all tests, which is why test parallelization is turned off for the
/// assembly.
/// </summary>
public static class World
{
	/// <summary>
	/// Every entry is "Type: message", so asserts look for prefixes such as "Log: ", "Error: " and
	/// "Exception".
	/// </summary>
	public static readonly List<string> Logs = new List<string>();
	public static string SaveFolder;

	static World()
	{
		// Hooked once in the static constructor; Load clears the list, so each test sees only its
		// own logs.
		Application.logMessageReceived += (message, trace, type) => Logs.Add(type + ": " + message);
	}

	/// <summary>Loads scene_loading and runs until scene_menu is up; before runs after the project settings, ahead of the first scene.</summary>
	public static void Start(Action before = null)
	{
		Load(before);
		// 3.5 s is the time the loading scene is given to hand over to the menu.
		Run(3.5f);
		Assert.NotNull(Find("LevelManager"));
	}

	/// <summary>Loads scene_loading with a fresh save folder and log.</summary>
	public static void Load(Action before = null)
	{
		Scenes.Register();
		// The folder name is picked once per process; each Load deletes and recreates it so every
		// test starts with no save files.
		SaveFolder ??= Path.Combine(Path.GetTempPath(), "aft-tests-" + Guid.NewGuid());
		if (Directory.Exists(SaveFolder)) Directory.Delete(SaveFolder, true);
		Directory.CreateDirectory(SaveFolder);
		Engine.SetPersistentDataPath(SaveFolder);
		Logs.Clear();
		// Runs after the folder exists, so Save can put files in place before the game reads them.
		before?.Invoke();
		Engine.Start("scene_loading");
	}

	/// <summary>
	/// Seconds are rounded to a whole number of frames at Engine.FrameTime.
	/// </summary>
	public static void Run(float seconds) => Frames((int)Math.Round(seconds / Engine.FrameTime));

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Step();
		// Any Exception logged during the steps fails the test; RunUntil does not make this check.
		Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
	}

	public static void RunUntil(Func<bool> done, int maxFrames = 200000)
	{
		for (int i = 0; i < maxFrames && !done(); i++) Engine.Step();
		// Fails if the condition is still false after maxFrames steps.
		Assert.True(done());
	}

	/// <summary>
	/// Searches active objects only and returns null if none match, which is what the Assert.Null
	/// checks depend on.
	/// </summary>
	public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(o => o.name == name);
	public static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();
	public static void Send(string name, string message, object arg = null) => Find(name).SendMessage(message, arg);
	public static string Text(string label) => Get<UILabel>(label).text;

	public static LevelManager.PlayerLevelStates State => LevelManager.Instance.ActiveLevelState;

	public static void StartMission(int plane = 0)
	{
		Send("LevelManager", "PrepareMission", plane);
		RunUntil(() => State == LevelManager.PlayerLevelStates.Ingame);
		// One more frame after Ingame so the start-of-mission setup has run.
		Frames(1);
	}

	/// <summary>
	/// CurrentPlane is -1 in the menu, so this is only usable during a mission.
	/// </summary>
	public static FlightHandler Plane => FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane];

	/// <summary>
	/// Reads the private Sources list and indexes it by the SoundList value.
	/// </summary>
	public static AudioSource Sound(SoundManager.SoundList sound) =>
		((List<AudioSource>)typeof(SoundManager).GetField("Sources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SoundManager.Instance))[(int)sound];

	public static string Saved(SaveDataManager.SaveDataTypes type) => File.ReadAllText(Path.Combine(SaveFolder, type + ".xml"));

	public static void Save(SaveDataManager.SaveDataTypes type, string fields)
	{
		// Each save type is wrapped in its own root element around the given fields.
		string store = type == SaveDataManager.SaveDataTypes.SavedData_Settings ? "SettingsStore" : "AnalyticsStore";
		File.WriteAllText(Path.Combine(SaveFolder, type + ".xml"), "<" + store + ">" + fields + "</" + store + ">");
	}
}

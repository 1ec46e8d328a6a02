/*
 * Saves settings and analytics as two XML files in Application.persistentDataPath, each named
 * after its SaveDataTypes value, for example "SavedData_Settings.xml". Awake loads both stores and
 * uses defaults when a file is missing. Other managers change fields on PlayerSettings or
 * PlayerAnalytics and then call SaveSingle, which rewrites only that one store's file.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;

public class AnalyticsStore {
	public float														TotalPlayTime;
	public int															TotalPlays;
	public int															TotalCrashes;
	public int															LastUsedPlaneID;
	public int															TotalRingsCollected;
	public bool															HasDownloadedHDMap;
}

public class SettingsStore {
	public GameManager.QualityLevels									QualityLevel					= GameManager.QualityLevels.Mid;
	public float														SoundMusicVolume				= 1;
	public float														SoundEffectsVolume				= 1;
}

public class SaveDataManager : MonoBehaviour {
	public static SaveDataManager										Instance;

	public enum SaveDataTypes {
		SavedData_Settings,
		SavedData_Analytics
	}

	public AnalyticsStore												PlayerAnalytics					= new AnalyticsStore();
	public SettingsStore												PlayerSettings					= new SettingsStore();

	void Awake () {
		Instance = this;
		// If a file exists but can't be deserialized, the exception leaves Awake. The store then
		// keeps its initializer default, and the analytics load after it doesn't run.
		PlayerSettings = Load<SettingsStore>(SaveDataTypes.SavedData_Settings);
		PlayerAnalytics = Load<AnalyticsStore>(SaveDataTypes.SavedData_Analytics);
	}

	string GetSavePath (SaveDataTypes Type) {
		return Path.Combine(Application.persistentDataPath, Type + ".xml");
	}

	T Load<T> (SaveDataTypes Type) where T : new() {
		if (!File.Exists(GetSavePath(Type))) {
			// A missing file gives the class defaults: Mid quality and both volumes at 1 for
			// settings, and all zeros and false for analytics.
			return new T();
		}
		using (FileStream SaveFile = File.OpenRead(GetSavePath(Type))) {
			return (T)new XmlSerializer(typeof(T)).Deserialize(SaveFile);
		}
	}

	public void SaveSingle (SaveDataTypes Type) {
		// Any type other than Settings saves the analytics store.
		object Store = (Type == SaveDataTypes.SavedData_Settings) ? (object)PlayerSettings : PlayerAnalytics;
		Directory.CreateDirectory(Application.persistentDataPath);
		// File.Create truncates an existing file, so every save replaces the whole store.
		using (FileStream SaveFile = File.Create(GetSavePath(Type))) {
			new XmlSerializer(Store.GetType()).Serialize(SaveFile, Store);
		}
	}
}

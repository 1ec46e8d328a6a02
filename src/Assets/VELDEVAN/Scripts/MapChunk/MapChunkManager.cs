/*
 * Streams a grid of terrain chunks. Init builds a TotalXChunks by TotalYChunks table and fills
 * every cell with a low quality prefab from Resources; then per-chunk MapChunkHandler components
 * call AsyncLoadMapChunk and UnLoadMapChunk as the plane moves. Each cell keeps its low quality
 * object, hidden rather than destroyed while a high quality or HD replacement is shown, so
 * unloading only destroys the replacement and re-enables it. HD chunks come from an asset bundle
 * that DownloadHDMap puts in the cache, and IsHDMapDownloading and IsHDMapLoading gate concurrent
 * use of that bundle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapChunkManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; handlers reach the manager only through this, and the last instance to
	/// wake replaces any earlier one.
	/// </summary>
	public static MapChunkManager Instance;

	public GameObject MapContainer;
	public Texture2D GrassTexture; // Used to make sure we preserve settings and such using one lone instance that cannot be deleted

	/// <summary>
	/// Becomes true at the end of LoadPreMap, once every empty cell holds its low quality chunk.
	/// </summary>
	public bool IsPreMapReady { get; set; }
	public bool IsHDMapAvailable { get; set; }

	public int TotalXChunks = 8;
	public int TotalYChunks = 8;
	public int ChunkSize = 1050;
	public float ChunkScale = 1.0f;
	public bool UseReversedX = false;
	public bool UseReversedZ = false;
	public string LowQualityLoadPrepend = "PRELOAD";
	public string HighQualityLoadPrepend = "LOD";
	public string HighDefinitionLoadPrepend = "HD";
	/// <summary>
	/// Indexed as MapChunk.X[x].Y[y] and empty until PrepareChunkData runs, so a load or unload
	/// before Init fails on the list index.
	/// </summary>
	public MapChunkDataStorage MapChunk = new MapChunkDataStorage();

	void Awake()
	{
		Instance = this;
	}

	void OnEnable()
	{
		ChunkScale = MapContainer.transform.localScale.x;
	}

	/// <summary>
	/// Must run before any handler asks for loads. It seeds IsHDMapAvailable from the saved flag,
	/// rebuilds the grid and then preloads it, in that order, because LoadPreMap indexes the grid.
	/// </summary>
	public void Init()
	{
		if (SaveDataManager.Instance.PlayerAnalytics.HasDownloadedHDMap)
		{
			IsHDMapAvailable = true;
		}
		else
		{
			IsHDMapAvailable = false;
		}

		PrepareChunkData();		
		LoadPreMap();
	}

	private void PrepareChunkData()
	{
		// If something went wrong and we still got some MapChunk storage, delete it and reset the data
		if (MapChunk.X.Count > 0)
		{
			Debug.Log("MapChunk data already exists! Clearing MapChunk data.");
			MapChunk.X.Clear();
		}

		// Every cell starts in state None, which LoadPreMap takes as the cue to spawn its low
		// quality chunk.
		for (int i = 0; i < TotalXChunks; i++)
		{
			MapChunk.X.Add( new MapChunkDataStorageX() );
			for (int j = 0; j < TotalYChunks; j++)
			{
				MapChunk.X[i].Y.Add( new MapChunkDataStorageY() );
			}
		}
	}

	private void LoadPreMap()
	{
		for (int i = 0; i < TotalXChunks; i++)
		{
			for (int j = 0; j < TotalYChunks; j++)
			{
				// Only load preload map for chunk if it's still empty, avoid overriding
				if (MapChunk.X[i].Y[j].ChunkState == MapChunkDataStorageY.ChunkStates.None)
				{
					// Resource names are the prefix, then " X" with the cell's x index and " Y"
					// with its y index, e.g. PRELOAD X2 Y5 for cell 2,5.
					Object MapChunkObject = Resources.Load(LowQualityLoadPrepend + " X" + i + " Y" + j);
                    GameObject MapChunkObj = Object.Instantiate(MapChunkObject) as GameObject;

                    // Add MapChunkHandler and set MapChunk X,Y
                    MapChunkHandler NewHandler = MapChunkObj.AddComponent<MapChunkHandler>();
					NewHandler.MapChunkX = i;
					NewHandler.MapChunkY = j;
					NewHandler.ChunkStateType = MapChunkDataStorageY.ChunkStates.LowQuality;

					MapChunkObj.transform.parent = MapContainer.transform;
					MapChunkObj.transform.localScale = Vector3.one;

					// Centres cells around the container origin. With 8 chunks of 1050 the
					// centring term is 1050*4 - 525 = 3675, so unreversed i=0 lands at 7350 - 3675
					// = 3675 and i=7 at -3675. Reversed, the first term becomes ChunkSize*(i+1),
					// so i=0 gives 1050 - 3675 = -2625. ChunkSize/2 is integer division, and the
					// result is then scaled by the container's X scale.
					float MapChunkXPos = ( (UseReversedX) ? ( (TotalXChunks * ChunkSize) - (ChunkSize * (TotalXChunks - (i + 1))) ) : (ChunkSize * (TotalXChunks - (i + 1)) ) ) 
						- ( (ChunkSize * (TotalXChunks / 2.0f)) - (ChunkSize / 2.0f) );
						MapChunkXPos *= MapContainer.transform.localScale.x;

					// Assigning parent keeps the prefab's world position, so its own world Y is
					// read here and scaled by the container's Y scale.
					float MapChunkYPos = MapChunkObj.transform.position.y * MapContainer.transform.localScale.y;

                    float MapChunkZPos = ( (UseReversedZ) ? ( (TotalYChunks * ChunkSize) - (ChunkSize * (TotalYChunks - (j + 1))) ) : (ChunkSize * (TotalYChunks - (j + 1)) ) ) 
						- ( (ChunkSize * (TotalYChunks / 2.0f)) - (ChunkSize / 2.0f) );
						MapChunkZPos *= MapContainer.transform.localScale.z;

					MapChunkObj.transform.position = new Vector3(MapChunkXPos, MapChunkYPos, MapChunkZPos);

					// Store our mapchunk data in MapData
					MapChunk.X[i].Y[j].ChunkObject = MapChunkObj;
					// The same object is stored twice: ChunkObject is whatever is shown now, and
					// CachedLowQualityChunkObject is what UnLoadMapChunk restores later.
					MapChunk.X[i].Y[j].CachedLowQualityChunkObject = MapChunkObj;
					MapChunk.X[i].Y[j].ChunkState = MapChunkDataStorageY.ChunkStates.LowQuality;
				}
				else
				{
					Debug.Log("MapChunk X" + i + ", Y" + j + " does not have an empty chunk state, no need to preload/load this chunk again!");
				}
			}
		}

		IsPreMapReady = true;
	}

	/// <summary>
	/// Returns a cell to low quality. A cell already at low quality is left alone; otherwise the
	/// shown high quality or HD object is destroyed and the cached low object is re-enabled, which
	/// also restarts its handler's cooldown through OnEnable.
	/// </summary>
	public void UnLoadMapChunk(int CurX, int CurY)
	{
		if(MapChunk.X[CurX].Y[CurY].ChunkState == MapChunkDataStorageY.ChunkStates.LowQuality)
		{
			Debug.Log("MapChunk X: " + CurX + ", Y:" + CurY + " is already in a LowQuality state!");
			return;
		}
		Object.Destroy( MapChunk.X[CurX].Y[CurY].ChunkObject );

		MapChunk.X[CurX].Y[CurY].ChunkObject = MapChunk.X[CurX].Y[CurY].CachedLowQualityChunkObject;
		MapChunk.X[CurX].Y[CurY].ChunkObject.SetActive(true);
		MapChunk.X[CurX].Y[CurY].ChunkState = MapChunkDataStorageY.ChunkStates.LowQuality;
	}

	public bool IsHDMapDownloading { get; private set; }
	public bool IsHDMapLoading { get; private set; }

	public void DownloadHDMap()
	{
		StartCoroutine(ForceDownloadHDMap());
	}

	/// <summary>
	/// Fetches the HD bundle into the cache without loading any chunk from it, and a second call
	/// exits at once while one is running. During the download, handlers drop their chunks to low
	/// quality. Success is saved, so Init marks the HD map available in later sessions.
	/// </summary>
	IEnumerator ForceDownloadHDMap()
	{
		if (IsHDMapDownloading)
		{
			yield break;
		}

		// LoadFromCacheOrDownload needs the cache system ready, so this waits for it frame by
		// frame.
		while (!Caching.ready)
		{
			yield return null;
		}

		DownloadProgressManager.Instance.SetDownloadProgressState(true);
		DownloadProgressManager.Instance.SetPrependString("HD map downloading");
		IsHDMapDownloading = true;

		// Version 0 is used both here and in AsyncLoadMapChunk; the two must match for the later
		// load to be served from the cache.
		WWW HDMapWWW = WWW.LoadFromCacheOrDownload("http://assets.example/assetbundles/com.example.AirplaneFirefighterSimulator/mountainmap.hd", 0);
		while (!HDMapWWW.isDone)
		{
			DownloadProgressManager.Instance.UpdateProgress(HDMapWWW.progress);
			yield return null;
		}
			
		// On failure the map is marked unavailable, so later calls to AsyncLoadMapChunk take the
		// high quality path instead.
		if (HDMapWWW.error != null)
		{
			IsHDMapAvailable = false;
			IsHDMapDownloading = false;
			DownloadProgressManager.Instance.SetDownloadProgressState(false);
			Debug.Log("Failed to download map.. " + HDMapWWW.error);

			MessagePopupHandler.Instance.SetValues("Download Failed!", "Failed to download HD map! Make sure you have an active connection and enough free space available and try again later!", "Tap to continue!", true);

			HDMapWWW.Dispose();
			yield break;
		}
			
		// Only the cache entry is wanted here, so the download object is released straight away.
		HDMapWWW.Dispose();
		DownloadProgressManager.Instance.SetDownloadProgressState(false);

		IsHDMapAvailable = true;
		IsHDMapDownloading = false;
		SaveDataManager.Instance.PlayerAnalytics.HasDownloadedHDMap = true;
		SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
		SetHDMapButtonState.Instance.UpdateState();
    }

	/// <summary>
	/// Synchronous load that always uses the high quality resource. It returns early only when the
	/// cell is already high quality and no HD map exists, and it hides the shown object rather than
	/// destroying it.
	/// </summary>
	public void LoadMapChunk(int CurX, int CurY)
	{
		if(MapChunk.X[CurX].Y[CurY].ChunkState == MapChunkDataStorageY.ChunkStates.HighQuality && !IsHDMapAvailable)
		{
			Debug.Log("MapChunk X:" + CurX + ", Y:" + CurY + " is already loaded in a HighQuality state!"); 
			return;
		}

		GameObject MapChunkObj;
		MapChunkHandler CurMapChunkHandler;

		GameObject NewChunk = Resources.Load(HighQualityLoadPrepend + " X" + CurX + " Y" + CurY) as GameObject;

		MapChunk.X[CurX].Y[CurY].ChunkObject.SetActive(false);

		MapChunkObj = Instantiate(NewChunk) as GameObject;

		CurMapChunkHandler = MapChunkObj.AddComponent<MapChunkHandler>();
		CurMapChunkHandler.MapChunkX = CurX;
		CurMapChunkHandler.MapChunkY = CurY;
		CurMapChunkHandler.ChunkStateType = MapChunkDataStorageY.ChunkStates.HighQuality;

		MapChunkObj.transform.parent = MapContainer.transform;
		MapChunkObj.transform.localScale = Vector3.one;

		float MapChunkXPos = ( (UseReversedX) ? ( (TotalXChunks * ChunkSize) - (ChunkSize * (TotalXChunks - (CurX + 1))) ) : (ChunkSize * (TotalXChunks - (CurX + 1)) ) ) 
			- ( (ChunkSize * (TotalXChunks / 2.0f)) - (ChunkSize / 2.0f) );
		MapChunkXPos *= MapContainer.transform.localScale.x;

		// Y comes straight from the cached low quality chunk's world position, which already
		// includes the container scale applied in LoadPreMap.
		float MapChunkYPos = MapChunk.X[CurX].Y[CurY].CachedLowQualityChunkObject.transform.position.y; // Use the default Y from our initial PLOAD chunk  

        float MapChunkZPos = ( (UseReversedZ) ? ( (TotalYChunks * ChunkSize) - (ChunkSize * (TotalYChunks - (CurY + 1))) ) : (ChunkSize * (TotalYChunks - (CurY + 1)) ) ) 
			- ( (ChunkSize * (TotalYChunks / 2.0f)) - (ChunkSize / 2.0f) );
		MapChunkZPos *= MapContainer.transform.localScale.z;

		MapChunkObj.transform.position = new Vector3(MapChunkXPos, MapChunkYPos, MapChunkZPos);

		MapChunk.X[CurX].Y[CurY].ChunkObject = MapChunkObj;
		MapChunk.X[CurX].Y[CurY].ChunkState = CurMapChunkHandler.ChunkStateType;
	}

	/// <summary>
	/// Replaces a cell's shown object with an HD chunk when the HD map is available, otherwise with
	/// the high quality resource, and skips the work when the cell already holds that kind. It
	/// yields across frames, so the old object is looked up only after loading finishes.
	/// </summary>
	public IEnumerator AsyncLoadMapChunk(int CurX, int CurY)
	{
		if (MapChunk.X[CurX].Y[CurY].ChunkState == MapChunkDataStorageY.ChunkStates.HighQuality && !IsHDMapAvailable)
		{
			Debug.Log("MapChunk X:" + CurX + ", Y:" + CurY + " is already loaded in a HighQuality state!");
			yield break;
		}

		if (MapChunk.X[CurX].Y[CurY].ChunkState == MapChunkDataStorageY.ChunkStates.HighDefinition && IsHDMapAvailable)
		{
			Debug.Log("MapChunk X:" + CurX + ", Y:" + CurY + " is already loaded in a HighDefinition state!"); 
			yield break;
		}

		GameObject NewChunkObj;
		MapChunkHandler CurMapChunkHandler;

		if(IsHDMapAvailable)
		{
			while (!Caching.ready)
			{
				yield return null;
			}

            // HD loads wait until any download and any other HD load have finished. The
            // IsHDMapLoading check and its assignment run with no yield between them, so only one
            // coroutine has the bundle open at a time.
            while (IsHDMapDownloading)
            {
                yield return null;
            }

            while (IsHDMapLoading)
			{
				yield return null;
			}

			IsHDMapLoading = true;

			// Same URL and version as ForceDownloadHDMap, so after a download this is normally
			// read from the cache.
			WWW HDMapWWW = WWW.LoadFromCacheOrDownload("http://assets.example/assetbundles/com.example.AirplaneFirefighterSimulator/mountainmap.hd", 0);
			while (!HDMapWWW.isDone)
			{
				yield return null;
			}

			// On failure the lock is released, and the cell keeps its current object and state.
			if (HDMapWWW.error != null)
			{
				Debug.Log("Failed to download HD map chunk!" + HDMapWWW.error);
				IsHDMapLoading = false;
				HDMapWWW.Dispose();
				yield break;
			}

			AssetBundle HDMapBundle = HDMapWWW.assetBundle;

			// Bundle assets are named like the resources, but with the HD prefix and a .prefab
			// suffix, e.g. HD X2 Y5.prefab.
			AssetBundleRequest ChunkLoad = HDMapBundle.LoadAssetWithSubAssetsAsync(HighDefinitionLoadPrepend + " X" + CurX + " Y" + CurY + ".prefab", typeof(GameObject));
			while (!ChunkLoad.isDone)
			{
				yield return null;
			}

			NewChunkObj = Instantiate(ChunkLoad.asset) as GameObject;

			// Remove the overlay texture to solve color sharp transition issues
			MeshRenderer NewChunkMeshRenderer = NewChunkObj.GetComponentInChildren<MeshRenderer>();
			if (NewChunkMeshRenderer != null)
			{
				Destroy(NewChunkMeshRenderer.material.GetTexture("_OverlayTex"));
				NewChunkMeshRenderer.material.SetTexture("_OverlayTex", GrassTexture);
			}
			else
			{
				Debug.Log("Could not find MeshRenderer on NewChunkObj!");
			}

			IsHDMapLoading = false;
			// Unload(false) releases the bundle but keeps the instantiated chunk and the assets
			// already loaded from it.
			HDMapBundle.Unload(false);
			HDMapWWW.Dispose();

			CurMapChunkHandler = NewChunkObj.AddComponent<MapChunkHandler>();
			CurMapChunkHandler.MapChunkX = CurX;
			CurMapChunkHandler.MapChunkY = CurY;
			CurMapChunkHandler.ChunkStateType = MapChunkDataStorageY.ChunkStates.HighDefinition;
		}
		else
		{
			ResourceRequest ChunkLoad = Resources.LoadAsync(HighQualityLoadPrepend + " X" + CurX + " Y" + CurY);
			while (!ChunkLoad.isDone)
			{
				yield return null;
			}

			NewChunkObj = Instantiate(ChunkLoad.asset) as GameObject;
			CurMapChunkHandler = NewChunkObj.AddComponent<MapChunkHandler>();
			CurMapChunkHandler.MapChunkX = CurX;
			CurMapChunkHandler.MapChunkY = CurY;
			CurMapChunkHandler.ChunkStateType = MapChunkDataStorageY.ChunkStates.HighQuality;
		}

		// The low quality object is only hidden, so UnLoadMapChunk can bring it back; any other
		// object, a previous high quality or HD chunk, is destroyed.
		if (MapChunk.X[CurX].Y[CurY].ChunkObject == MapChunk.X[CurX].Y[CurY].CachedLowQualityChunkObject)
		{
			MapChunk.X[CurX].Y[CurY].ChunkObject.SetActive(false);
		}
		else
		{
			Destroy(MapChunk.X[CurX].Y[CurY].ChunkObject);
		}
			
		NewChunkObj.transform.parent = MapContainer.transform;
		NewChunkObj.transform.localScale = Vector3.one;

		float MapChunkXPos = ((UseReversedX) ? ( (TotalXChunks * ChunkSize) - (ChunkSize * (TotalXChunks - (CurX + 1))) ) : (ChunkSize * (TotalXChunks - (CurX + 1))) )
			- ((ChunkSize * (TotalXChunks / 2.0f)) - (ChunkSize / 2.0f));
		MapChunkXPos *= MapContainer.transform.localScale.x;

		float MapChunkYPos = MapChunk.X[CurX].Y[CurY].CachedLowQualityChunkObject.transform.position.y; // Use the default Y from our initial PLOAD chunk

        float MapChunkZPos = ((UseReversedZ) ? ((TotalYChunks * ChunkSize) - (ChunkSize * (TotalYChunks - (CurY + 1)))) : (ChunkSize * (TotalYChunks - (CurY + 1))))
			- ((ChunkSize * (TotalYChunks / 2.0f)) - (ChunkSize / 2.0f));
		MapChunkZPos *= MapContainer.transform.localScale.z;

		NewChunkObj.transform.position = new Vector3(MapChunkXPos, MapChunkYPos, MapChunkZPos);

		// The cell's state is copied from the new handler, so it always matches that handler's
		// ChunkStateType.
		MapChunk.X[CurX].Y[CurY].ChunkObject = NewChunkObj;
		MapChunk.X[CurX].Y[CurY].ChunkState = CurMapChunkHandler.ChunkStateType;
	}
}

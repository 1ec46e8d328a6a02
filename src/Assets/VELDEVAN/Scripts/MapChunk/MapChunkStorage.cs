using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid of chunk slots, indexed X[x].Y[y] and filled by MapChunkManager.PrepareChunkData.
/// </summary>
public class MapChunkDataStorage
{
	public List<MapChunkDataStorageX> X = new List<MapChunkDataStorageX>();
}

public class MapChunkDataStorageX
{
	public List<MapChunkDataStorageY> Y = new List<MapChunkDataStorageY>();
}

public class MapChunkDataStorageY
{
	// 4 states, either does not exist (unloaded), low quality (initial state), high quality (when plane is close) and high definition (when the HD map is available)
	public enum ChunkStates
	{
		None = 0,
		LowQuality = 1,
		HighQuality = 2,
		HighDefinition = 3,
	};

	public ChunkStates ChunkState = ChunkStates.None;
	public GameObject ChunkObject = null;
	/// <summary>
	/// The preload instance, kept for the whole session and hidden, not destroyed, while a better
	/// chunk is shown.
	/// </summary>
	public GameObject CachedLowQualityChunkObject = null;
}

/*
 * Watches one map chunk and asks MapChunkManager to swap it for a finer or coarser version,
 * depending on how far the current plane is, measured on the XZ plane only. Every chunk object the
 * manager spawns gets one of these, with its grid cell and the quality it was spawned at. A
 * handler acts at most once per enable. After a load or unload it stops: the replacement object
 * carries its own handler, or the restored low quality object is re-enabled, which resets the flag
 * and cooldown in OnEnable.
 */
using UnityEngine;

public class MapChunkHandler : MonoBehaviour
{
	public int MapChunkX { get; set; }
	public int MapChunkY { get; set; }
	public MapChunkDataStorageY.ChunkStates ChunkStateType = MapChunkDataStorageY.ChunkStates.None;

    /// <summary>
    /// Set once a swap has been requested, so this chunk never queues a second load or unload
    /// before its object is replaced or re-enabled.
    /// </summary>
    private bool HasTriggered = false;
    private float TimeSinceLastSwitch = 0;

	void OnEnable()
	{
		HasTriggered = false;
        TimeSinceLastSwitch = 0.0f;
    }
	void Update () 
	{
        // Counts unscaled time clamped to maximumDeltaTime, so a long hitch adds at most one
        // capped frame. Nothing happens until 5 seconds after the chunk appeared, which keeps a
        // freshly swapped chunk from flipping straight back.
        TimeSinceLastSwitch += Mathf.Clamp(Time.unscaledDeltaTime, 0.0f, Time.maximumDeltaTime);
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame || HasTriggered || TimeSinceLastSwitch <= 5.0f)
		{
			return;
		}

		Vector3 PlanePosition = FlightManager.Instance.FlightHandlerList[ PlaneManager.Instance.CurrentPlane ].CachedPlanePosition;
		Vector3 MapChunkLocation = this.transform.position;
		MapChunkLocation.y = 0.0f;

		Vector3 PlanePositionXZ = new Vector3(PlanePosition.x, 0.0f, PlanePosition.z);
		// Squared distance, compared below against 5000 squared times the multiplier, so the
		// switch radius is 5000 times the multiplier's square root: High 15 gives about 19,365
		// units, Mid 10.5 about 16,202, Low 6 about 12,247, and any other level keeps 1, which is
		// 5000.
		float DistanceToPlanePosition = Vector3.SqrMagnitude(PlanePositionXZ - MapChunkLocation);

        float QualityLevelMultiplier = 1.0f;
        switch(SaveDataManager.Instance.PlayerSettings.QualityLevel)
        {
            case GameManager.QualityLevels.High:
                QualityLevelMultiplier = 15.0f;
                break;
            case GameManager.QualityLevels.Mid:
                QualityLevelMultiplier = 10.5f;
                break;
            case GameManager.QualityLevels.Low:
                QualityLevelMultiplier = 6.0f;
                break;
        }

        // While the HD map downloads, every chunk above low quality falls back to its cached low
        // quality object.
        if (MapChunkManager.Instance.IsHDMapDownloading)
        {
            if (ChunkStateType != MapChunkDataStorageY.ChunkStates.LowQuality)
            {
                MapChunkManager.Instance.UnLoadMapChunk(MapChunkX, MapChunkY);
            }
        }
        else
        {
            switch (ChunkStateType)
            {
                case MapChunkDataStorageY.ChunkStates.LowQuality:
                    // If LowQuality and the plane is over it, load next map chunk
                    if (DistanceToPlanePosition < (5000.0f * 5000.0f) * QualityLevelMultiplier)
                    {
                        StartCoroutine(MapChunkManager.Instance.AsyncLoadMapChunk(MapChunkX, MapChunkY));
                        HasTriggered = true;
                    }
                    break;
                case MapChunkDataStorageY.ChunkStates.HighQuality:
                    // If Plane has left the node, scrap the high quality chunk
                    if (DistanceToPlanePosition >= (5000.0f * 5000.0f) * QualityLevelMultiplier)
                    {
                        MapChunkManager.Instance.UnLoadMapChunk(MapChunkX, MapChunkY);
                        HasTriggered = true;
                    }
                    else if (MapChunkManager.Instance.IsHDMapAvailable)
                    {
                        StartCoroutine(MapChunkManager.Instance.AsyncLoadMapChunk(MapChunkX, MapChunkY));
                        HasTriggered = true;
                    }
                    break;
                case MapChunkDataStorageY.ChunkStates.HighDefinition:
                    // If Plane has left the node, scrap the high def chunk
                    if (DistanceToPlanePosition >= (5000.0f * 5000.0f) * QualityLevelMultiplier)
                    {
                        MapChunkManager.Instance.UnLoadMapChunk(MapChunkX, MapChunkY);
                        HasTriggered = true;
                    }
                    else if(!MapChunkManager.Instance.IsHDMapAvailable)
                    {
                        StartCoroutine(MapChunkManager.Instance.AsyncLoadMapChunk(MapChunkX, MapChunkY));
                        HasTriggered = true;
                    }
                    break;
            }
        }
    }
}

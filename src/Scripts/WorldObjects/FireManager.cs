/*
 * Spawns fires at random spawn points while the level is in game, marks each one on the minimap
 * and posts a message; putting a fire out hides it, disables its marker and counts it. Update
 * handles timing: the first fire comes after 10 seconds, and later attempts come every 90 seconds
 * plus a random 0 to 90. ActivateNewFire and FirePutOut share the active count, the per-spawn
 * marker IDs and the last chosen index. Reset, run on every enable, clears the counts, markers and
 * spawns.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireManager : MonoBehaviour
{
    public static FireManager Instance;

    /// <summary>
    /// A spawn being active means its fire is burning, and its index is the ID that FirePutOut
    /// receives.
    /// </summary>
    public List<GameObject> PossibleFireSpawns = new List<GameObject>();

    public int MaxFiresAtOnce = 3;
    
    public int TotalFiresPutOut { get; set; }
    
    /// <summary>
    /// Kept separately from the spawns' active flags; ActivateNewFire and FirePutOut keep the two
    /// in step.
    /// </summary>
    int TotalActiveFires;

    float TimeSinceLastFire;
    float NextFireRandTimeDiff;
    bool HasInitialFireSpawned;
  
    /// <summary>
    /// -1 means no spawn has been chosen yet, so the first pick may land anywhere.
    /// </summary>
    int LastFireDest = -1;

    /// <summary>
    /// Holds one minimap marker ID per spawn, at the same index as PossibleFireSpawns, and -1 until
    /// a marker is created.
    /// </summary>
    List<int> FireSpawnMarkerIDs = new List<int>();

    void Start()
    {
        // Unity runs OnEnable before Start on first enable, so Reset runs before this list is
        // filled; that is harmless because Reset never reads it.
        for (int i = 0; i < PossibleFireSpawns.Count; i++)
        {
            FireSpawnMarkerIDs.Add(-1);
        }
    }

    void OnEnable()
    {
        Instance = this;

        Reset();
    }

    void OnDisable()
    {
        Instance = null;
    }

    public void Reset()
    {
        TotalFiresPutOut = 0;
        TotalActiveFires = 0;
        LastFireDest = -1;

        HasInitialFireSpawned = false;
        
        MinimapManager.Instance.ClearAllMarkers();

        foreach (GameObject Fire in PossibleFireSpawns)
        {
            Fire.SetActive(false);
        }
    }
    
    public float GetDistanceFromClosestFire()
    {
        // Height is zeroed on both positions, so only horizontal distance counts.
        Vector3 PlanePos = FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].CachedPlanePosition;
        PlanePos.y = 0f;
        
        // Stays -1 when no fire is active, which is the return value for that case; for example a
        // plane at (0,500,0) and a fire at (30,0,40) give 50.
        float Closest = -1f;
        
        for (int i = 0; i < PossibleFireSpawns.Count; i++)
        {
            if (!PossibleFireSpawns[i].activeSelf) continue;

            Vector3 FirePos = PossibleFireSpawns[i].transform.position;
            FirePos.y = 0f;
            
            float CurDist = Vector3.Distance(FirePos, PlanePos);
            // A negative Closest means nothing has been found yet, so the first active fire always
            // sets it.
            if (CurDist < Closest || Closest < 0f) Closest = CurDist;
        }
        
        return Closest;
    }

    private void Update()
    {
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

        // The timer only advances in game, so other level states freeze it.
        TimeSinceLastFire += Time.deltaTime;

        // first spawn will be at 10 seconds, subsequent fires will be every 90 seconds + a diff. between 0-90

        if (HasInitialFireSpawned)
        {
            // For example, with a random extra of 30 the next attempt comes 120 seconds after the
            // last one.
            if (TimeSinceLastFire >= 90f + NextFireRandTimeDiff)
            {
                ActivateNewFire();
            }
        }
        else if (TimeSinceLastFire >= 10f)
        {
            HasInitialFireSpawned = true;
            ActivateNewFire();
        }
    }

    public void ActivateNewFire()
    {
        // The timer and random delay reset before the checks, so even a refused attempt waits a
        // full new interval.
        TimeSinceLastFire = 0f;
        NextFireRandTimeDiff = Random.Range(0f, 90f);

        if (TotalActiveFires >= MaxFiresAtOnce) return; // cant activate a new fire we got enough already

        // Requires more spawns than the maximum. With 4 spawns and a maximum of 3, at most 2 fires
        // are active here, and excluding the last pick still leaves one free spawn, so the loop
        // below ends while the count matches the active spawns.
        if (MaxFiresAtOnce >= PossibleFireSpawns.Count)
        {
            Debug.Log("More max fires than possible fires to spawn! Cannot activate fire");
            return;
        }

        int NewDest = Random.Range(0, PossibleFireSpawns.Count);
        
        // This is a linear probe from a random start that wraps at the end; for example with 5
        // spawns, starting at 3 with 3 and 4 taken, it lands on 0.
        while (PossibleFireSpawns[NewDest].activeSelf || NewDest == LastFireDest)
        {
            NewDest++;
            if (NewDest >= PossibleFireSpawns.Count) NewDest = 0;
        }
        
        // The last pick is skipped next time even after that fire is put out, so the same spot
        // never fires twice in a row.
        LastFireDest = NewDest;
        
        TotalActiveFires++;

        PossibleFireSpawns[NewDest].SetActive(true);
        // The marker ID is stored under the spawn's index so FirePutOut can disable that marker.
        FireSpawnMarkerIDs[NewDest] = MinimapManager.Instance.CreateMarker(MinimapManager.MarkerType.Waypoint, PossibleFireSpawns[NewDest].transform.position, new Vector3(1.25f, 1.25f, 1.25f), Color.white,
                true, false, true, MinimapManager.MarkerStates.Hidden,
                MinimapManager.MarkerSprites.Waypoint, MinimapManager.MarkerSprites.DefaultOffScreen);

        // The integer range gives 0 to 3, so each of the four messages can appear.
        switch (Random.Range(0, 4))
        {
            case 0:
                MessageLogManager.Instance.AddMessage("Reports of a fire, your GPS has been updated!", MessageLogManager.MessageType.Critical, true);
                break;
            case 1:
                MessageLogManager.Instance.AddMessage("A new fire has started you should go help!", MessageLogManager.MessageType.Critical, true);
                break;
            case 2:
                MessageLogManager.Instance.AddMessage("Fire! Follow your GPS to the destination!", MessageLogManager.MessageType.Critical, true);
                break;
            default:
                MessageLogManager.Instance.AddMessage("New fire report received! GPS updated!", MessageLogManager.MessageType.Critical, true);
                break;
        }

    }

    public void FirePutOut(int ID)
    {
        // Ignoring inactive spawns stops a repeated call from lowering the counts twice.
        if (!PossibleFireSpawns[ID].activeSelf) return; // fire is not active, how did it probe this?
        
        PossibleFireSpawns[ID].SetActive(false);
        MinimapManager.Instance.SetMarkerState(MinimapManager.MarkerType.Waypoint, MinimapManager.MarkerStates.Disabled, FireSpawnMarkerIDs[ID], true);
        
        TotalFiresPutOut++;
        TotalActiveFires--;
        
        MessageLogManager.Instance.AddMessage("Fire extinguished!", MessageLogManager.MessageType.Success, true);

        // Once no fires remain, a second message follows the extinguished message.
        if (TotalActiveFires <= 0)
        {
            MessageLogManager.Instance.AddMessage("We'll alert you if any more fires appear!", MessageLogManager.MessageType.Success, true);
        }
    }
}

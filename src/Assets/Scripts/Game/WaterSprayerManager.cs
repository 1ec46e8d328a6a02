/*
 * Tracks a water level from 0 to 1 and switches the spray particles and sound for the current
 * plane. WaterData pairs each plane ID with a particle system. Awake caches each emission module
 * and turns spraying off. While spraying, the level drains every frame. Once the level is at or
 * below zero, spraying stops and an out-of-water message is posted. CollectWater refills the level
 * and shows a throttled status message.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class WaterParticleData {
	public ParticleSystem				WaterSprayParticles;
	public int							PlaneID;

	/// <summary>
	/// Cached in Awake from the particle system, and emission is toggled through this stored
	/// module.
	/// </summary>
	public ParticleSystem.EmissionModule WaterSprayEmission;
}

public class WaterSprayerManager : MonoBehaviour {
	public static WaterSprayerManager									Instance;
	
	public bool															IsSpraying {get; set;}
	/// <summary>
	/// CollectWater clamps this to 0..1, but draining in Update can take it slightly below 0 for
	/// one step.
	/// </summary>
	public float														WaterLevel {get; set;}
	
	private float CollectMessageCooldown;

	public float														WaterDrainSpeed					= 0.05f;

	public List<WaterParticleData> WaterData = new List<WaterParticleData>();

	public bool HasLoggedOutOfWater {get; set;}
	
	void Awake () {
		Instance = this;
		WaterLevel = 1;

		for (int i = 0; i < WaterData.Count; i++) {
			WaterData[i].WaterSprayEmission = WaterData[i].WaterSprayParticles.emission;
		}

		SetWaterSpray(false);
	}

	/// <summary>
	/// Returns the index of the first WaterData entry with this PlaneID, or -1 if none matches.
	/// </summary>
	public int GetWaterIDByPlane (int PlaneID) {
		for (int i = 0; i < WaterData.Count; i++) {
			if (WaterData[i].PlaneID == PlaneID) {
				return i;
			}
		}
		return -1;
	}
	
	public void CollectWater(float Amount) {
		// Amount is scaled by the drain speed: with speed 0.05, Amount 2 adds 0.1.
		WaterLevel += WaterDrainSpeed * Amount;
		WaterLevel = Mathf.Clamp01(WaterLevel);
		
		// The status message shows at most once every 5 seconds, or once every 10 seconds after
		// the tank is full.
		if (CollectMessageCooldown <= 0) {
			CollectMessageCooldown = 5;
			
			MessageLogManager.Instance.AddMessage("Water level: " + Mathf.RoundToInt(WaterLevel * 100.0f) + "%", MessageLogManager.MessageType.Normal, false);

			if (WaterLevel >= 1.0f) {
				CollectMessageCooldown = 10;
			}
		}
	}

	public void SetWaterSpray (bool DoSpraying) {
		int CurrentWaterID = GetWaterIDByPlane(PlaneManager.Instance.CurrentPlane);
		
		// When the current plane has no WaterData entry, nothing changes, including IsSpraying and
		// the sound.
		if (CurrentWaterID < 0 || CurrentWaterID >= WaterData.Count) {
			return;
		}
		
		if (WaterLevel > 0.0f) {
			IsSpraying = DoSpraying;
			WaterData[CurrentWaterID].WaterSprayEmission.enabled = DoSpraying;

			if (DoSpraying) {
				WaterData[CurrentWaterID].WaterSprayParticles.Play();
			} else {
				WaterData[CurrentWaterID].WaterSprayParticles.Stop();
			}
		} else {
			IsSpraying = false;
			WaterData[CurrentWaterID].WaterSprayEmission.enabled = false;
			
			WaterData[CurrentWaterID].WaterSprayParticles.Stop();
			
			MessageLogManager.Instance.AddMessage("Out of water! Skim or land on water to refill!", MessageLogManager.MessageType.Normal, false);

			// The analytics event is sent only while HasLoggedOutOfWater is false, but the
			// on-screen message repeats on every call with an empty tank.
			if (!HasLoggedOutOfWater) {
				GoogleAnalytics.Instance.LogEvent("Out of water", FireManager.Instance.TotalFiresPutOut + " fires have been put out!");
				HasLoggedOutOfWater = true;
			}
		}

		// The spray sound follows the final value of IsSpraying, whichever branch set it.
		if (IsSpraying) {
			SoundManager.Instance.FadeInAudio(SoundManager.SoundList.WaterSpray, 1.0f, 1, true);
		} else {
			SoundManager.Instance.FadeOutAudio(SoundManager.SoundList.WaterSpray, true);
		}
	}

	void Update() {
		if (CollectMessageCooldown > 0) {
			CollectMessageCooldown -= Time.deltaTime;
			CollectMessageCooldown = Mathf.Max(CollectMessageCooldown, 0);
		}

		if (IsSpraying) {
			if (WaterLevel > 0) {
				// Drains WaterDrainSpeed per second, so a full tank at 0.05 lasts about 20
				// seconds.
				WaterLevel -= WaterDrainSpeed * Time.deltaTime;
			} else {
				SetWaterSpray(false);
			}
		}
	}
}

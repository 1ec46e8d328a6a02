/*
 * Blinks the attached renderer while flashing: Update accumulates time and flips visibility each
 * time FlashSpeed seconds pass, so an interval of 0.5 gives a full on-off cycle every second.
 * SetLight stops flashing and fixes visibility, while SetFlashing keeps the current counter.
 */
using UnityEngine;

public class LightHandler : MonoBehaviour 
{
	float FlashSpeed = 1.0f;
	Material LightMaterial;
	bool FlashIsActive;
	float FlashCounter;
	Renderer SelfRenderer;

	void Awake()
	{
		SelfRenderer = GetComponent<Renderer>();
		if(!SelfRenderer)
		{
			Debug.LogWarning("Failed to find renderer for LightHandler!", gameObject);
		}
	}
	void Update()
	{
		if(!FlashIsActive)
		{
			return;
		}
		FlashCounter += Time.deltaTime;
		if(FlashCounter >= FlashSpeed)
		{
			SelfRenderer.enabled = !SelfRenderer.enabled;
			FlashCounter = 0.0f;
		}
	}
	public void SetFlashing(float FlashInterval)
	{
		FlashIsActive = true;
		FlashSpeed = FlashInterval;
	}
	public void SetLight(bool State)
	{
		FlashIsActive = false;
		FlashCounter = 0.0f;
		if (SelfRenderer != null)
		{
			SelfRenderer.enabled = State;
		}
	}
}

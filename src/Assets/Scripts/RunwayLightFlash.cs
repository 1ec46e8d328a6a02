/*
 * Runs a chase along a runway's lights. Every ChaseInterval seconds exactly one light is lit and
 * the rest are turned off. The lit index steps up from the start or, in Reverse mode, down from
 * the far end.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunwayLightFlash : MonoBehaviour
{
	public enum RunwayModes
	{
		Forward,
		Reverse
	}

	// Lights in order along the runway, the chase runs over them in the runway's direction
	public List<LightHandler> RunwayLights = new List<LightHandler>();
	public float ChaseInterval = 0.1f;

	RunwayModes RunwayMode;
	int CurLight;
	float TimeSinceLastChase;

	public void SetColor(Color LightColor)
	{
		foreach (LightHandler CurLightHandler in RunwayLights)
		{
			CurLightHandler.GetComponent<Renderer>().material.color = LightColor;
		}
	}

	public void SetRunwayMode(RunwayModes NewMode)
	{
		RunwayMode = NewMode;
		CurLight = 0;
	}

	void Update()
	{
		TimeSinceLastChase += Time.deltaTime;
		if (TimeSinceLastChase < ChaseInterval || RunwayLights.Count == 0)
		{
			return;
		}
		TimeSinceLastChase = 0;
		CurLight = (CurLight + 1) % RunwayLights.Count;

		// With 4 lights, CurLight goes 1, 2, 3, 0 after SetRunwayMode. Forward lights indices 1,
		// 2, 3, 0 and Reverse lights 2, 1, 0, 3, so index 0 is not the first lit.
		int LitLight = (RunwayMode == RunwayModes.Forward) ? CurLight : RunwayLights.Count - 1 - CurLight;
		for (int i = 0; i < RunwayLights.Count; i++)
		{
			RunwayLights[i].SetLight(i == LitLight);
		}
	}
}

/*
 * Jitters an object around its Awake pose: each frame it lerps local rotation and position toward
 * fresh random offsets within plus or minus WobbleAmount. Rotation blends at 50×Speed×deltaTime
 * and position at 5×Speed×deltaTime, so at 60 fps and Speed 1 rotation moves about 83% of the way
 * and position about 8%.
 */
using System;
using UnityEngine;

public class LoadingPlaneWobble : MonoBehaviour 
{
	Vector3 InitialRotation;
	Vector3 InitialPosition;
	public float WobbleAmount = 0.2f;
	public float Speed = 1.0f;
	void Awake () 
	{
		InitialRotation = transform.localEulerAngles;
		InitialPosition = transform.localPosition;
	}
	void Update () 
	{
		transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(InitialRotation + new Vector3(UnityEngine.Random.Range(-WobbleAmount,WobbleAmount),UnityEngine.Random.Range(-WobbleAmount,WobbleAmount),UnityEngine.Random.Range(-WobbleAmount,WobbleAmount))), Time.deltaTime * (50.0f * Speed));
		transform.localPosition = Vector3.Lerp(transform.localPosition, InitialPosition + new Vector3(UnityEngine.Random.Range(-WobbleAmount,WobbleAmount),UnityEngine.Random.Range(-WobbleAmount,WobbleAmount),UnityEngine.Random.Range(-WobbleAmount,WobbleAmount)), Time.deltaTime * (5.0f * Speed));
	}
}

/*
 * Turns vertical NGUI drags into a lever position. OnDrag adds each drag's y to CurPos, and
 * SetPosition zeroes x, stores the result in PercentMovement and moves LeverObject along local z
 * by the same unclamped value. For example, drags of 10 then -4 leave y and z at 6. OnEnable
 * claims Instance if it is free and resets the lever to zero, and OnDisable clears Instance.
 */
using UnityEngine;

public class Lever_2DNGUI : MonoBehaviour 
{
	public static Lever_2DNGUI Instance;
	private Vector2 CurPos = Vector2.zero;
	public GameObject LeverObject;
	public Vector2 PercentMovement = Vector2.zero;
	bool IsControlLocked;

	void OnEnable()
	{
		if(!Instance)
		{
			Instance = this;
		}
		ResetPosition();
		SetControlLock(false);
	}
	void OnDisable()
	{
		Instance = null;
	}
	public void SetControlLock(bool State)
	{
		IsControlLocked = State;
	}

	bool CanUseThrottle()
	{
		return true;
	}
	void OnPress(bool State)
	{
		if(CanUseThrottle())
		{
			return;
		}
		if(FlightManager.Instance.IsEngineStarted == false)
		{
			MessageLogManager.Instance.AddMessage("Engine must be started to increase throttle!", MessageLogManager.MessageType.Normal, false);
		}
	}

	void OnDrag(Vector2 Movement)
	{
		if(!CanUseThrottle())
		{
			return;
		}
		
		CurPos += new Vector2(0,Movement.y);
		SetPosition(CurPos);
	}

	public void ResetPosition()
	{
		SetPosition(new Vector2(0,0));
		CurPos = new Vector2(0,0);
	}

	public void SetPosition(Vector2 Position, bool IsPercentage = false)
	{
		if(IsPercentage)
		{
			Position = new Vector2(0,Position.y);
		}
		Position = new Vector2(0,Position.y);
		CurPos = Position;
		PercentMovement = new Vector2(Position.x, Position.y);
		LeverObject.transform.localPosition = new Vector3(0, 0, Position.y);
	}
}

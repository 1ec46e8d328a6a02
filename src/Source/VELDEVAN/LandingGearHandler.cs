/*
 * Animates one landing gear between out and folded in FixedUpdate, using a fold amount that runs
 * from 1 (out) to 0 (folded) at 1/FoldTime per second. FoldLandingGear and UnFoldLandingGear only
 * set the target. Each physics step then moves the amount and turns the gear about one of its own
 * axes by a matching share of MovementAmount degrees; with no axis it slides the gear along local
 * up instead, and it can add an extra offset. Two other gears can be named to wait for, so gears
 * can be sequenced, and PartBroken freezes the gear where it is.
 */
using UnityEngine;

public class LandingGearHandler : MonoBehaviour
{
	/// <summary>
	/// Set as soon as a fold or unfold is requested, not when it finishes, so calling
	/// ToggleFoldLandingGear mid-motion reverses from the current amount.
	/// </summary>
	public bool IsFolded { get; set; }
	/// <summary>
	/// True while the gear is moving or waiting to move; cleared once the fold amount reaches its
	/// target.
	/// </summary>
	public bool IsFolding { get; set; }

	// How long we want it to take to reach our destination in our node path
	public float FoldTime = 1;
	// How far we want to move in world units
	public float MovementAmount = 180;
	// How we want to move things
    public PlanePartHandler.Axis FoldRotation = PlanePartHandler.Axis.None;
    public bool PositiveDirection = false;

	// Defines where we should go when resetting, this should never change
	private Vector3 StartLocalPosition;
	/// <summary>
	/// These are world-space directions read once in Awake. The Local move options use them, so
	/// that offset does not turn with the rotation applied while folding.
	/// </summary>
	private Vector3 StartForwardDirection;
	private Vector3 StartRightDirection;
	private Vector3 StartUpDirection;
	/// <summary>
	/// 1 means fully out and 0 fully folded; the gear starts out.
	/// </summary>
	private float CurrentFoldAmount = 1.0f;
	private float TargetFoldAmount = 1.0f;

    public bool MoveInWhileFolding = false;
    public enum LandingGearMovementDirection
    {
        LocalLeft = 0,
        LocalRight = 1,
        LocalUp = 2,
        LocalDown = 3,
        LocalFront = 4,
        LocalBack = 5,

        WorldLeft = 6,
        WorldRight = 7,
        WorldUp = 8,
        WorldDown = 9,
        WorldFront = 10,
        WorldBack = 11,
    };
    public LandingGearMovementDirection MoveDirectionWhileFolding = LandingGearMovementDirection.LocalDown;
    public float MoveDistanceWhileFolding = 75.0f;

	private bool IsBroken = false;

	public LandingGearHandler WaitForLandingGearIn;
	public LandingGearHandler WaitForLandingGearOut;

	void Awake()
	{
		// Store our initial position
		ResetLandingGear();
		StartLocalPosition = this.transform.localPosition;
		StartForwardDirection = this.transform.forward;
		StartRightDirection = this.transform.right;
		StartUpDirection = this.transform.up;
	}

	public void PartBroken()
	{
		IsBroken = true;
	}

	/// <summary>
	/// Clears the broken flag and marks the gear as out, but leaves the transform as it is, so a
	/// gear that had rotated keeps that rotation.
	/// </summary>
	public void ResetLandingGear()
	{
		IsBroken = false;
		IsFolded = false;
		CurrentFoldAmount = 1.0f;
		TargetFoldAmount = 1.0f;
    }

	public void ToggleFoldLandingGear()
	{
        if (IsFolded) { UnFoldLandingGear(); }
        else { FoldLandingGear(); }
    }

	public void FoldLandingGear()
	{
		IsFolding = true;
		IsFolded = true;
        TargetFoldAmount = 0;
	}

	public void UnFoldLandingGear()
	{
		IsFolding = true;
		IsFolded = false;
        TargetFoldAmount = 1;
	}

	public void OnLandingGearFolded()
	{
		
	}

	public void OnLandingGearUnfolded()
	{

	}

	void FixedUpdate()
	{
		// If we're not moving do nothing
        if (IsBroken || !IsFolding) { return; }

		// Holds while the WaitForLandingGearIn gear is still folding in, or the
		// WaitForLandingGearOut gear is still unfolding, so this gear moves only after the other
		// finishes that move.
		if(WaitForLandingGearIn != null && WaitForLandingGearIn.IsFolding && WaitForLandingGearIn.IsFolded)
		{
			return;
		}

		if(WaitForLandingGearOut != null && WaitForLandingGearOut.IsFolding && !WaitForLandingGearOut.IsFolded)
		{
			return;
		}

        // Are we there yet?
        if (CurrentFoldAmount != TargetFoldAmount)
        {
			float NewFoldChange = Time.deltaTime * MovementAmount; // We are in seconds, so the same amount should be applied in each frame
			float PreviousFoldAmount = CurrentFoldAmount;

            // The per-step fraction is deltaTime / FoldTime, with deltaTime being the fixed step
            // here, because MovementAmount cancels out. With FoldTime 1 and a 0.02 s step the
            // amount moves 0.02 per step and arrives in 50 steps; it is clamped so it never passes
            // the target.
            if (CurrentFoldAmount > TargetFoldAmount) // Close
            {
				NewFoldChange = NewFoldChange / -FoldTime;
				CurrentFoldAmount = CurrentFoldAmount + (NewFoldChange / MovementAmount) <= TargetFoldAmount ? TargetFoldAmount : CurrentFoldAmount + (NewFoldChange / MovementAmount);
            }
            else // Open
            {
				NewFoldChange = NewFoldChange / FoldTime;
				CurrentFoldAmount = CurrentFoldAmount + (NewFoldChange / MovementAmount) >= TargetFoldAmount ? TargetFoldAmount : CurrentFoldAmount + (NewFoldChange / MovementAmount);
            }
			NewFoldChange = (CurrentFoldAmount - PreviousFoldAmount) * MovementAmount; // Only the step left when it was clamped

			// Position is rebuilt from the start position every step, so position offsets are
			// absolute and do not accumulate.
			Vector3 NewLocalPosition = StartLocalPosition;

            // Rotations are added each step about the gear's current axis in world space, so a
            // full fold sums to exactly MovementAmount degrees (180 by default). With no axis, the
            // gear slides up to MovementAmount units along local up or down, in proportion to how
            // far it is folded.
            switch (FoldRotation)
            {
                case PlanePartHandler.Axis.None:
                    NewLocalPosition += (PositiveDirection ? Vector3.up : -Vector3.up) * MovementAmount * (1.0f - CurrentFoldAmount);
                    break;
                case PlanePartHandler.Axis.X:
					this.transform.Rotate(this.transform.right, PositiveDirection ? NewFoldChange : -NewFoldChange, Space.World);
                    break;
                case PlanePartHandler.Axis.Y:
					this.transform.Rotate(this.transform.up, PositiveDirection ? NewFoldChange : -NewFoldChange, Space.World);
                    break;
                case PlanePartHandler.Axis.Z:
					this.transform.Rotate(this.transform.forward, PositiveDirection ? NewFoldChange : -NewFoldChange, Space.World);
                    break;
            }

            // Adds MoveDistanceWhileFolding times the folded share along the chosen direction,
            // e.g. 75 * 0.5 = 37.5 units halfway through. A value not listed in the switch keeps
            // the world forward default.
            if (MoveInWhileFolding)
            {
                Vector3 MoveDirection = Vector3.forward;

                switch (MoveDirectionWhileFolding)
                {
                    case LandingGearMovementDirection.LocalFront:
                        MoveDirection = StartForwardDirection;
                        break;
                    case LandingGearMovementDirection.LocalBack:
                        MoveDirection = -StartForwardDirection;
                        break;
                    case LandingGearMovementDirection.LocalUp:
                        MoveDirection = StartUpDirection;
                        break;
                    case LandingGearMovementDirection.LocalDown:
                        MoveDirection = -StartUpDirection;
                        break;
                    case LandingGearMovementDirection.LocalRight:
                        MoveDirection = StartRightDirection;
                        break;
                    case LandingGearMovementDirection.LocalLeft:
                        MoveDirection = -StartRightDirection;
                        break;
                    case LandingGearMovementDirection.WorldFront:
                        MoveDirection = Vector3.forward;
                        break;
                    case LandingGearMovementDirection.WorldBack:
                        MoveDirection = Vector3.back;
                        break;
                    case LandingGearMovementDirection.WorldUp:
                        MoveDirection = Vector3.up;
                        break;
                    case LandingGearMovementDirection.WorldDown:
                        MoveDirection = Vector3.down;
                        break;
                    case LandingGearMovementDirection.WorldRight:
                        MoveDirection = Vector3.right;
                        break;
                    case LandingGearMovementDirection.WorldLeft:
                        MoveDirection = Vector3.left;
                        break;
                    default:
                        break;
                }

                NewLocalPosition += (MoveDirection * (1.0f - CurrentFoldAmount) * MoveDistanceWhileFolding);
            }

			this.transform.localPosition = NewLocalPosition;

            // Arrived, stop moving and get ready for the next path that has been selected
            if (CurrentFoldAmount == TargetFoldAmount)
            {
                IsFolding = false;

                // The hooks run only when motion ends here; both are currently empty.
                if (TargetFoldAmount == 1)
                {
                    OnLandingGearUnfolded();
                }
                else
                {
                    OnLandingGearFolded();
                }
            }
        }
        else
        {
            // Already at the target, e.g. a fold requested while already folded, so movement
            // simply stops.
            IsFolding = false;
        }
    }
}

/*
 * Only declares an Axis enum: None, X, Y or Z.
 */
using UnityEngine;

public class PlanePartHandler : MonoBehaviour
{
	public enum Axis
	{
		None,
		X,
		Y,
		Z
	}
}

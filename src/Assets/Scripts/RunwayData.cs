/*
 * A component carrying three public Transform references for other scripts.
 */
using UnityEngine;

public class RunwayData : MonoBehaviour
{
	public Transform RunwayPos;
	public Transform SpawnPosFwd;
	public Transform SpawnPosBkwd;
}

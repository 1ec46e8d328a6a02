/*
 * Only holds a list of BoxColliders for water, set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterReferences : MonoBehaviour
{
	public List<BoxCollider> WaterColliders = new List<BoxCollider>();
}

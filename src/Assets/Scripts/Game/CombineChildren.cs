/*
 * Adds an empty component under the Mesh/Combine Children menu entry.
 */
using UnityEngine;

[AddComponentMenu("Mesh/Combine Children")]
public class CombineChildren : MonoBehaviour {
}

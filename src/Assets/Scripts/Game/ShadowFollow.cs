/*
 * Each frame places this object at an offset from a followed transform and keeps it facing
 * straight down.
 */
using UnityEngine;

public class ShadowFollow : MonoBehaviour {
    public Transform    FollowTransform;
    public Vector3      Offset;
    void Update () {
        // The height offset uses world up, so it does not tilt with the followed object, while X
        // and Z follow its right and forward axes.
        transform.position = FollowTransform.position + (Vector3.up * Offset.y) + FollowTransform.right * Offset.x + (FollowTransform.forward * Offset.z);
        transform.eulerAngles = new Vector3(90, 0, 0);
    }
}

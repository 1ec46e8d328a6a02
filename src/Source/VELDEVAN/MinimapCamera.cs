/*
 * While in game, keeps the minimap camera 25000 units above the current plane's XZ position. When
 * DoRotate is set it turns the camera to the plane's heading while keeping its own pitch and roll.
 * The orthographic size is 100 times the minimap zoom level, so zoom 2 gives 200.
 */
using UnityEngine;

public class MinimapCamera : MonoBehaviour
{
    public static MinimapCamera Instance;

    public Camera SelfCamera;

	public bool DoRotate = true;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame)
        {
            return;
        }

        Vector3 PlayerPosition = FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].CachedPlanePosition;
        this.transform.position = new Vector3(PlayerPosition.x, 25000.0f, PlayerPosition.z);

		if(DoRotate)
		{
			this.transform.rotation = Quaternion.Euler(new Vector3(this.transform.rotation.eulerAngles.x, 
				FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform.rotation.eulerAngles.y, this.transform.rotation.eulerAngles.z));
		}

		SelfCamera.orthographicSize = 100 * MinimapManager.Instance.ZoomLevel;
    }
}

/*
 * On each enable, shows the name of the current plane, coloured, by indexing the plane list with
 * CurrentPlane.
 */
using UnityEngine;

public class DisplaySelectedPlane : MonoBehaviour
{
	UILabel SelfUILabel;
	
    private void Awake()
	{
		SelfUILabel = GetComponent<UILabel>();
	}

    private void OnEnable()
	{
		SelfUILabel.text = "[FFC928]" + PlaneManager.Instance.Planes[PlaneManager.Instance.CurrentPlane].PlaneName + "[-]";
	}
}

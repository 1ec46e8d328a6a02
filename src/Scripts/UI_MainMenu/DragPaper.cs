/*
 * Scrolls a paper texture and its contents together on drag by shifting the texture's UV rect and
 * the contents' local position in step. It also offers a stepwise return to the starting position.
 */
using UnityEngine;

public class DragPaper : MonoBehaviour
{
	public static DragPaper Instance;
	
	public UITexture PaperSprite;
	
	public Transform PaperContents;
	
	float ScrollSpeedMod = 0.005f;

	private void Awake()
	{
		if (!PaperSprite)
		{
			Debug.LogWarning("You did not define a paper sprite!", gameObject);
			// Removes only this component, not the game object, and leaves Instance unset.
			Destroy(this);
			
			return;
		}
		
		Instance = this;
	}
	
	private void OnDrag(Vector2 Delta)
	{
		Vector3 ObjPos = PaperContents.transform.localPosition;
		
		// The contents move 850 units per UV unit to stay aligned with the texture; for example
		// Delta.y 10 moves them 42.5 while the UV shifts 0.05.
		ObjPos.y += Delta.y * 850 * ScrollSpeedMod;
		
		Rect TexRec = PaperSprite.uvRect;
		
		TexRec.y -= Delta.y * ScrollSpeedMod;
		
		// A drag that would push UV y outside -7.3 to 0 is dropped whole rather than clamped.
		if (TexRec.y <= 0 && TexRec.y >= -7.3f)
		{
			PaperSprite.uvRect = TexRec;
			PaperContents.transform.localPosition = ObjPos;
		}
	}
	
	/// <summary>
	/// Each call steps back 0.15 UV and 127.5 units. It returns false while still moving. It
	/// returns true once a step would pass the limit, after snapping both values to their defaults,
	/// so callers repeat it until it returns true.
	/// </summary>
	public bool ScrollBackToDefault()
	{
		Vector3 ObjPos = PaperContents.transform.localPosition;
		ObjPos.y -= 850 * 30 * ScrollSpeedMod;

		Rect TexRec = PaperSprite.uvRect;
		TexRec.y += 30 * ScrollSpeedMod;

		if (TexRec.y <= 0 && TexRec.y >= -7.3f)
		{
			PaperSprite.uvRect = TexRec;
			PaperContents.transform.localPosition = ObjPos;
			
			return false; // we reached a movement spot, this tells us movement is needed
		}
		else
		{
			PaperSprite.uvRect = new Rect(0f, 0f, 1f, 1f);
			PaperContents.transform.localPosition = Vector3.zero;

			return true; // we reached the end
		}
	}
}

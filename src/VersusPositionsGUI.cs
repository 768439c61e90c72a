/*
 * Places up to four markers, the player and three ghosts, along a horizontal bar according to how
 * far each has travelled between the versus track's start and end flags. Start shows or hides the
 * bar through its GUI3DTransition, depending on whether versus is active. Update then repositions
 * the markers every frame while versus stays active.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersusPositionsGUI : MonoBehaviour  
{	
	private GUI3DTransition transition;
	public GUI3DObject player;
	public GUI3DObject ghost1;
	public GUI3DObject ghost2;
	public GUI3DObject ghost3;
	public float halfWidth;
    public void Awake()
    {
        transition = GetComponent<GUI3DTransition>();
    }
    public void Start()
    {
		if (VersusManager.Instance.IsVersusActive)
		{
			Show();
			UpdatePositions();
		}
    	else
    	{
    		Hide();
    	}
    }
    
    public void Show()
    {
    	transition.StartIntroTransition();	
    }
    
    public void Hide()
    {
    	transition.StartOutroTransition();
    }
    
    public void Update()
    {
    	if (VersusManager.Instance.IsVersusActive)
    	{
    		UpdatePositions();
    	}
    }
    
    private void UpdatePositions()
    {
    	Show();
    	
    	List<GhostAvatar> ghosts = GhostManager.Instance.GetGhosts();
    	UpdateAvatarPosition(player, CharHelper.GetAvatar());
    	
    	// A ghost slot with no ghost receives null, which hides its marker.
    	if (ghosts.Count > 0)
    	{
    		UpdateAvatarPosition(ghost1, ghosts[0]);
    	}
    	else
    	{
    		UpdateAvatarPosition(ghost1, null);
    	}
    	
    	if (ghosts.Count > 1)
    	{
    		UpdateAvatarPosition(ghost2, ghosts[1]);
    	}
    	else
    	{
    		UpdateAvatarPosition(ghost2, null);
    	}
    	
    	if (ghosts.Count > 2)
    	{
    		UpdateAvatarPosition(ghost3, ghosts[2]);
    	}
    	else
    	{
    		UpdateAvatarPosition(ghost3, null);
    	}
    }
    
    private void UpdateAvatarPosition(GUI3DObject guiObject, Avatar avatar)
    {
    	if (avatar)
    	{
    		guiObject.SetVisible(true);
    		float travelledDistanceAbsolute;
    		if (avatar is GhostAvatar)
    		{
    			travelledDistanceAbsolute = ((GhostAvatar)avatar).ghostRecordingPlayer.travelledDistanceAbsolute;
    		}
    		else
    		{
    			travelledDistanceAbsolute = avatar.physics.lastChunkBelowHitInfo.
					pathDistanceAbsolute;
    		}
    		// Progress is the distance past the start flag divided by the flag-to-flag length,
    		// clamped to 0..1 and mapped to -halfWidth..halfWidth. For example, start 100, end 500
    		// and distance 300 give a factor of 0.5 and x = 0, while a distance of 500 or more
    		// puts the marker at +halfWidth.
    		travelledDistanceAbsolute -= VersusTrackGenerator.Instance.StartFlagPosition;
    		float trackLength = (VersusTrackGenerator.Instance.EndFlagPosition -
				VersusTrackGenerator.Instance.StartFlagPosition);
    		// With a zero-length track the marker stays where it was, and no division takes place.
    		if (trackLength != 0)
    		{	
    			float factor = travelledDistanceAbsolute / trackLength;
    			factor = Mathf.Clamp01(factor);
	    		Vector3 position = guiObject.transform.localPosition;
	    		position.x = ((factor - 0.5f) * 2) * halfWidth;
	    		guiObject.transform.localPosition = position;
    		}
    	}
    	else
    	{
    		guiObject.SetVisible(false);	
    	}
    }
}

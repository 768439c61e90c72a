/*
 * Cycles the sibling GUI3DObject's material through the Skins list at FPS frames per second and
 * loops back to the first skin. OnEnable restarts at frame 0, and Update steps to the next frame
 * each time the countdown timer runs out.
 */
using UnityEngine;

public class AnimatedIcon : MonoBehaviour {

	public GUI3DSkinType[] Skins;
	public float FPS = 1.0f;
	
	private float timerFPS;
	private float timer;
	private int currentFrame;
	private GUI3DObject guiObject;

	private void Awake()
	{
		// The frame period is the inverse of FPS, so an FPS of 4 gives 0.25 s per skin.
		timerFPS = timer = 1.0f/FPS;
	}

	private void OnEnable()
	{
		if(guiObject == null)
		{
			guiObject = gameObject.GetComponent<GUI3DObject>();
		}
		currentFrame = 0;
		if(Skins != null
		   && guiObject != null
		   && Skins.Length > 0)
		{
			guiObject.RefreshMaterial(Skins[currentFrame]);
		}
	}

	private void Update()
	{
		if(Skins != null
		   && guiObject != null
		   && Skins.Length > 0)
		{
			timer-=Time.deltaTime;
			if(timer <= 0.0f)
			{
				timer = timerFPS;
				currentFrame++;
				if(currentFrame >= Skins.Length)
				{
					currentFrame = 0;
				}
				guiObject.RefreshMaterial(Skins[currentFrame]);
			}
		}
	}
}

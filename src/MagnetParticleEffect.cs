/*
 * Runs a magnet visual that stays alive while PlayEffect keeps being called. The object
 * deactivates itself one second after the last call. PlayEffect does not activate the object
 * itself.
 */
using UnityEngine;

public class MagnetParticleEffect : MonoBehaviour
{
	public static float MAGNET_DURATION = 1f;
	public static float MAGNET_SCALE_MULT = 1.25f;

	public ParticleSystem lines;
	public ParticleSystem circles;
	private float timeCounter;
	// Use this for initialization
	public void Start ()
	{
		gameObject.SetActive(false);
	}

	public void PlayEffect(float size)
	{
		// After a deactivation the timer is already past the duration, so the next call restarts
		// the lines from empty. Calls made while the effect is running leave the lines alone.
		if(timeCounter > MAGNET_DURATION)
		{
			lines.Stop();
			lines.Clear();

			lines.Play();
		}
		
		// For example, size 4 gives circles with a start size of 5.
		circles.startSize = size* MAGNET_SCALE_MULT;
		
		timeCounter = 0f;
	}
	
	// Update is called once per frame
	public void Update () 
	{
		timeCounter += Time.deltaTime;

		if(timeCounter > MAGNET_DURATION)
		{
			StopEffect();
			gameObject.SetActive(false);
		}
	}

	public void StopEffect()
	{
		lines.Stop();
		lines.Clear();
	}
}

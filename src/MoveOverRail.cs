using UnityEngine;

public class MoveOverRail : MonoBehaviour
{

	private bool movingOnRail = false;
	private float disTotal;
	private float accumTime;
	private Spline spline;

	// Use this for initialization
	void Start ()
	{
		accumTime = 0;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (movingOnRail)
		{
			accumTime += Time.deltaTime;
			// accumTime keeps growing, so speed rises over time. After
			// 1 s the speed is about 18 per second (0.3 a frame at 60 fps).
			disTotal += accumTime * 18f * Time.deltaTime;

			transform.position = spline.GetPointAtDistance (disTotal); 
		}
	}

	/// <summary>
	/// accumTime is not reset here, so a repeat call continues at the speed already reached.
	/// </summary>
	public void StartMovingOnRail (Spline spline, float disTotal)
	{
		movingOnRail = true;
		this.spline = spline;
		this.disTotal = disTotal;
	}
}

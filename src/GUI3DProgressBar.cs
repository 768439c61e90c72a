using UnityEngine;

/// <summary>
/// A bar filled from 0 to 100 percent.
/// </summary>
public class GUI3DProgressBar : GUI3DObject
{
	private int progress;

	public int Progress
	{
		get { return progress; }
		set { progress = Mathf.Clamp(value, 0, 100); }
	}
}

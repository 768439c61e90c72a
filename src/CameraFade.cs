using UnityEngine;

/// <summary>
/// Fades the screen to alphaColor (FadeOut) and back (FadeIn) over real time, so it fades while the game is paused. It is
/// made when first asked for.
/// </summary>
public class CameraFade : MonoBehaviour
{
	private static CameraFade instance;

	public static CameraFade Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<CameraFade>();
				if (instance == null)
				{
					instance = new GameObject("CameraFade").AddComponent<CameraFade>();
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// The colour faded to; Alpha is how far the screen is covered now (0 clear, 1 covered).
	/// </summary>
	public Color alphaColor = Color.black;

	public float Alpha { get; private set; }

	private float target;
	private float speed;
	private FadeDone done;

	public void FadeOut(float time, FadeDone onDone)
	{
		Fade(1f, time, onDone);
	}

	public void FadeIn(float time)
	{
		Fade(0f, time, null);
	}

	private void Fade(float to, float time, FadeDone onDone)
	{
		target = to;
		speed = time > 0f ? 1f / time : float.MaxValue;
		done = onDone;
		if (time <= 0f)
		{
			Alpha = to;
			Finish();
		}
	}

	private void Update()
	{
		if (Alpha == target)
			return;
		Alpha = Alpha < target ? Mathf.Min(target, Alpha + speed * Time.unscaledDeltaTime) : Mathf.Max(target, Alpha - speed * Time.unscaledDeltaTime);
		if (Alpha == target)
			Finish();
	}

	private void Finish()
	{
		FadeDone callback = done;
		done = null;
		if (callback != null)
			callback();
	}
}

using UnityEngine;

/// <summary>
/// A weather the WeatherManager starts for a while: its kind, level (0 up) and time left. A
/// cosmetic weather only looks the part. Subclasses do their effects in the hooks.
/// </summary>
public abstract class Weather : MonoBehaviour
{
	public WeatherType weatherType;
	/// <summary>
	/// Localisation key (group "Hud") of the notice shown when the weather starts.
	/// </summary>
	public string weatherStartDescription;

	[HideInInspector]
	public int level;
	[HideInInspector]
	public float totalDuration;
	/// <summary>
	/// Time left.
	/// </summary>
	[HideInInspector]
	public float duration;
	[HideInInspector]
	public bool cosmetic;

	public int Level
	{
		get { return level; }
	}

	public bool Cosmetic
	{
		get { return cosmetic; }
	}

	public virtual bool CanBeStarted()
	{
		return true;
	}

	public void StartWeather(int level, float duration, bool cosmetic)
	{
		this.level = level;
		this.totalDuration = duration;
		this.duration = duration;
		this.cosmetic = cosmetic;
		OnStartWeather();
	}

	/// <summary>
	/// One frame of the weather; false once its time is up.
	/// </summary>
	public bool UpdateWeather(float deltaTime)
	{
		duration -= deltaTime;
		OnUpdateWeather();
		return duration > 0f;
	}

	public void StopWeather()
	{
		duration = 0f;
		OnStopWeather();
	}

	protected virtual void OnStartWeather()
	{
	}

	protected virtual void OnStopWeather()
	{
	}

	protected virtual void OnUpdateWeather()
	{
	}
}

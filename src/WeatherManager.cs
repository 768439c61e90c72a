using UnityEngine;

/// <summary>
/// Starts a weather now and then during a run: after a random wait, one of the weathers that can
/// start there, at a level within the range the distance's stage allows, for a random time. A
/// versus race has its own weather, on from the start. "startedWeather" and, when the player lives
/// through it, "survivedWeather" go to the game's listeners.
/// </summary>
public class WeatherManager : MonoBehaviorSingleton<WeatherManager>
{
	public Weather[] weathers = new Weather[0];
	public float minTimeBetweenWeathers = 60f;
	public float maxTimeBetweenWeathers = 120f;
	public float minWeatherDuration = 20f;
	public float maxWeatherDuration = 30f;
	/// <summary>
	/// A versus race's weather lasts the race.
	/// </summary>
	public float versusWeatherDuration = 3600f;

	private Weather activeWeather;
	private float nextWeatherTime;
	private bool versusWeatherStarted;

	public Weather ActiveWeather
	{
		get { return activeWeather; }
	}

	protected override void Initialize()
	{
		Reset();
	}

	public void Reset()
	{
		if (activeWeather != null)
		{
			Weather weather = activeWeather;
			activeWeather = null;
			weather.StopWeather();
		}
		nextWeatherTime = Random.Range(minTimeBetweenWeathers, maxTimeBetweenWeathers);
		versusWeatherStarted = false;
	}

	public void Update()
	{
		if (!GameLogic.Started || PauseManager.Pause)
		{
			return;
		}

		if (activeWeather != null)
		{
			if (!activeWeather.UpdateWeather(Time.deltaTime))
			{
				Weather weather = activeWeather;
				activeWeather = null;
				weather.StopWeather();
				if (CharHelper.GetAvatarAlive())
				{
					GameEventDispatcher.Dispatch(this, new WeatherEvent(WeatherEvent.SURVIVED_WEATHER));
				}
				nextWeatherTime = Random.Range(minTimeBetweenWeathers, maxTimeBetweenWeathers);
			}
			return;
		}

		if (GameModeManager.IsAnyVersusMode())
		{
			if (!versusWeatherStarted)
			{
				versusWeatherStarted = true;
				VersusTrackData track = VersusManager.Instance.CurrentVersus.track;
				Weather weather = GetWeather(track.weather);
				if (weather != null)
				{
					StartWeather(weather, track.weatherLevel, versusWeatherDuration);
				}
			}
			return;
		}

		if (!GameModeManager.AllowWeathers())
		{
			return;
		}

		nextWeatherTime -= Time.deltaTime;
		if (nextWeatherTime <= 0f)
		{
			nextWeatherTime = Random.Range(minTimeBetweenWeathers, maxTimeBetweenWeathers);
			StartRandomWeather();
		}
	}

	private void StartRandomWeather()
	{
		System.Collections.Generic.List<Weather> candidates = new System.Collections.Generic.List<Weather>();
		for (int i = 0; i < weathers.Length; i++)
		{
			if (weathers[i].CanBeStarted())
			{
				candidates.Add(weathers[i]);
			}
		}
		if (candidates.Count == 0)
		{
			return;
		}

		DifficultyByDistance stage = MonoBehaviorSingleton<DifficultyParameters>.Instance.GetDifficultyByDistance();
		int level = Random.Range(stage.minWeatherLevel, stage.maxWeatherLevel + 1);
		StartWeather(candidates[Random.Range(0, candidates.Count)], level, Random.Range(minWeatherDuration, maxWeatherDuration));
	}

	private void StartWeather(Weather weather, int level, float duration)
	{
		activeWeather = weather;
		weather.StartWeather(level, duration, false);
		GameEventDispatcher.Dispatch(this, new WeatherEvent(WeatherEvent.STARTED_WEATHER));
	}

	private Weather GetWeather(WeatherType weatherType)
	{
		for (int i = 0; i < weathers.Length; i++)
		{
			if (weathers[i].weatherType == weatherType)
			{
				return weathers[i];
			}
		}
		return null;
	}
}

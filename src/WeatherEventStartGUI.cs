/*
 * Shows a start banner when a weather event begins outside versus modes. It listens for the
 * startedWeather game event, picks the blizzard, lightning or meteor icon, fills in the localized
 * description and level, and plays the intro transition. The score, mission and time HUD elements
 * are hidden while the banner shows, and they are shown again when the transition ends in the Hide
 * state.
 */
using UnityEngine;

/// <summary>
/// Weather event Info screen for start.
/// </summary>
public class WeatherEventStartGUI : MonoBehaviour
{
	/// <summary>
	/// Icon.
	/// </summary>
	public GUI3DObject Icon;
	 
	/// <summary>
	/// The weather description text.
	/// </summary>
	public GUI3DText weatherDescriptionText;
	
	/// <summary>
	/// The weather level.
	/// </summary>
	public GUI3DText weatherLevel;
	
	/// <summary>
	/// The transition.
	/// </summary>
	public GUI3DTransition transition;
	
	private GUI3DSkinType blizzardIcon;
	private GUI3DSkinType lightningIcon;
	private GUI3DSkinType meteorIcon;
	
	public void Start()
	{
		GUI3DLocalization.Instance.Load("Hud");

        GameEventDispatcher.AddListener("startedWeather", OnWeatherStarted);
		// Skin ids are looked up once in Start and kept for RefreshMaterial.
		GUI3DSkin skin = GUI3DGlobalParameters.Instance.GetSkin("Weather_Icons", "Icon_Blizzard");
		blizzardIcon = (GUI3DSkinType)skin.id;
		skin = GUI3DGlobalParameters.Instance.GetSkin("Weather_Icons", "Icon_Lightning");
		lightningIcon = (GUI3DSkinType)skin.id;
		skin = GUI3DGlobalParameters.Instance.GetSkin("Weather_Icons", "Icon_Meteor");
		meteorIcon = (GUI3DSkinType)skin.id;
	}
	
	
	public void OnDestroy()
	{
        GameEventDispatcher.RemoveListener("startedWeather", OnWeatherStarted);
	}
	
	private void OnWeatherStarted(object sender, GameEvent e)
	{
		if (GameModeManager.IsAnyVersusMode())
		{
			return;
		}

		Icon.ObjectSize = Vector3.zero;
		Weather weather = WeatherManager.Instance.ActiveWeather;
        
        // Cosmetic weather returns here without showing the banner.
        if (weather.Cosmetic)
        {
            return;
        }

		if (weather)
		{
			// Any other weather type leaves the icon material unchanged, but the text is still
			// shown.
			switch (weather.weatherType)
			{
                		case WeatherType.Blizzard:
                    			Icon.RefreshMaterial(blizzardIcon);
                   			break;
                		case WeatherType.Lightning:
                    			Icon.RefreshMaterial(lightningIcon);
                    			break;
                		case WeatherType.Meteor:	
                    			Icon.RefreshMaterial(meteorIcon);
                    			break;
            		}

			Show(GUI3DLocalization.Instance.GetText("Hud", weather.weatherStartDescription, "!BAD_TEXT!"), weather.Level);
		}
	}
	
	

	private void OnTransitionEnd(GUI3DOnTransitionEndEvent evt)
	{
		if (transition.CurrentState == GUI3DTransition.States.Hide)
		{
			ScoreGUI.Instance.Show();
			MobMissionInGameGUI.Instance.Show();
			MobTimeGUI.Instance.Show();

			// The handler unsubscribes itself, so the HUD is restored once per Show; transition
			// ends in any state other than Hide are ignored.
			transition.TransitionEndEvent -= OnTransitionEnd;
		}
	}

	private void Show(string description, int level)
	{
		ScoreGUI.Instance.Hide();
		MobMissionInGameGUI.Instance.Hide();
		MobTimeGUI.Instance.Hide();
		
		// Levels are shown one-based: a weather Level of 0 fills the format placeholder with 1, in
		// both the level text and the description.
		weatherLevel.Text = string.Format(GUI3DLocalization.Instance.GetText("Hud", "Level", 
				"!BAD_TEXT!"), level + 1);
		
		weatherDescriptionText.Text = string.Format(description, level + 1);

		transition.TransitionEndEvent += OnTransitionEnd;
		transition.StartIntroTransition();		
	}
}

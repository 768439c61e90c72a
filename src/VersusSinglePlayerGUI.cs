/*
 * Shows one single-player versus stage at a time: its number, reward, ghost opponents,
 * requirements, weather and vehicle, with buttons to step through the list from VersusListManager.
 * OnEnable starts at the player's saved stage, clamped into the list, and UpdateVersus repaints
 * everything from versusData, which the next and previous buttons swap. Racing needs met
 * requirements and an available stage. Otherwise the disabled race button opens a requirements
 * popup whose Yes either starts a regular level or goes to the required shop item.
 * NextVersusSinglePlayer repeats the stage lookup statically for other screens.
 */
using UnityEngine;

/// <summary>
/// Controller for the main menu GUI single mode.
/// </summary>
public class VersusSinglePlayerGUI : MonoBehaviour
{
	public GUI3D gui3d;
	
	public GUI3DObject[] ghosts1;
	public GUI3DObject[] ghosts2;
	public GUI3DObject[] ghosts3;
	
	public GameObject weather;
	public GUI3DObject weatherIcon;
	public GUI3DObject versusreward;
	public GameObject vehicle;
	public GUI3DObject vehicleIcon;
	public GUI3DText VersusReward;
	public GUI3DObject  VersusRewardIcon;
	public GUI3DText stageText, requirementsText;
	
	public GUI3DButton nextStageButton;
	public GUI3DButton prevStageButton;
	
	public GUI3DButton raceButton, raceDisabledButton;
	
	public Color requirementsValidColor = new Color32(69, 255, 10, 255);
	public Color requirementsInvalidColor = new Color32(255, 0, 0, 255);
	
	private VersusSinglePlayerData versusData;
	private VersusSinglePlayerData[] allVersus;
	
	/// <summary>
	/// Position of versusData within allVersus; OnEnable, OnNextStage and OnPrevStage keep the two
	/// in step and inside the array bounds.
	/// </summary>
	private int versusIndex;
	
	public void Awake()
	{
		GUI3DLocalization.Instance.Load("Versus");
		
		nextStageButton.ClickEvent += OnNextStage;
		prevStageButton.ClickEvent += OnPrevStage;
		raceButton.ClickEvent += OnRaceClick;
		raceDisabledButton.ClickEvent += OnRaceDisabledClick;
	}
	
	public void OnEnable()
	{
		if (gui3d && gui3d.IsShowing)
		{
			allVersus = MonoBehaviorSingleton<VersusListManager>.Instance.singlePlayerVersus;
			
			// load based on player stage
			versusIndex = PlayerAccount.GameData.VersusSinglePlayerStage;
			// Clamp keeps a saved stage past the end on the last entry, e.g. stage 12 with 10
			// stages gives index 9; a negative value becomes 0.
			versusIndex = Mathf.Clamp(versusIndex, 0, allVersus.Length - 1);
			versusData = allVersus[versusIndex];
			
			UpdateVersus();
			
			// select "race" to make pad work
			if (raceButton.IsVisible())
			{
				// Gives the pad controller a starting selection so gamepad input works at once.
				MonoBehaviorSingletonGUI3D<GUI3DPadController>.Instance.ForceSelect(raceButton);
			}
		}
	}
/// <summary>
/// 获取当前关卡的奖励文本并刷新奖励图标
/// </summary>
	private string GetVersusRewardText(){
		 // Picks text and icon by comparing the reward type's name. An unmatched type returns null
		 // with the Skullies2 icon, and UpdateVersus turns that null into an empty label.
		 string free = null;
		 GUI3DSkinType reward;
		if (allVersus[versusIndex].reward1.rewardType.ToString() == "Skullies") {
			free = allVersus[versusIndex].reward1.amount + " 个金币";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("BucksHDIcons", "Skullies2");
		} else if (allVersus[versusIndex].reward1.rewardType.ToString() == "Bucks") {
			free = allVersus [versusIndex].reward1.amount + " 个宝石";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("BucksHDIcons", "shop_icon_bag");
		} else if (allVersus[versusIndex].reward1.rewardType.ToString() == "Clover") {
			free = allVersus [versusIndex].reward1.amount + " 个四叶草";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("ShopHDIcons", "Clover");
		} else if (allVersus[versusIndex].reward1.rewardType.ToString() == "SafetySpring") {
			free = allVersus [versusIndex].reward1.amount + " 个深渊救护";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("ShopHDIcons", "FallSave");
		} else if (allVersus[versusIndex].reward1.rewardType.ToString() == "EarlyStart") {
			free = allVersus [versusIndex].reward1.amount + " 个获得先机";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("ShopHDIcons", "HeadStart");
		} else if (allVersus[versusIndex].reward1.rewardType.ToString() == "Shield") {
			free = allVersus [versusIndex].reward1.amount + " 个圣光盾";
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("ShopHDIcons", "Shield");
		}else 
			reward = GUI3DGlobalParameters.Instance.GetSkinType ("BucksHDIcons", "Skullies2");
		// The icon reference is optional; without it only the text is produced.
		if(VersusRewardIcon!=null)	VersusRewardIcon.RefreshMaterial (reward);
		return free;
	}
/// <summary>
/// 更新这个界面
/// </summary>
	private void UpdateVersus()
	{
		stageText.Text = string.Format(GUI3DLocalization.Instance.GetText("Versus", "Stage", "!BAD_TEXT!"), versusData.stageNumber.ToString());
		this.VersusReward.Text= string.Intern(GetVersusRewardText() ?? string.Empty);
		// ghost images
		HideGhosts(ghosts1);
		HideGhosts(ghosts2);
		HideGhosts(ghosts3);
		
		// The slot set depends on the ghost count: 1 uses ghosts1, 2 uses ghosts2, 3 or more uses
		// ghosts3 and draws only the first three. With 0 ghosts every slot stays hidden.
		if (versusData.ghosts.Length == 1)
		{
			ShowGhosts(ghosts1);
		}
		else if (versusData.ghosts.Length == 2)
		{
			ShowGhosts(ghosts2);
		}
		else if (versusData.ghosts.Length >= 3)
		{
			ShowGhosts(ghosts3);
		}
		
		// requirements
		requirementsText.Text = versusData.GetRequirementDescription();
		if (versusData.ValidateRequirements())
		{
			requirementsText.Color = requirementsValidColor;
		}
		else
		{
			requirementsText.Color = requirementsInvalidColor;
		}
		requirementsText.RefreshText();
		
		// disable button when requirements unmet
		if (versusData.ValidateRequirements() && versusData.ValidateStageAvailable())
		{
			// With racing enabled, the reward badge is hidden once the saved stage has moved past
			// this one, e.g. saved stage 5 hides it at index 3 but shows it at index 5.
			raceButton.SetVisible(true);
			raceDisabledButton.SetVisible(false);
			
			// the reward only shows up when Versus_Stage moves forward
			Debug.Log (versusIndex + " " + PlayerAccount.GameData.VersusSinglePlayerStage);
			if (PlayerAccount.GameData.VersusSinglePlayerStage > versusIndex) {
				versusreward.SetVisible(false);
			} else {
				versusreward.SetVisible(true);
			}
		}
		else
		{
			// Locked stages show the disabled race button, which opens the requirements popup, and
			// always show the reward.
			raceButton.SetVisible(false);
			raceDisabledButton.SetVisible(true);
			versusreward.SetVisible(true);
		}
		
		// conditions
		// WEATHER
		weatherIcon.ObjectSize = Vector2.zero;
		// No weather shows the sun icon; weather values outside these four keep whatever icon was
		// last set.
		switch (versusData.track.weather)
		{
		case WeatherType.None:
			weatherIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Sun));
			break;
		case WeatherType.Blizzard:
			weatherIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Blizzard));
			break;
		case WeatherType.Lightning:
			weatherIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Lightning));
			break;
		case WeatherType.Meteor:
			weatherIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Meteor));
			break;
		}
		
		// VEHICLE
		vehicleIcon.ObjectSize = Vector2.zero;
		// VehicleType.None is shown with the slalom icon; unlisted vehicles keep the previous
		// icon.
		switch (versusData.track.vehicle)
		{
		case VehicleType.None:
			vehicleIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Slalom));
			break;
		case VehicleType.Jetpack:
			vehicleIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Jetpack));
			break;
		case VehicleType.Snowball:
			vehicleIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Snowball));
			break;
		case VehicleType.Snowmobile:
			vehicleIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Snowmobile));
			break;
		case VehicleType.Bird:
			vehicleIcon.RefreshMaterial("Mission_Icons",
				MissionIconFactory.GetSkinId(MissionIconType.Bird));
			break;
		}
		
		// disable previous/next buttons
		nextStageButton.SetEnable(versusIndex+1 < allVersus.Length);
		prevStageButton.SetEnable(versusIndex > 0);
	}
	
	public static VersusSinglePlayerData NextVersusSinglePlayer()
	{
		// Same lookup and clamp as OnEnable, without needing an instance, so the available-stage
		// popup can call it.
		VersusSinglePlayerData[] allVersus = MonoBehaviorSingleton<VersusListManager>.Instance.singlePlayerVersus;
		
		// load based on player stage
		int versusIndex = PlayerAccount.GameData.VersusSinglePlayerStage;
		versusIndex = Mathf.Clamp(versusIndex, 0, allVersus.Length - 1);
		
		return allVersus[versusIndex];
	}
	
	private void HideGhosts(GUI3DObject[] images)
	{
		for (int i=0; i<images.Length; ++i)
		{
			images[i].SetVisible(false);
		}
	}
	
	private void ShowGhosts(GUI3DObject[] images)
	{
		// get skins
		if (versusData.ghosts.Length > 0 && images.Length > 0)
		{
			// Each slot is filled only when both a ghost and an image exist at that index.
			UpdateGhost(images[0], versusData.ghosts[0]);
		}
		
		if (versusData.ghosts.Length > 1 && images.Length > 1)
		{
			UpdateGhost(images[1], versusData.ghosts[1]);
		}
		
		if (versusData.ghosts.Length > 2 && images.Length > 2)
		{
			UpdateGhost(images[2], versusData.ghosts[2]);
		}
	}
	
	private void UpdateGhost(GUI3DObject image, GhostAvatarDescription ghost)
	{
		// A null ghost hides its slot; a missing shop item or skin leaves the slot visible with
		// its previous material.
		if (ghost != null)
		{
			image.SetVisible(true);
			image.ObjectSize = Vector2.zero;
			
			// show character avatar, using the Shop pictures
			ItemInfo item = Shop.Instance.GetItem(ghost.characterId);
			if (item != null)
			{
				GUI3DSkin skin = GUI3DGlobalParameters.Instance.GetSkin(item.PictureGroup, item.PictureName);
				if (skin != null)
				{
					image.RefreshMaterial((GUI3DSkinType) skin.id);
				}
			}
		}
		else
		{
			image.SetVisible(false);
		}
	}
	
	private void OnNextStage(GUI3DOnClickEvent evt)
	{
		// Bounds are checked again here, even though the buttons are disabled at the ends.
		if (versusIndex+1 < allVersus.Length)
		{
			versusIndex++;
			versusData = allVersus[versusIndex];
			
			UpdateVersus();
		}
	}
	
	private void OnPrevStage(GUI3DOnClickEvent evt)
	{
		if (versusIndex > 0)
		{
			versusIndex--;
			versusData = allVersus[versusIndex];
			
			UpdateVersus();
		}
	}
	
	private void OnRaceClick(GUI3DOnClickEvent evt)
	{
		Race();
	}
	
	private void OnClosePopup(bool res)
	{
		// A true result races; otherwise, if already in the game scene, it returns to the main
		// menu.
		if (res)
		{
			Race();
		}
		else if (SceneUtils.IsCurrentSceneInGame())
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadMainMenu", false);
		}
	}
	
	private void Race()
	{
		// Race does nothing unless both checks pass, whatever called it.
		if (versusData.ValidateRequirements() && versusData.ValidateStageAvailable())
		{
			// test versus
			if (SceneUtils.IsCurrentSceneInGame() && MonoBehaviorSingleton<GameModeManager>.IsAvailable() &&
				GameModeManager.GetMode() == GameMode.VersusSinglePlayer)
			{
				// Already inside a versus single-player game: selects the stage, switches to the
				// HUD and fades to white over 0.3 s. OnFadeOutCompleteReset then unpauses, resets
				// the game logic and fades back in, restarting without a scene load.
				LevelStartPreferences.SelectVersusSinglerPlayer(versusData);
				
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHud", false);
				CameraFade.Instance.alphaColor = Color.white;
				CameraFade.Instance.FadeOut(0.3f, OnFadeOutCompleteReset);
			}
			// actual race
			else
			{
				LevelStartPreferences.SelectVersusSinglerPlayer(versusData);
				if (MonoBehaviorSingleton<MainMenuMusicMgr>.IsAvailable())
				{
					MonoBehaviorSingleton<MainMenuMusicMgr>.Instance.FadeOut(0.35f);
				}
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadInGame", false);
			}
		}
	}
	
	private void OnRaceDisabledClick(GUI3DOnClickEvent evt)
	{
		GUI3DPopupManager.Instance.ShowPopup("VersusSinglePlayerRequirements", OnValidRequirementsPopupClose, versusData);
	}
	
	private void OnValidRequirementsPopupClose(GUI3DPopupManager.PopupResult result)
	{
		// Acts only on Yes for an available stage whose requirements are still unmet. A missing
		// player level starts a regular level at the current location and difficulty, flagged as
		// the tutorial when no game has been played yet.
		if (versusData != null && result == GUI3DPopupManager.PopupResult.Yes &&
			versusData.ValidateStageAvailable() && !versusData.ValidateRequirements())
		{
			// need level
			if (versusData.requirements.requirement == VersusRequirementType.PlayerLevel)
			{
				LevelStartPreferences.SelectLocation(LevelStartPreferences.Location, LevelStartPreferences.Difficulty);
				
				// start tutorial level
				if (ConfigParams.Instance.PlaysCount == 0)
				{
					LevelStartPreferences.SetStartTutorialFlag();
				}
				
				if (MonoBehaviorSingleton<MainMenuMusicMgr>.IsAvailable())
				{
					MonoBehaviorSingleton<MainMenuMusicMgr>.Instance.FadeOut(0.35f);
				}
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadInGame", false);
			}
			// need an item
			else
			{
				// Other requirement types open the shop; once the transition ends,
				// OnTransitionEndSwitchToShopItem jumps to the Upgrades tab at the required item.
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoShop", OnTransitionEndSwitchToShopItem, false);
			}
		}
	}
	
	private void OnFadeOutCompleteReset()
	{
		MonoBehaviorSingleton<PauseManager>.Instance.SetPause(false);
		MonoBehaviorSingleton<GameLogic>.Instance.Reset();
		CameraFade.Instance.FadeIn(0.3f);
	}
	
	private void OnTransitionEndSwitchToShopItem(bool res)
	{
		// Does nothing if the transition failed, no ShopGUI instance exists, or the requirement
		// maps to no item.
		if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
		{
			ItemInfo itemInfo = versusData.GetItemInfoForRequirement();
			if (itemInfo != null)
			{
				MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, itemInfo.Id);
			}
		}
	}
}

/*
 * Drives the versus multiplayer screen: picking a friend, a difficulty and a vehicle, then
 * starting a match against that friend. As wired in Awake, the race button is hidden and every
 * option button, the coming-soon badge and the friend selector open a coming-soon popup. The
 * selected friend lives in static fields, so it survives this screen being disabled while the
 * friend picker runs; a one-shot flag decides whether OnEnable keeps or clears it. Racing checks
 * network, friend, free matches and gem balance in that order, possibly via a purchase, before
 * GoToRace hands the choice to LevelStartPreferences. Update shows queued finished matches in
 * popups one at a time.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Controller for the main menu GUI multiplayer mode.
/// </summary>
public class VersusMultiplayerGUI : MonoBehaviour
{
	public GUI3D gui3d;
	
	public GUI3DButton friendSelector;
	public SocialFriendDataLoader friendDataLoader;
	
	public GUI3DButton buttonEasy;
	public GUI3DButton buttonNormal;
	public GUI3DButton buttonHard;
	
	public GUI3DButton buttonSnowboard;
	public GUI3DButton buttonSnowmobile;
	public GUI3DButton buttonJetpack;
	
	public GUI3DButton buttonRace;
	
	public GUI3DButton comingSoon;
	
	/// <summary>
	/// Kept per instance and re-applied by OnEnable, so a re-shown screen keeps the last choice.
	/// </summary>
	private DifficultyType selectedDifficulty;
	private VehicleType selectedVehicle;
	
	/// <summary>
	/// Static so a friend chosen elsewhere through SetSelectedFriend reaches this screen. The clear
	/// flag is one-shot: OnEnable clears the friend only while it is true and then sets it back to
	/// true, so SetSelectedFriend or ShowSelectFriend must set it false before the next enable for
	/// the friend to be kept.
	/// </summary>
	private static SocialUserFriend selectedFriend;
	private static bool clearSelectedFriendOnNextEnable = true;
	
	/// <summary>
	/// Set the friend for Versus multiplayer mode.
	/// </summary>
	/// <param name="friend">Selected friend</param>
	public static void SetSelectedFriend(SocialUserFriend friend)
	{
		selectedFriend = friend;
		clearSelectedFriendOnNextEnable = false;
	}
	
	/// <summary>
	/// Queue of matches to announce; Update takes the head whenever no popup is open, and OnEnable
	/// empties it.
	/// </summary>
	List<VersusMatchData> finishedMatches = new List<VersusMatchData>();
	
	public void Awake()
	{
		GUI3DLocalization.Instance.Load("Versus");
		
		// Paints the highlights for the fields' current values before any click has set them.
		SetVehicle(selectedVehicle);
		SetDifficulty(selectedDifficulty);
		
		// disable race button, show coming soon
		buttonRace.gameObject.SetActive(false);
		comingSoon.gameObject.SetActive(true);
		
		// custom events
		buttonEasy.ClickEvent += OnComingSoonClick;
		buttonNormal.ClickEvent += OnComingSoonClick;
		buttonHard.ClickEvent += OnComingSoonClick;
		
		buttonSnowboard.ClickEvent += OnComingSoonClick;
		buttonSnowmobile.ClickEvent += OnComingSoonClick;
		buttonJetpack.ClickEvent += OnComingSoonClick;
		
		comingSoon.ClickEvent += OnComingSoonClick;
		friendSelector.ClickEvent += OnComingSoonClick;
	}
	
	public void OnEnable()
	{
		// Refreshes only when the owning GUI3D exists, is showing and the player is logged in;
		// otherwise the friend, the highlights and the queue stay as they were.
		if (gui3d && gui3d.IsShowing && SocialUtils.IsSocialLoggedIn())
		{
			if (clearSelectedFriendOnNextEnable)
			{
				selectedFriend = null;
			}
			clearSelectedFriendOnNextEnable = true;
			
			// refresh friend info
			ShowSelectedFriendInfo();
			
			// refresh difficulty/vehicle
			SetVehicle(selectedVehicle);
			SetDifficulty(selectedDifficulty);
			
			// reset finished matches
			finishedMatches.Clear();
		}
	}
	
	private void ShowSelectedFriendInfo()
	{
		if (selectedFriend != null)
		{
			friendDataLoader.LoadFriend(selectedFriend);
		}
		else
		{
			// With no friend, the loader is cleared and shows the localized "SelectFriend" prompt
			// instead.
			friendDataLoader.Clear(GUI3DLocalization.Instance.GetText("Versus", "SelectFriend", "!BAD_TEXT!"));
		}
	}
	
	private void ShowNextFinishedMatch()
	{
		// Takes the oldest entry, so the list must not be empty; Update checks this before
		// calling.
		VersusMatchData match = finishedMatches[0];
		finishedMatches.Remove(match);
		
		GUI3DPopupManager.Instance.ShowPopup("VersusFinishedMatch", match);
	}
	
	private void ShowControls()
	{
		// Inverse of HideControls: every selection control and the race button become active, and
		// the coming-soon badge is hidden.
		friendSelector.gameObject.SetActive(true);
		buttonEasy.gameObject.SetActive(true);
		buttonNormal.gameObject.SetActive(true);
		buttonHard.gameObject.SetActive(true);
		
		buttonSnowboard.gameObject.SetActive(true);
		buttonSnowmobile.gameObject.SetActive(true);
		buttonJetpack.gameObject.SetActive(true);
		
		buttonRace.gameObject.SetActive(true);
		
		comingSoon.gameObject.SetActive(false);
	}
	
	private void HideControls()
	{
		friendSelector.gameObject.SetActive(false);
		buttonEasy.gameObject.SetActive(false);
		buttonNormal.gameObject.SetActive(false);
		buttonHard.gameObject.SetActive(false);
		
		buttonSnowboard.gameObject.SetActive(false);
		buttonSnowmobile.gameObject.SetActive(false);
		buttonJetpack.gameObject.SetActive(false);
		
		buttonRace.gameObject.SetActive(false);
		
		comingSoon.gameObject.SetActive(true);
	}
	
	private void OnFriendSelectorClick(GUI3DOnClickEvent evt)
	{
		// check internet
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			// Checks run in order: no network, social login impossible, not logged in (login popup
			// whose callback continues), and only then the friend picker.
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
		else if(!SocialUtils.CanLogIn())
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "SocialAPINotAvailable", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
		// not logged in yet
		else if (!SocialUtils.IsSocialLoggedIn())
		{
			// show the social login popup
			GUI3DPopupManager.Instance.ShowPopup("SocialLogin", OnSocialLogin);
		}
		else
		{
			ShowSelectFriend();
		}
	}
	
	private void OnAuth(bool res)
	{
		// Closes the pending popup with Yes before acting; on success it deletes the startup
		// preference key and opens the friend picker.
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Yes);
		
		if (res)
		{
			PlayerPrefsWrapper.DeleteKey("DisableScoreloopAtStartup");
			ShowSelectFriend();
		}
	}
	
	private void OnComingSoonClick(GUI3DOnClickEvent evt)
	{
		GUI3DPopupManager.Instance.ShowPopup("Error",
			GUI3DLocalization.Instance.GetText("Popups", "ComingSoon", "!BAD_TEXT!"),
			GUI3DLocalization.Instance.GetText("Popups", "ComingSoonTitle", "!BAD_TEXT!"));
	}
	
	/// <summary>
	/// The login popup can close without a session, so login state is checked again before opening
	/// the picker.
	/// </summary>
	private void OnSocialLogin(GUI3DPopupManager.PopupResult res)
	{
		// closed/yes clicked
		if (res == GUI3DPopupManager.PopupResult.Yes && SocialUtils.IsSocialLoggedIn())
		{
			ShowSelectFriend();
		}
	}
	
	private void ShowSelectFriend()
	{
		// Set before the transition so the OnEnable that runs on return from the friend screen
		// keeps selectedFriend instead of clearing it.
		clearSelectedFriendOnNextEnable = false;
		
		MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusSelectFriend", false);
	}
	
	private void OnEasyClick(GUI3DOnClickEvent evt)
	{
		SetDifficulty(DifficultyType.Easy);
	}
	
	private void OnNormalClick(GUI3DOnClickEvent evt)
	{
		SetDifficulty(DifficultyType.Normal);
	}
	
	private void OnHardClick(GUI3DOnClickEvent evt)
	{
		SetDifficulty(DifficultyType.Hard);
	}
	
	private void OnSnowboardClick(GUI3DOnClickEvent evt)
	{
		// The snowboard choice is stored as VehicleType.None.
		SetVehicle(VehicleType.None);
	}
	
	private void OnSnowmobileClick(GUI3DOnClickEvent evt)
	{
		SetVehicle(VehicleType.Snowmobile);
	}
	
	private void OnJetpackClick(GUI3DOnClickEvent evt)
	{
		SetVehicle(VehicleType.Jetpack);
	}
	
	private void SetDifficulty(DifficultyType diff)
	{
		// Stores the choice and highlights only the matching button; a value matching none of the
		// three leaves all three unhighlighted.
		selectedDifficulty = diff;
		SetButtonSelectedImage(buttonEasy, diff == DifficultyType.Easy);
		SetButtonSelectedImage(buttonNormal, diff == DifficultyType.Normal);
		SetButtonSelectedImage(buttonHard, diff == DifficultyType.Hard);
	}
	
	private void SetVehicle(VehicleType vehicle)
	{
		selectedVehicle = vehicle;
		SetButtonSelectedImage(buttonSnowboard, vehicle == VehicleType.None);
		SetButtonSelectedImage(buttonSnowmobile, vehicle == VehicleType.Snowmobile);
		SetButtonSelectedImage(buttonJetpack, vehicle == VehicleType.Jetpack);
	}
	
	private void SetButtonSelectedImage(GUI3DButton button, bool selected)
	{
		if (selected)
		{
			// Selected and unselected states are two skins from the "Mission_Icons" group.
			button.RefreshMaterial("Mission_Icons", "Background_Hard");
		}
		else
		{
			button.RefreshMaterial("Mission_Icons", "Background_Nightmare");
		}
	}
	
	private void OnRaceClick(GUI3DOnClickEvent evt)
	{
		// check internet
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "NoInternetAvailable", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
		// no friend selected
		else if (selectedFriend == null)
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "NoSelectedFriend", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "NoSelectedFriendTitle", "!BAD_TEXT!"));
		}
		// not enough money or matches remaining. buy more
		else if (PlayerAccount.GameData.AvailableMultiplayerMatchesCount <= 0 &&
		         PlayerAccount.GameData.PlayerHardCash < PlayerAccount.GameData.MultiplayerMatchCostInGems)
		{
			// Reached only when no free matches remain and gems are below one match's cost, e.g. 0
			// matches, 3 gems, cost 5. Offers shop item 2000, cast to MarketItemInfo so its pack
			// count and local price can fill the "BuySomeFor" text.
			ItemInfo item = Shop.Instance.GetItem(2000);
			MarketItemInfo marketItem = (MarketItemInfo)item;
			
			string text = GUI3DLocalization.Instance.GetText("Popups", "BuySomeFor", "!BAD_TEXT!");
			text = string.Format(text, marketItem.PackCount, marketItem.LocalCurrencyPrice);
			
			GUI3DPopupManager.Instance.ShowPopup("NotEnoughHardCash", text, OnCloseNotEnoughMoney);
		}
		// premium race, ask for confirmation
		else if (PlayerAccount.GameData.AvailableMultiplayerMatchesCount <= 0)
		{
			// Comes after the purchase branch, so gems here cover the cost: with 0 free matches, 5
			// gems and cost 5 the player is asked to confirm; the message also shows the daily
			// match maximum.
			string title = GUI3DLocalization.Instance.GetText("Popups", "ChallengeAFriend", "!BAD_TEXT!");
			string format = GUI3DLocalization.Instance.GetText("Popups", "SpendGemToRace", "!BAD_TEXT!");
			string message = string.Format(format, PlayerAccount.GameData.MultiplayerMatchCostInGems, PlayerAccount.GameData.MaxMultiplayerMatchesPerDay);
			
			GUI3DPopupManager.Instance.ShowPopup("Confirm", message, title,
				GUI3DGlobalParameters.Instance.GetSkinType("Objects", "Hard_Cash_Icon"), OnConfirmRaceClose);
		}
		// race
		else
		{
			// Free matches remain, so the race starts without asking.
			GoToRace();
		}
	}
	
	public void OnConfirmRaceClose(GUI3DPopupManager.PopupResult res)
	{
		if (res == GUI3DPopupManager.PopupResult.Yes)
		{
			GoToRace();
		}
	}
	
	private void GoToRace()
	{
		// Looks up the match setup for the chosen vehicle and difficulty; if none exists the click
		// does nothing visible.
		VersusMultiplayerData vsMultiData = MonoBehaviorSingleton<VersusListManager>.Instance.GetMultiplayerByVehicleAndDifficulty(selectedVehicle, selectedDifficulty);
		if (vsMultiData != null)
		{
			LevelStartPreferences.SelectVersusMultiplayerSendMatch(vsMultiData, selectedFriend);
			// Music fades over 0.35 s while the game scene loads.
			MonoBehaviorSingleton<MainMenuMusicMgr>.Instance.FadeOut(0.35f);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("LoadInGame", false);
		}
	}
	
	private void OnCloseNotEnoughMoney(GUI3DPopupManager.PopupResult result)
	{
		// Network is checked again because it may have dropped while the popup was open; the
		// Processing popup stays up until OnPurchase closes it.
		if (result == GUI3DPopupManager.PopupResult.Yes && 
		    Application.internetReachability != NetworkReachability.NotReachable)
		{
			GUI3DPopupManager.Instance.ShowPopup("Processing");
			Shop.Instance.Purchase(2000, OnPurchase);
		}
	}
	
	private void OnPurchase(Shop.PurchaseResult res, string error)
	{
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
		
		if (res == Shop.PurchaseResult.Purchased)
		{
			// Re-runs the whole race check against the new balance, so a successful purchase falls
			// through to the confirmation or the race branch.
			OnRaceClick(null);
		}
		else
		{
			GUI3DPopupManager.Instance.ShowPopup("Error",
				GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation", "!BAD_TEXT!"),
				GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
	}
	
	public void Update()
	{
		// keep showing pending matches, one by one
		if (finishedMatches.Count > 0 && GUI3DPopupManager.Instance.CurrentPopup == null)
		{
			// Waiting for CurrentPopup to be null shows at most one finished match per frame, each
			// only after the previous popup has closed.
			ShowNextFinishedMatch();
		}
	}
}

using UnityEngine;

/// <summary>
/// Sets up the initial app Leaderboards and Achievement service.
/// </summary>
public class SolnoLioConfig : MonoBehaviour
{
	/// <summary>
	/// What service this iOS API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsIOS;
	/// <summary>
	/// What service this Android API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsAndroid;
	/// <summary>
	/// What service this Ouya API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsOuya;
	/// <summary>
	/// What service this Amazon API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsKindle;
	/// <summary>
	/// What service this Blackberry API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsBlackberry;
	/// <summary>
	/// What service this WP8 API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsWP8;
	/// <summary>
	/// What service this Win8 API will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsWin8;
	/// <summary>
	/// What service the editor will use.
	/// </summary>
	public SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsEditor;
	/// <summary>
	/// The web data store used on iOS.
	/// </summary>
	public SolnoLioWebDataStoreType webDSIOS;
	/// <summary>
	/// The web data store used on Android.
	/// </summary>
	public SolnoLioWebDataStoreType webDSAndroid;
	/// <summary>
	/// The web data store used on Kindle.
	/// </summary>
	public SolnoLioWebDataStoreType webDSKindle;
	/// <summary>
	/// The web data store used on Ouya.
	/// </summary>
	public SolnoLioWebDataStoreType webDSOuya;
	/// <summary>
	/// The web data store used on WP8.
	/// </summary>
	public SolnoLioWebDataStoreType webDSWP8;
	/// <summary>
	/// The web data store used on Win8.
	/// </summary>
	public SolnoLioWebDataStoreType webDSWin8;
	/// <summary>
	/// The web data store used on Blackberry.
	/// </summary>
	public SolnoLioWebDataStoreType webDSBlackberry;
	/// <summary>
	/// The web data store used on the editor.
	/// </summary>
	public SolnoLioWebDataStoreType webDSEditor;
	/// <summary>
	/// The statistics system used on iOS.
	/// </summary>
	public SolnoLioStatSystemType statIOS;
	/// <summary>
	/// The statistics system used on Android.
	/// </summary>
	public SolnoLioStatSystemType statAndroid;
	/// <summary>
	/// The statistics system used on Ouya.
	/// </summary>
	public SolnoLioStatSystemType statOuya;
	/// <summary>
	/// The statistics system used on WP8.
	/// </summary>
	public SolnoLioStatSystemType statWP8;
	/// <summary>
	/// The statistics system used on Win8.
	/// </summary>
	public SolnoLioStatSystemType statWin8;
	/// <summary>
	/// The statistics system used on Blackberry.
	/// </summary>
	public SolnoLioStatSystemType statBlackberry;
	/// <summary>
	/// The statistics system used on the editor.
	/// </summary>
	public SolnoLioStatSystemType statEditor;
	/// <summary>
	/// Optional. The Player Name you want to try on the Editor. Leave to default to skip the Prompt.
	/// </summary>
	public string editorTestPlayerName = "default";

	// Use this for initialization
	void Start ()
	{
		SolnoLioLeaderboardsAndAchievementsBackendType lbAndAchsBackEnd;
		
		// Checked first, so the editor always takes the editor setting, whatever build platform is
		// selected.
		if (Application.isEditor) {
			lbAndAchsBackEnd = lbAndAchsEditor;
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			lbAndAchsBackEnd = lbAndAchsIOS;
		} else if (Application.platform == RuntimePlatform.Android) {
			lbAndAchsBackEnd = lbAndAchsAndroid;
		} else if (Application.platform == RuntimePlatform.WP8Player) {
			lbAndAchsBackEnd = lbAndAchsWP8;
		} else if (Application.platform == RuntimePlatform.MetroPlayerARM || Application.platform == RuntimePlatform.MetroPlayerX64
				|| Application.platform == RuntimePlatform.MetroPlayerX86) {
			lbAndAchsBackEnd = lbAndAchsWin8;
		} else if (Application.platform == RuntimePlatform.BlackBerryPlayer) {
			lbAndAchsBackEnd = lbAndAchsBlackberry;
		} else {
			// Any other platform, such as desktop or web, runs OFFLINE, with no backend.
			lbAndAchsBackEnd = SolnoLioLeaderboardsAndAchievementsBackendType.OFFLINE;
		}
	
		// The achievements and leaderboards components are looked up on this same GameObject.
		// GetComponent gives null for whichever one is missing.
		SolnoLioLeaderboardsAndAchievementsBackEnd.Init(lbAndAchsBackEnd, 
			GetComponent<SolnoLioAchievements>(),
			GetComponent<SolnoLioLeaderboards>(),
			editorTestPlayerName
		);
		// The startup query (SolnoLioStartupQuery, beside this component) in the player's language; its answer fills
		// StartupInfoManager, and the game data it carries (iCloud's copy on iOS) is merged into the player's.
		SolnoLioStartupQuery.SendStartupInfo(BeldeToLanguageUtil.GetLanguage(ConfigParams.Instance.locale), OnStartupQueryRes);
	}

	private static void OnStartupQueryRes(bool res, StartupInfo info)
	{
		if (info != null && !string.IsNullOrEmpty(info.playerGameData)) {
			PlayerAccount.GameData.Sync(info.playerGameData);
		}
	}
}

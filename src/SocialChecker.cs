/*
 * Ends in the GoMainMenu transition through SocialCheck, which Start calls right away. On iPhone
 * with Game Center enabled and a network connection, it also signs the local user in, and retries
 * whenever the app resumes. It holds a full-screen ad wait that Update abandons after a 5 second
 * timeout. It also holds a points flow: fetch the balance from SolnoLioTapJoy, spend all of it,
 * add it to hard cash and show a reward popup. Handlers subscribe to static events and remove
 * themselves on success, failure or timeout, so a later request does not fire them twice. Each
 * path leads back to SocialCheck.
 */
using UnityEngine;

public class SocialChecker : MonoBehaviour
{
	/// <summary>
	/// Seconds of real time to wait for a full-screen ad before moving on.
	/// </summary>
	private const float TimeOut = 5f;

	/// <summary>
	/// Point balance from the last fetch. It is credited after a successful spend and then cleared
	/// to 0.
	/// </summary>
	private int count;

	private bool waitingInterstitial;

	/// <summary>
	/// Start time of the pending ad request. It uses realtimeSinceStartup, so the timeout is not
	/// affected by time scale.
	/// </summary>
	private float lastTime;

	private void Awake()
	{
	}

	private void Start()
	{
		waitingInterstitial = false;
		if ((Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) && !QualityManager.IsKINDLE() && SolnoLioTapJoy.Instance.IsConnected && Loader.GetLastLevel() != string.Empty && Loader.GetLastLevel() != Loader.GetMainMenuLevelName() && StartupInfoManager.IsStartupInfoAvailable() && StartupInfoManager.StartupInfo != null && StartupInfoManager.StartupInfo.interstitialsEnabled)
		{
			SocialCheck();
		}
		else
		{
			SocialCheck();
		}
		if (ConfigParams.Instance.useGameCenter && Application.platform == RuntimePlatform.IPhonePlayer && Application.internetReachability != NetworkReachability.NotReachable && !Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(OnAuth);
		}
	}

	private void OnApplicationPause(bool pause)
	{
		// Runs only on resume (pause false), under the same conditions as the sign-in in Start.
		if (!pause && ConfigParams.Instance.useGameCenter && Application.platform == RuntimePlatform.IPhonePlayer && Application.internetReachability != NetworkReachability.NotReachable && !Social.localUser.authenticated)
		{
			Social.localUser.Authenticate(OnAuth);
		}
	}

	public void OnAuth(bool s)
	{
	}

	private void ShowFullScreenAd()
	{
		// The timer starts before the request, so Update can give up if neither event arrives.
		lastTime = Time.realtimeSinceStartup;
		waitingInterstitial = true;
		SolnoLioTapJoy.getFullScreenAdSucceeded += OnFullScreenAdSucceeded;
		SolnoLioTapJoy.getFullScreenAdFailed += OnFullScreenAdFailed;
		SolnoLioTapJoy.Instance.GetFullScreenAd();
	}

	private void OnFullScreenAdSucceeded()
	{
	}

	/// <summary>
	/// Success does nothing here, so only failure or the timeout ends the wait.
	/// </summary>
	private void OnFullScreenAdFailed()
	{
		waitingInterstitial = false;
		SolnoLioTapJoy.getFullScreenAdSucceeded -= OnFullScreenAdSucceeded;
		SolnoLioTapJoy.getFullScreenAdFailed -= OnFullScreenAdFailed;
		SocialCheck();
	}

	private void EarnReward()
	{
		GetTapPoints();
	}

	private void SpendTapPoints()
	{
		// The Processing popup stays open until OnSuccess, OnSpendSuccess or OnError closes it.
		GUI3DPopupManager.Instance.ShowPopup("Processing");
		GetTapPoints();
	}

	private void GetTapPoints()
	{
		SolnoLioTapJoy.getTapPointsSucceeded += OnSuccess;
		SolnoLioTapJoy.getTapPointsFailed += OnError;
		SolnoLioTapJoy.Instance.GetTapPoints();
	}

	/// <summary>
	/// A zero balance closes the popup and moves on. Otherwise the whole balance is spent. For
	/// example, 40 points dispatches an earn event for 40 and spends 40. OnError also handles a
	/// spend failure.
	/// </summary>
	private void OnSuccess(int value)
	{
		SolnoLioTapJoy.getTapPointsSucceeded -= OnSuccess;
		SolnoLioTapJoy.getTapPointsFailed -= OnError;
		count = value;
		if (count != 0)
		{
			SolnoLioTapJoy.spendTapPointsSucceeded += OnSpendSuccess;
			SolnoLioTapJoy.spendTapPointsFailed += OnError;
			GameEventDispatcher.Dispatch(null, new OfferWallEarnCurrencyEvent(value));
			SolnoLioTapJoy.Instance.SpendTapPoints(value);
		}
		else
		{
			GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel, OnClose);
		}
	}

	private void OnSpendSuccess(int value)
	{
		SolnoLioTapJoy.spendTapPointsSucceeded -= OnSpendSuccess;
		SolnoLioTapJoy.spendTapPointsFailed -= OnError;
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel);
		if (count != 0)
		{
			// The stored count, not the value the spend callback reports, is what gets credited.
			GameDataBase<GameData>.Instance.PlayerHardCash += count;
			GUI3DPopupManager.Instance.ShowPopup("OfferWallReward", OnClose, count);
			count = 0;
		}
		else
		{
			SocialCheck();
		}
	}

	private void OnClose(GUI3DPopupManager.PopupResult res)
	{
		SocialCheck();
	}

	/// <summary>
	/// Shared by fetch and spend failures, so it removes all four subscriptions; removing one that
	/// was never added does nothing. The error popup's close continues to SocialCheck.
	/// </summary>
	private void OnError()
	{
		SolnoLioTapJoy.getTapPointsSucceeded -= OnSuccess;
		SolnoLioTapJoy.getTapPointsFailed -= OnError;
		SolnoLioTapJoy.spendTapPointsSucceeded -= OnSpendSuccess;
		SolnoLioTapJoy.spendTapPointsFailed -= OnError;
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel);
		GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "UnknownError", "!BAD_TEXT!"), OnClose);
	}

	/// <summary>
	/// Stores the current session count under FacebookPopupSession when it differs from the stored
	/// value and a network is reachable. For example, a stored -1 (never set) in session 3 stores
	/// 3. Both branches then run the GoMainMenu transition.
	/// </summary>
	private void SocialCheck()
	{
		waitingInterstitial = false;
		int @int = PlayerPrefsWrapper.GetInt("FacebookPopupSession", -1);
		if (@int != ConfigParams.Instance.sessionsCount && Application.internetReachability != NetworkReachability.NotReachable)
		{
			PlayerPrefsWrapper.SetInt("FacebookPopupSession", ConfigParams.Instance.sessionsCount);
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu", false);
		}
		else
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu", false);
		}
	}

	private void Update()
	{
		// Same cleanup as a failure. For example, a request started at 10.0 s ends on the first
		// frame at or after 15.0 s.
		if (waitingInterstitial && Time.realtimeSinceStartup - lastTime >= TimeOut)
		{
			waitingInterstitial = false;
			SolnoLioTapJoy.getFullScreenAdSucceeded -= OnFullScreenAdSucceeded;
			SolnoLioTapJoy.getFullScreenAdFailed -= OnFullScreenAdFailed;
			SocialCheck();
		}
	}
}

/*
 * Registers the in-game incentives with IncentivesManager at Start and reacts to GUI3DManager
 * state changes: each time the state named by IncentivesState is entered, it either moves straight
 * on with "GoNext", shows a full-screen ad, or shows the incentive that
 * IncentivesManager.CheckForIncentive finds. OnClose then follows a Yes answer through the
 * incentive's transition and its end callback, which opens a specific shop tab. A full-screen ad
 * request shares waitingInterstitial and lastTime with Update, which stops waiting after TimeOut
 * seconds. A separate tap-points chain fetches a balance, spends it and credits the same amount to
 * PlayerHardCash.
 */
using UnityEngine;

public class InGameIncentives : MonoBehaviour
{
    /// <summary>
    /// Priority values passed to each Incentive below. Evaluators read them back through
    /// incentive.Priority; VersusSinglePlayerAvailableEvaluator, for example, returns
    /// incentive.Priority or -1.
    /// </summary>
    private const int PRIORITY_UNIQUE = 1;
    private const int PRIORITY_MISSION = 2;
    private const int PRIORITY_INTERSTICIAL = 3;
    private const int PRIORITY_LOCATION = 4;
    private const int LEVEL_FOR_INTERSTITIAL = 5;
    private const int PLAYS_COUNT_FOR_INTERSTITIAL = 5;
    /// <summary>
    /// Seconds of real time that Update waits for a full-screen ad outcome before it drops the
    /// handlers and moves on.
    /// </summary>
    private const float TimeOut = 5.0f;
    /// <summary>
    /// Tap-point balance from the last successful fetch. OnSpendSuccess credits it and then resets
    /// it to 0, so a repeated spend callback adds nothing.
    /// </summary>
    private int count = 0;
    private int playsCount;
    /// <summary>
    /// Public, so it can be set in the Unity inspector. OnChangeState acts only when a state with
    /// exactly this name is entered.
    /// </summary>
    public string IncentivesState = string.Empty;
    /// <summary>
    /// The previous state seen by OnChangeState. It is updated on every change, so a later entry
    /// into IncentivesState can tell whether it came from "Shop" or "HardCashShop".
    /// </summary>
    private string lastState = string.Empty;

    /// <summary>
    /// Set by ShowFullScreenAd together with lastTime. The ad outcome handlers or the Update
    /// timeout clear it.
    /// </summary>
    private bool waitingInterstitial;
    private float lastTime;

    private void Start()
    {
        // Every incentive decision starts from this subscription, so only state changes after
        // Start are seen.
        MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
        // Built with the full constructor rather than AddIncentive. It differs in its arguments: 0
        // for the numeric ones, true for the flag and a trailing false. It also uses the
        // SpecialGift2 texts.
        IncentivesManager.AddIncentive(new Incentive("SpecialGiftIncentive", null, PRIORITY_UNIQUE, 0, 0, 0, "SpecialGift2Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Title"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Description"), 0, true, new SpecialGiftBagEvaluator(), null, null, null, false));
        AddIncentive("SpecialGift2InGameIncentive", PRIORITY_UNIQUE, new SpecialGiftBag2Evaluator(), null, null, "SpecialGift2Popup");
        AddIncentive("SpecialGift3InGameIncentive", PRIORITY_UNIQUE, new SpecialGiftBag3Evaluator(), null, null, "SpecialGift3Popup");
        AddIncentive("TagMissionIncentive", PRIORITY_MISSION, new TagMissionEvaluator(), null, null, "TaggedMission");
        // Each "GoShop" incentive is paired with a callback that opens the shop on the id its
        // evaluator checks. Here evaluator item 200 maps to Boosts tab 200, and below 103 maps to
        // Upgrades 103.
        AddIncentive("ShieldMissionIncentive", PRIORITY_MISSION, new ShopItemAmountMissionEvaluator(200, 0, 0, new MissionType[] { MissionType.UseShield }), "GoShop", OnShopTransitionEndSwitchToShield);
        AddIncentive("SnowballMissionIncentive", PRIORITY_MISSION, new ShopItemUpgradeLevelMissionEvaluator(103, 0, 2, null, VehicleType.Snowball), "GoShop", OnShopTransitionEndSwitchToSnowball);
        AddIncentive("SnowmobileMissionIncentive", PRIORITY_MISSION, new ShopItemUpgradeLevelMissionEvaluator(104, 0, 2, null, VehicleType.Snowmobile), "GoShop", OnShopTransitionEndSwitchToSnowmobile);
        AddIncentive("JetpackMissionIncentive", PRIORITY_MISSION, new ShopItemUpgradeLevelMissionEvaluator(101, 0, 2, null, VehicleType.Jetpack), "GoShop", OnShopTransitionEndSwitchToJetpack);
        // These have no transition, so a Yes in OnClose falls through to "GoNext" just like a No.
        AddIncentive("SprintIncentive", PRIORITY_INTERSTICIAL, new SprintIncentiveEvaluator(), null, null);
        AddIncentive("LeaveGrimmyBehindIncentive", PRIORITY_INTERSTICIAL, new LeaveGrimmyBehindEvaluator(), null, null);
        AddIncentive("ChangeDifficultyIncentive", PRIORITY_INTERSTICIAL, new ChangeDifficultyEvaluator(), null, null, "SelectDifficulty");
        AddIncentive("EarlyStartIncentive", PRIORITY_INTERSTICIAL, new ShopItemAmountEvaluator(201, 0, 0), "GoShop", OnShopTransitionEndSwitchToEarlyStart);
        AddIncentive("MagnetIncentive", PRIORITY_INTERSTICIAL, new ShopItemUpgradeLevelEvaluator(106, 0, 2, true), "GoShop", OnShopTransitionEndSwitchToMagnet);
        AddIncentive("LuckyBreakIncentive", PRIORITY_INTERSTICIAL, new ShopItemUpgradeLevelEvaluator(108, 0, 2, true), "GoShop", OnShopTransitionEndSwitchToLuckyBreak);
        AddIncentive("WarpIncentive", PRIORITY_INTERSTICIAL, new ShopItemUpgradeLevelEvaluator(105, 0, 2, true), "GoShop", OnShopTransitionEndSwitchToWarp);
        AddIncentive("SkullyMultiplierIncentive", PRIORITY_INTERSTICIAL, new ShopItemUpgradeLevelEvaluator(110, 0, 2, true), "GoShop", OnShopTransitionEndSwitchToSkullyMultiplier);
        // The same evaluator type serves both currencies: 800 with false for skullies, 20 with
        // true for bucks. Each one has a callback that picks a tab by that currency.
        AddIncentive("LotsOfSkulliesIncentive", PRIORITY_INTERSTICIAL, new LotsOfSkulliesEvaluator(800, false), "GoShop", OnShopTransitionEndSwitchToTabWithSomethingToBuyInSkullies);
        AddIncentive("LotsOfBucksIncentive", PRIORITY_INTERSTICIAL, new LotsOfSkulliesEvaluator(20, true), "GoShop", OnShopTransitionEndSwitchToTabWithSomethingToBuyInBucks);
        // A location incentive: evaluator id 5001 matches the Worlds tab item 5001 in
        // OnShopTransitionEndSwitchToDarkTunnels.
        AddIncentive("DarkTunnelsIncentive", PRIORITY_LOCATION, new DarkTunnelsEvaluator(5001), "GoShop", OnShopTransitionEndSwitchToDarkTunnels);
        playsCount = ConfigParams.Instance.PlaysCount;
    }
    /// <summary>
    /// An incentive picked by its evaluator, its texts "&lt;name&gt;Title" and "&lt;name&gt;Description" in
    /// "Popups"; Yes runs the transition, then the callback (a shop tab).
    /// </summary>
    private void AddIncentive(string name, int priority, PriorityEvaluator evaluator, string transition, GUI3DTransitionManager.OnTransitionExecEnd callback, string popup = "Info")
    {
        // Uses 1 for the numeric arguments, false for the flag and no params array. It passes the
        // transition and callback through, so OnClose can read them later from
        // IncentivesManager.LastIncentive. For example, "TagMissionIncentive" reads
        // "TagMissionIncentiveTitle" and "TagMissionIncentiveDescription".
        IncentivesManager.AddIncentive(new Incentive(name, null, priority, 1, 1, 1, popup, GUI3DLocalization.Instance.GetText("Popups", name + "Title"), GUI3DLocalization.Instance.GetText("Popups", name + "Description"), 1, false, evaluator, null, transition, callback));
    }

    private void OnChangeState(string state)
    {
        // Only entering IncentivesState triggers a decision, and the checks run in a fixed order:
        // shop return, interstitial, incentive, plain "GoNext".
        if (state == IncentivesState)
        {
            // Entering the state again cancels any pending ad wait, so Update's timeout cannot
            // fire a second "GoNext".
            waitingInterstitial = false;
            // Arriving back from either shop, for example after following a "GoShop" incentive,
            // moves on at once without looking for another incentive.
            if (lastState == "Shop" || lastState == "HardCashShop")
            {
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext", true);
            }
            else if (MustShowInterstitial())
            {
                ShowFullScreenAd();
            }
            else if (IncentivesManager.CheckForIncentive())
            {
                // The popup's result goes to OnClose, which decides between the incentive's own
                // transition and "GoNext".
                IncentivesManager.ShowCurrentIncentive(new GUI3DPopupManager.OnCloseCallback(OnClose));
            }
            else
            {
                // No incentive applies, so the state is left right away.
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
            }
        }
        lastState = state;
    }
    private bool MustShowInterstitial()
    {
        return false;
    }
    private void ShowFullScreenAd(){
        // The timestamp is taken and both outcome events are hooked before the request is made, so
        // Update's timeout counts from this moment. For example, a request at 12.0 s with no
        // answer triggers the timeout at 17.0 s.
        lastTime = Time.realtimeSinceStartup;
        waitingInterstitial = true;
        SolnoLioTapJoy.getFullScreenAdSucceeded += OnFullScreenAdSucceeded;
        SolnoLioTapJoy.getFullScreenAdFailed += OnFullScreenAdFailed;
        SolnoLioTapJoy.Instance.GetFullScreenAd();
    }
    private void OnFullScreenAdSucceeded()
    {
        // Clearing the flag stops Update's timeout from also running "GoNext".
        waitingInterstitial = false;
    }
    private void OnFullScreenAdFailed()
    {
        waitingInterstitial = false;
        // Both handlers are unhooked first, so a later ShowFullScreenAd does not add a second copy
        // of each.
        SolnoLioTapJoy.getFullScreenAdSucceeded -= OnFullScreenAdSucceeded;
        SolnoLioTapJoy.getFullScreenAdFailed -= OnFullScreenAdFailed;
        // When the ad fails, the flow falls back to the same incentive check and "GoNext" fallback
        // as OnChangeState.
        if (IncentivesManager.CheckForIncentive())
        {
            IncentivesManager.ShowCurrentIncentive(new GUI3DPopupManager.OnCloseCallback(OnClose));
        }
        else
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
        }
    }

    private void EarnReward()
    {
        GetTapPoints();
    }

    private void SpendTapPoints()
    {
        GUI3DPopupManager.Instance.ShowPopup("Processing");
        GetTapPoints();
    }

    private void GetTapPoints()
    {
        // Every outcome handler unhooks its pair before doing anything else, so one request
        // triggers at most one pair of callbacks.
        SolnoLioTapJoy.getTapPointsSucceeded += OnSuccess;
        SolnoLioTapJoy.getTapPointsFailed += OnError;
        SolnoLioTapJoy.Instance.GetTapPoints();
    }

    /// <summary>
    /// A nonzero balance is kept in count, announced through OfferWallEarnCurrencyEvent and then
    /// spent in full. For example, value 30 sets count to 30 and calls SpendTapPoints(30).
    /// </summary>
    private void OnSuccess(int value)
    {
        SolnoLioTapJoy.getTapPointsSucceeded -= OnSuccess;
        SolnoLioTapJoy.getTapPointsFailed -= OnError;
        count = value;
        if (count != 0)
        {
            SolnoLioTapJoy.spendTapPointsSucceeded += OnSpendSuccess;
            // OnError is shared with the fetch step and unhooks all four handlers, so it covers a
            // failure at either stage.
            SolnoLioTapJoy.spendTapPointsFailed += OnError;
            GameEventDispatcher.Dispatch(null, new OfferWallEarnCurrencyEvent(value));
            SolnoLioTapJoy.Instance.SpendTapPoints(value);
        }
        else
        {
            // A zero balance closes the current popup with Cancel. OnClose treats any result other
            // than Yes as "GoNext".
            GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel, OnClose);
        }
    }

    /// <summary>
    /// The amount credited is count from the fetch step, not the value argument of this callback.
    /// For example, count 30 adds 30 to PlayerHardCash, shows "OfferWallReward" with 30 and then
    /// zeroes count.
    /// </summary>
    private void OnSpendSuccess(int value)
    {
        SolnoLioTapJoy.spendTapPointsSucceeded -= OnSpendSuccess;
        SolnoLioTapJoy.spendTapPointsFailed -= OnError;

        // The "Processing" popup opened by SpendTapPoints is closed before the reward popup is
        // shown.
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel);
        if (count != 0)
        {
            GameData.Instance.PlayerHardCash += count;
            GUI3DPopupManager.Instance.ShowPopup("OfferWallReward", OnCloseFullscreenAd,count);
            count = 0;
        }
        else
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
        }
    }
    /// <summary>
    /// The result is ignored: closing the reward popup or the error popup always moves on with
    /// "GoNext".
    /// </summary>
    private void OnCloseFullscreenAd(GUI3DPopupManager.PopupResult res)
    {
        MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
    }

    private void OnError()
    {
        SolnoLioTapJoy.getTapPointsSucceeded -= OnSuccess;
        SolnoLioTapJoy.getTapPointsFailed -= OnError;
        SolnoLioTapJoy.spendTapPointsSucceeded -= OnSpendSuccess;
        SolnoLioTapJoy.spendTapPointsFailed -= OnError;
        // The current popup, such as "Processing", is replaced by an "UnknownError" popup. Closing
        // that popup leads to "GoNext" through OnCloseFullscreenAd.
        GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.Cancel);
        GUI3DPopupManager.Instance.ShowPopup("Error", GUI3DLocalization.Instance.GetText("Popups", "UnknownError"), OnCloseFullscreenAd);
    }

    private void OnClose(GUI3DPopupManager.PopupResult res)
    {
        // Only Yes on an incentive that carries a transition follows it. The end callback, one of
        // the OnShopTransitionEnd handlers below, runs when the transition finishes. Every other
        // case, such as SprintIncentive which has no transition, runs "GoNext".
        if (res == GUI3DPopupManager.PopupResult.Yes && IncentivesManager.LastIncentive != null && IncentivesManager.LastIncentive.TransitionToExecute != null)
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(IncentivesManager.LastIncentive.TransitionToExecute, IncentivesManager.LastIncentive.TransitionEndCallback,false);
        }
        else
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext");
        }
    }
    private void OnShopTransitionEndSwitchToSnowball(bool res)
    {
        // Acts only when the transition reports true and a ShopGUI instance exists; otherwise the
        // shop stays as it opened.
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 103);
        }
    }
    private void OnShopTransitionEndSwitchToSnowmobile(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 104);
        }
    }
    private void OnShopTransitionEndSwitchToJetpack(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 101);
        }
    }
    private void OnShopTransitionEndSwitchToMagnet(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 106);
        }
    }
    private void OnShopTransitionEndSwitchToLuckyBreak(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 108);
        }
    }
    private void OnShopTransitionEndSwitchToWarp(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 105);
        }
    }
    private void OnShopTransitionEndSwitchToShield(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            // The shield and early start items live on the Boosts tab; the other item callbacks
            // use the Upgrades tab.
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Boosts, 200);
        }
    }
    private void OnShopTransitionEndSwitchToEarlyStart(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Boosts, 201);
        }
    }
    private void OnShopTransitionEndSwitchToSkullyMultiplier(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Upgrades, 110);
        }
    }
    private void OnShopTransitionEndSwitchToTabWithSomethingToBuyInSkullies(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            // The tab is chosen by ShopGUI from what can be bought in skullies, not by a fixed id.
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTabWithSomethingToBuyInSkullies();
        }
    }
    private void OnShopTransitionEndSwitchToTabWithSomethingToBuyInBucks(bool res)
    {
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTabWithSomethingToBuyInBucks();
        }
    }
    private void OnShopTransitionEndSwitchToDarkTunnels(bool res)
    {
        Debug.Log("ShowTab");
        if (res && MonoBehaviorSingletonGUI3D<ShopGUI>.Instance)
        {
            // The only callback that targets the Worlds tab.
            MonoBehaviorSingletonGUI3D<ShopGUI>.Instance.ShowTab(ShopGUI.ShopTab.Worlds, 5001);
        }
    }

    private void Update()
    {
        // Uses realtimeSinceStartup, so the timeout still advances when Time.timeScale is 0. On
        // expiry it unhooks the ad handlers and runs "GoNext" directly, skipping the incentive
        // check that OnFullScreenAdFailed does.
        if(waitingInterstitial && (Time.realtimeSinceStartup - lastTime) >= TimeOut){
            waitingInterstitial = false;
            SolnoLioTapJoy.getFullScreenAdSucceeded -= OnFullScreenAdSucceeded;
            SolnoLioTapJoy.getFullScreenAdFailed -= OnFullScreenAdFailed;
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoNext",true);
        }
    }
}

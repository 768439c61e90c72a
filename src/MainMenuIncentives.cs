/*
 * Registers the main-menu incentives on Awake, including a daily reward backed by its own
 * DailyRewardMgr. On the first Update in which the transition manager is in IncentivesState, it
 * shows the incentive CheckForIncentive finds or goes to "GoMainMenu". OnClose turns a Yes into
 * the incentive's transition, passing through "GoMainMenu" first for the mob and versus screens.
 * OnChangeState separately sends a return from "HardCashShop" back to the main menu.
 */
using UnityEngine;

public class MainMenuIncentives : MonoBehaviour
{
    private DailyRewardMgr dailyRewardManager;
    /// <summary>
    /// The state in which the one-time incentive check runs; it can be changed in the inspector.
    /// </summary>
    public string IncentivesState = "Incentives";

    /// <summary>
    /// Cleared only once the check has run inside IncentivesState. Update keeps polling until that
    /// state is current and never checks again afterwards.
    /// </summary>
    private bool firstUpdate = true;
    private string lastState = string.Empty;

    private void Awake()
    {
        // Hooked in Awake so that the HardCashShop return is caught from the first state change
        // on.
        MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
        dailyRewardManager = new DailyRewardMgr();
        // The manager is initialised before it is handed to the evaluator and the incentive
        // params, so both share this one instance.
        dailyRewardManager.InitDailyReward();
        IncentivesManager.AddIncentive(new Incentive("SpecialGiftIncentive", null, 2, 0, 0, 0, "SpecialGift2Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Title"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Description"), 0, true, new SpecialGiftBagStartupEvaluator(), null, null, null, false));
        // Title and description are null here; the "DailyReward" popup receives the manager itself
        // as its only param.
        IncentivesManager.AddIncentive(new Incentive("DailyRewardIncentive", null, 1, 0, 0, 0, "DailyReward", null, null, 0, true, new DailyRewardEvaluator(dailyRewardManager), new object[] { dailyRewardManager }));
        AddIncentive("MobFinishedIncentive", 1, new MobFinishedEvaluator(), "GoMob");
        AddIncentive("NewMobAvailableIncentive", 3, new NewMobAvailableEvaluator(), "GoMob");
        // The versus incentives use their own popups; the others fall back to "Info".
        AddIncentive("VersusPendingMatchAvailableIncentive", 3, new VersusPendingMatchAvailableEvaluator(), "GoVersusPendingMatchesList", "VersusPendingMatchAvailable");
        AddIncentive("VersusSinglePlayerAvailableIncentive", 4, new VersusSinglePlayerAvailableEvaluator(), "GoVersus", "VersusSinglePlayerAvailable");
        AddIncentive("PendingEarningsIncentive", 1, new PendingEarningsEvaluator(), "GoHardCashShop");
        AddIncentive("DailyOfferIncentive", 2, new DailyOfferEvaluator(), null, "DailyOffer");
        // RateUs and DailyOffer have no transition, so a Yes on them ends in "GoMainMenu" like a
        // No.
        AddIncentive("RateUsIncentive", 5, new RateUsEvaluator(), null);
        AddIncentive("EnableCloudIncentive", 5, new EnableCloudEvaluator(5), null, "EnableCloud");
        AddIncentive("SpecialGift2Incentive", 2, new SpecialGiftBag2StartupEvaluator(), null, "SpecialGift2Popup");
        AddIncentive("SpecialGift3Incentive", 2, new SpecialGiftBag3StartupEvaluator(), null, "SpecialGift3Popup");
        if (ConfigParams.Instance.SpecialGiftAlreadyShown)
        {
            PlayerPrefsWrapper.SetInt("SurvivalFirstTime", 1);
        }
    }
    /// <summary>
    /// An incentive picked by its evaluator, its texts "&lt;name&gt;Title" and "&lt;name&gt;Description" in
    /// "Popups"; Yes runs the transition.
    /// </summary>
    private void AddIncentive(string name, int priority, PriorityEvaluator evaluator, string transition, string popup = "Info")
    {
        // Unlike the in-game AddIncentive, no end callback is passed.
        IncentivesManager.AddIncentive(new Incentive(name, null, priority, 1, 1, 1, popup, GUI3DLocalization.Instance.GetText("Popups", name + "Title"), GUI3DLocalization.Instance.GetText("Popups", name + "Description"), 1, false, evaluator, null, transition));
    }

    private void OnChangeState(string state)
    {
        if (state == IncentivesState)
        {
            // Coming back from HardCashShop, for example after PendingEarningsIncentive's
            // "GoHardCashShop", skips straight to the main menu.
            if (lastState == "HardCashShop")
            {
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu",true);
            }
        }
        lastState = state;
    }

    private void Update()
    {
        if (firstUpdate)
        {
            // Polling CurrentState covers the case where the menu is already in IncentivesState,
            // which OnChangeState would not report because no change occurs.
            if (MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.CurrentState == IncentivesState)
            {
                if (IncentivesManager.CheckForIncentive())
                {
                    IncentivesManager.ShowCurrentIncentive(new GUI3DPopupManager.OnCloseCallback(OnClose));
                }
                else
                {
                    MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
                }
                firstUpdate = false;
            }
        }
    }

    private void OnClose(GUI3DPopupManager.PopupResult res)
    {
        if (res == GUI3DPopupManager.PopupResult.Yes && IncentivesManager.LastIncentive != null && IncentivesManager.LastIncentive.TransitionToExecute != null)
        {
            //Entro por Launch_Mob, asi que lo desmonto y lo ensamblo desde GoMainMenu.
            if (IncentivesManager.LastIncentive.TransitionToExecute == "GoMob")
            {
                // Runs two transitions in a row: "GoMainMenu" first, then the target with true.
                // The same pattern is used for "GoMob", "GoVersus" and
                // "GoVersusPendingMatchesList".
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMob", true);
            }
            else if (IncentivesManager.LastIncentive.TransitionToExecute == "GoVersus")
            {
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersus", true);
            }
            else if (IncentivesManager.LastIncentive.TransitionToExecute == "GoVersusPendingMatchesList")
            {
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoVersusPendingMatchesList", true);
            }
            else if(IncentivesManager.LastIncentive.TransitionToExecute == "GoHardCashShop")
            {
                // The hard-cash shop is entered with true and no end callback. Returning from it
                // to IncentivesState is handled by OnChangeState.
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(IncentivesManager.LastIncentive.TransitionToExecute, true);
            }
            else
            {
                // Any other transition keeps the incentive's end callback.
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(IncentivesManager.LastIncentive.TransitionToExecute, IncentivesManager.LastIncentive.TransitionEndCallback, false);
            }
        }
        else
        {
            // No, Cancel, or an incentive without a transition all land on the main menu.
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
        }
    }
}

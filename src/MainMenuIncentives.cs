using UnityEngine;

public class MainMenuIncentives : MonoBehaviour
{
    private DailyRewardMgr dailyRewardManager;
    public string IncentivesState = "Incentives";

    private bool firstUpdate = true;
    private string lastState = string.Empty;

    private void Awake()
    {
        MonoBehaviorSingleton<GUI3DManager>.Instance.TransitionManager.OnChangeState += OnChangeState;
        dailyRewardManager = new DailyRewardMgr();
        dailyRewardManager.InitDailyReward();
        IncentivesManager.AddIncentive(new Incentive("SpecialGiftIncentive", null, 2, 0, 0, 0, "SpecialGift2Popup", GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Title"), GUI3DLocalization.Instance.GetText("Popups", "SpecialGift2Description"), 0, true, new SpecialGiftBagStartupEvaluator(), null, null, null, false));
        if (ConfigParams.Instance.SpecialGiftAlreadyShown)
        {
            PlayerPrefsWrapper.SetInt("SurvivalFirstTime", 1);
        }
    }
    private void OnChangeState(string state)
    {
        if (state == IncentivesState)
        {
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
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(IncentivesManager.LastIncentive.TransitionToExecute, true);
            }
            else
            {
                MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(IncentivesManager.LastIncentive.TransitionToExecute, IncentivesManager.LastIncentive.TransitionEndCallback, false);
            }
        }
        else
        {
            MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoMainMenu");
        }
    }
}

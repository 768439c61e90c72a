using UnityEngine;

/// <summary>
/// A mob's screen: its title, description, prize and time left (MobInfo), or that there is none now (NoMobText). In the
/// main menu it is the current mob of the startup info, asked of the server again as the screen opens, and the play
/// button selects it for the run (the button's transition loads the run); the mob seen is no longer new. In a run (its
/// description before it starts) it is the run's mob.
/// </summary>
public class MobScreen : MonoBehaviour
{
	public GameObject MobInfo;
	public GUI3DText TitleText;
	public GUI3DText DescriptionText;
	public GUI3DText TimeLeftText;
	public RewardGUI Prize;
	public GUI3DText NoMobText;
	public GUI3DButton PlayButton;

	private BeldeToData mob;

	void OnEnable()
	{
		if (MonoBehaviorSingleton<MobMissionManager>.IsAvailable())
		{
			Show(MonoBehaviorSingleton<MobMissionManager>.Instance.CurrentMob);
			return;
		}
		PlayButton.ReleaseEvent += OnPlay;
		Show(StartupInfoManager.IsStartupInfoAvailable() ? StartupInfoManager.StartupInfo.mobCurrent : null);
		SolnoLioStartupQuery.SendStartupInfoBeldeTosOnly(BeldeToLanguageUtil.GetLanguage(ConfigParams.Instance.locale), OnStartupInfo);
	}

	void OnDisable()
	{
		if (PlayButton != null)
		{
			PlayButton.ReleaseEvent -= OnPlay;
		}
	}

	private void OnStartupInfo(bool res, StartupInfo info)
	{
		if (res && this != null && isActiveAndEnabled)
		{
			Show(info.mobCurrent);
		}
	}

	private void Show(BeldeToData current)
	{
		mob = current != null && !current.Ended ? current : null;
		MobInfo.SetActive(mob != null);
		NoMobText.gameObject.SetActive(mob == null);
		if (mob == null)
		{
			return;
		}
		TitleText.Text = mob.DefTitle;
		DescriptionText.Text = mob.DefDescription;
		System.TimeSpan left = mob.RemainingTime;
		TimeLeftText.Text = string.Format("{0}d {1}h {2}m", left.Days, left.Hours, left.Minutes);
		Prize.ShowMobReward(mob);
		BeldeToCompletedMobs.SetLastKnownMobId(mob.ChallengeId);
	}

	private void OnPlay(GUI3DOnReleaseEvent evt)
	{
		if (mob == null)
		{
			PlayButton.CancelActions = true;
			return;
		}
		LevelStartPreferences.SelectMob(mob);
	}
}

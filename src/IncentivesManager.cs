/*
 * Decides whether to show an incentive popup, and which one, then shows it. AddIncentive loads
 * each incentive's saved counters and files it in one of two lists, depending on whether it has a
 * PriorityEvaluator. CheckForIncentive applies the global pacing rules and then scans the
 * evaluator list before the plain list, keeping the lowest-scoring eligible incentive as
 * currentIncentive. ShowCurrentIncentive must follow to display that incentive, stamp the play
 * count and persist the counters. Most static members reach the single instance set in Awake and
 * OnEnable, so the manager must be enabled before they are called.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Settings and persisted counters for one popup candidate. Counters are stored under keys prefixed
/// by Name, so two incentives with the same Name share the same saved values.
/// </summary>
public class Incentive
{
	public string Name;
	public ItemInfo Item;
	public int Priority = 1;
	/// <summary>
	/// In the evaluator path 0 means no limit on consecutive wins. In the plain path the test is
	/// ConsecutiveCount &lt; MaxConsecutiveCount, so 0 never passes.
	/// </summary>
	public int MaxConsecutiveCount = 1;
	public int PenaltyPerView = 1;
	/// <summary>
	/// -1 marks an incentive never shown, so PlaysBetween is then PlaysCount + 1.
	/// </summary>
	public int LastPlayedCount = -1;
	/// <summary>
	/// 0 means no per-session cap. Only the evaluator path in CheckForIncentive tests this cap, and
	/// session counters are saved only when it is above 0.
	/// </summary>
	public int MaxCountPerSession = 0;
	public int MinPlaysBetween = 1;
	public bool ShowOnlyOnce = false;
	public string Title;
	public string Message;
	public string Popup;
	public bool OverrideGlobalRules = false;
	public int ViewsCount = 0;
	public int ViewsCountThisSession = 0;
	public PriorityEvaluator PriorityEval;
	public object[] PopupParams;
	public int ConsecutiveCount = 0;
	public string TransitionToExecute  = string.Empty;
	public GUI3DTransitionManager.OnTransitionExecEnd TransitionEndCallback = null;

	/// <summary>
	/// penaltyPerView defaults to 0 here, replacing the field's initial 1. Saved counters are not
	/// read until Load runs.
	/// </summary>
	public Incentive(string name, ItemInfo item,
	                 int priority = 1, int maxConsecutiveCount = 1, int maxCountPerSession = 0, int minPlaysBetween = 1, string popup = null,
	                 string title = null, string msg = null,
	                 int penaltyPerView = 0, bool overrideGlobalRules = false, PriorityEvaluator evaluator = null,
	                 object[] popupParams = null, string transitionToExecute = null, GUI3DTransitionManager.OnTransitionExecEnd transitionEndCallback = null, bool showOnlyOnce = false)
	{
		Name = name;
		Item = item;
		Priority = priority;
		MaxConsecutiveCount = maxConsecutiveCount;
		Title = title;
		Message = msg;
		PriorityEval = evaluator;
		Popup = popup;
		OverrideGlobalRules = overrideGlobalRules;
		PopupParams = popupParams;
		ConsecutiveCount = 0;

		PenaltyPerView = penaltyPerView;

		MaxCountPerSession = maxCountPerSession;
		ViewsCountThisSession = 0;

		MinPlaysBetween = minPlaysBetween;
		TransitionToExecute = transitionToExecute;
		TransitionEndCallback = transitionEndCallback;
		ShowOnlyOnce = showOnlyOnce;
	}

	public int PlaysBetween
	{
		get
		{
			// Example: PlaysCount 10 with LastPlayedCount 7 gives 3.
			return ConfigParams.Instance.PlaysCount - LastPlayedCount;
		}
	}

	/// <summary>
	/// ViewsCount grows by PenaltyPerView, not by one. It is added to the priority score, where
	/// lower wins, so views push an incentive down. A penalty of 0 leaves it unchanged, except on a
	/// show-once incentive, which grows by at least one so that it is not shown again.
	/// </summary>
	public void OnShow()
	{
		ViewsCount += ShowOnlyOnce ? Mathf.Max(PenaltyPerView, 1) : PenaltyPerView;
		// The session count rises by exactly one per show, because it is compared directly against
		// MaxCountPerSession.
		ViewsCountThisSession++;
	}

	/// <summary>
	/// The session number is stored with the session count so that Load can tell whether the stored
	/// count belongs to the current session.
	/// </summary>
	public void Save()
	{
		PlayerPrefsWrapper.SetInt(Name + "_ViewsCount", ViewsCount);
		PlayerPrefsWrapper.SetInt(Name + "_ConsecutiveCount", ConsecutiveCount);
		if (MaxCountPerSession > 0)
		{
			PlayerPrefsWrapper.SetInt(Name + "_CountPerSession", ViewsCountThisSession);
			PlayerPrefsWrapper.SetInt(Name + "_CurrentSessionNum", ConfigParams.Instance.sessionsCount);
		}
	}

	public void Load()
	{
		ViewsCount = PlayerPrefsWrapper.GetInt(Name + "_ViewsCount", 0);
		ConsecutiveCount = PlayerPrefsWrapper.GetInt(Name + "_ConsecutiveCount", 0);
		if (MaxCountPerSession > 0)
		{
			ViewsCountThisSession = PlayerPrefsWrapper.GetInt(Name + "_CountPerSession", 0);
			int sessionNum = PlayerPrefsWrapper.GetInt(Name + "_CurrentSessionNum", 0);
			// A count saved in another session is discarded: for example, saved session 4 while
			// sessionsCount is 5 resets it to 0.
			if (ConfigParams.Instance.sessionsCount != sessionNum)
			{
				ViewsCountThisSession = 0;
			}
		}
	}

	/// <summary>
	/// -1 means no score. CheckPriorityEval skips any negative result, so an incentive without an
	/// evaluator can never win that way.
	/// </summary>
	public int Evaluate()
	{
		if (PriorityEval != null)
		{
			return PriorityEval.Evaluate(this);
		}
		return -1;
	}
}


public class IncentivesManager : MonoBehaviour
{
	public int MinPlaysBetweenPopups = 2;
	public int MaxPlaysBetweenPopups = 7;
	public int MaxPopupsPerSession = 3;
	/// <summary>
	/// Global pacing fails while sessionsCount or daysFromFirstStart is below these thresholds.
	/// </summary>
	public int DaysBeforeShowFirstPopup;
	public int SessionsBeforeShowFirstPopup;
	/// <summary>
	/// After the session popup cap is reached, this many further rule checks clear the popup
	/// counters. 0 disables the reset.
	/// </summary>
	public int PlaysCountForReset = 7;
	/// <summary>
	/// Percent chance, compared against Random.Range(0, 100), used when the plays since the last
	/// popup lie between the minimum and the maximum.
	/// </summary>
	public int Probability = 50;

	/// <summary>
	/// Incentives that have a PriorityEvaluator, scored by evaluator result plus ViewsCount.
	/// </summary>
	private List<Incentive> priorityIncentives = new List<Incentive>();
	/// <summary>
	/// Incentives without an evaluator, scored by CheckPriority from Priority, item state and
	/// ViewsCount.
	/// </summary>
	private List<Incentive> incentives = new List<Incentive>();

	private static IncentivesManager instance = null;
	private Incentive currentIncentive = null;
	private Incentive lastIncentive = null;
	/// <summary>
	/// The next three fields mirror PlayerPrefs keys loaded in Awake and written in ShowPopup,
	/// CheckGlobalRules and ClearPopupsCount.
	/// </summary>
	private int playsCountLastPopup = 0;
	private int popupCountCurrentSession = 0;
	private int playsCountForReset = 0;

	public static Incentive CurrentIncentive
	{
		get
		{
			// Set by CheckForIncentive and cleared by ShowCurrentIncentive, so it is null again
			// once the popup has been shown.
			return IncentivesManager.instance.currentIncentive;
		}
	}

	public static Incentive LastIncentive
	{
		get
		{
			// Keeps the last winner after ShowCurrentIncentive has cleared currentIncentive.
			return IncentivesManager.instance.lastIncentive;
		}
	}

	private bool isEnabled = true;

	void Awake()
	{
		IncentivesManager.instance = this;
		playsCountLastPopup = PlayerPrefsWrapper.GetInt("PlaysCountLastPopup", 0);
		popupCountCurrentSession = PlayerPrefsWrapper.GetInt("PopupCountCurrentSession", 0);
		playsCountForReset = PlayerPrefsWrapper.GetInt("PlaysCountForReset", 0);
	}

	/// <summary>
	/// Works without an instance because it writes the stored keys first and touches the live
	/// fields only when an instance exists.
	/// </summary>
	public static void ClearPopupsCount()
	{
		PlayerPrefsWrapper.SetInt("PlaysCountLastPopup", 0);
		PlayerPrefsWrapper.SetInt("PopupCountCurrentSession", 0);
		PlayerPrefsWrapper.SetInt("PlaysCountForReset", 0);

		if (instance != null)
		{
			instance.playsCountLastPopup = 0;
			instance.popupCountCurrentSession = 0;
			instance.playsCountForReset = 0;
		}
	}

	void OnEnable()
	{
		IncentivesManager.instance = this;
	}

	void OnDisable()
	{
		// Once this is null, every static member except ClearPopupsCount dereferences a null
		// instance.
		IncentivesManager.instance = null;
	}

	void OnDestroy()
	{
		IncentivesManager.instance = null;
	}

	public void SetEnable(bool enable)
	{
		this.isEnabled = enable;
	}

	public static void AddIncentive(Incentive incentive)
	{
		// Loads before filing so that saved views and streaks take part in the first check.
		incentive.Load();
		if (incentive.PriorityEval != null)
		{
			IncentivesManager.instance.priorityIncentives.Add(incentive);
		}
		else
		{
			IncentivesManager.instance.incentives.Add(incentive);
		}
	}

	public static bool CheckForIncentive()
	{
		if (!IncentivesManager.instance.isEnabled)
		{
			return false;
		}

		// Clears any candidate left from an earlier call that was never shown.
		instance.currentIncentive = null;
		// Evaluated once per call and not free of side effects: it can draw a random number,
		// advance or persist the reset countdown, or clear the popup counters.
		bool globalRulesApply = instance.CheckGlobalRules();
		foreach (Incentive incentive in IncentivesManager.instance.priorityIncentives)
		{
			// Incentives flagged OverrideGlobalRules stay eligible even when pacing forbids
			// popups.
			if (!globalRulesApply && !incentive.OverrideGlobalRules)
			{
				continue;
			}

			// Returns the incentive only if its score is lower than the current winner's;
			// otherwise it returns null and the streak below is left untouched.
			Incentive newIncentive = IncentivesManager.instance.CheckPriorityEval(incentive);
			if (newIncentive != null)
			{
				// Eligibility in order: a show-once incentive must be unviewed, the streak must be
				// under its cap, the session cap must not be reached, and the incentive must not
				// have been shown at this play count and must be at least MinPlaysBetween plays
				// since its last show.
				if (!newIncentive.ShowOnlyOnce || newIncentive.ViewsCount == 0)
				{
					if (newIncentive.ConsecutiveCount < newIncentive.MaxConsecutiveCount || newIncentive.MaxConsecutiveCount == 0)
					{
						if (newIncentive.MaxCountPerSession == 0 || newIncentive.ViewsCountThisSession < newIncentive.MaxCountPerSession)
						{
							if (newIncentive.LastPlayedCount != ConfigParams.Instance.PlaysCount && newIncentive.PlaysBetween >= newIncentive.MinPlaysBetween)
							{
								if (IncentivesManager.instance.currentIncentive != null)
								{
									// A winner displaced by a better candidate loses its
									// consecutive streak.
									IncentivesManager.instance.currentIncentive.ConsecutiveCount = 0;
								}
								IncentivesManager.instance.currentIncentive = newIncentive;
								continue;
							}
						}
					}
				}
				// A candidate that scored better but failed eligibility has its streak reset, so a
				// later show starts a new streak.
				newIncentive.ConsecutiveCount = 0;
			}
		}

		foreach (Incentive incentive in IncentivesManager.instance.incentives)
		{
			if (!globalRulesApply && !incentive.OverrideGlobalRules)
			{
				continue;
			}

			// Null when no Shop exists, when the item is already purchased, or when the incentive
			// does not beat the current winner.
			Incentive newIncentive = IncentivesManager.instance.CheckGlobalPriority(incentive);
			if (newIncentive != null)
			{
				if (!newIncentive.ShowOnlyOnce || newIncentive.ViewsCount == 0)
				{
					// The plain path does not check MaxCountPerSession.
					if (newIncentive.ConsecutiveCount < newIncentive.MaxConsecutiveCount &&
						newIncentive.LastPlayedCount != ConfigParams.Instance.PlaysCount &&
						newIncentive.PlaysBetween >= newIncentive.MinPlaysBetween)
					{
						if (IncentivesManager.instance.currentIncentive != null)
						{
							IncentivesManager.instance.currentIncentive.ConsecutiveCount = 0;
						}

						IncentivesManager.instance.currentIncentive = newIncentive;
						continue;
					}
				}
				newIncentive.ConsecutiveCount = 0;
			}
		}

		if (instance.currentIncentive != null)
		{
			IncentivesManager.instance.lastIncentive = instance.currentIncentive;
			return true;
		}

		return false;
	}


	public static void ShowCurrentIncentive(GUI3DPopupManager.OnCloseCallback onCloseCallback)
	{
		if (IncentivesManager.instance.currentIncentive != null)
		{
			// Stamping the play count keeps this incentive from winning again until PlaysCount
			// changes.
			IncentivesManager.instance.currentIncentive.LastPlayedCount = ConfigParams.Instance.PlaysCount;
			IncentivesManager.instance.currentIncentive.ConsecutiveCount++;
			IncentivesManager.instance.ShowPopup(instance.currentIncentive, onCloseCallback);
			IncentivesManager.instance.currentIncentive = null;
		}
	}

	private bool CheckGlobalRules()
	{
		// Example: MinPlaysBetweenPopups 2, MaxPlaysBetweenPopups 7, Probability 50. At PlaysCount
		// 20 with the last popup at 16, 4 plays gives a 50% chance, and at 23 the 7 plays always
		// pass.
		int playsBetween = ConfigParams.Instance.PlaysCount - this.playsCountLastPopup;

		if (playsBetween >= MinPlaysBetweenPopups && popupCountCurrentSession < MaxPopupsPerSession &&
		    ConfigParams.Instance.sessionsCount >= SessionsBeforeShowFirstPopup && ConfigParams.Instance.daysFromFirstStart >= DaysBeforeShowFirstPopup)
		{
			if (playsBetween >= MaxPlaysBetweenPopups)
			{
				return true;
			}
			// Random.Range with ints excludes the upper bound, giving 0 to 99, so Probability 100
			// always passes and 0 never does.
			return UnityEngine.Random.Range(0, 100) < Probability;
		}
		else if (popupCountCurrentSession >= MaxPopupsPerSession && PlaysCountForReset > 0)
		{
			playsCountForReset++;
			if (playsCountForReset >= PlaysCountForReset)
			{
				ClearPopupsCount();
				return true;
			}
			else
			{
				// Persisted so that the countdown survives a restart.
				PlayerPrefsWrapper.SetInt("PlaysCountForReset", playsCountForReset);
			}
		}
		return false;
	}

	/// <summary>
	/// Lower scores win. Example: evaluator 5 plus 2 views gives 7, which loses to a current winner
	/// scoring 3 plus 1 view, or 4. If the current winner evaluates negative, currentPriority stays
	/// -1 and a new score of 0 or more cannot beat it.
	/// </summary>
	private Incentive CheckPriorityEval(Incentive newIncentive)
	{
		int priority = -1;
		int currentPriority = -1;
		priority = newIncentive.Evaluate();
		if (currentIncentive != null)
		{
			currentPriority = currentIncentive.Evaluate();
			if (currentPriority > -1)
			{
				currentPriority += currentIncentive.ViewsCount;
			}
		}

		if (priority > -1)
		{
			priority += newIncentive.ViewsCount;
			if (currentIncentive == null || (currentIncentive != null && priority < currentPriority))
			{
				return newIncentive;
			}
		}
		return null;
	}

	private Incentive CheckGlobalPriority(Incentive newIncentive)
	{
		// Plain incentives are offered only while a Shop singleton exists.
		if (MonoBehaviorSingletonCreate<Shop>.Instance == null)
		{
			return null;
		}

		if (newIncentive.Item != null && newIncentive.Item.Purchased)
		{
			return null;
		}

		if (currentIncentive == null || (currentIncentive != null && CheckPriority(newIncentive)))
		{
			return newIncentive;
		}
		return null;
	}

	/// <summary>
	/// Score is Priority plus Upgrades for upgradeable items, or Count / PackCount (integer
	/// division) for consumables, plus ViewsCount. Example: Priority 2, Count 7, PackCount 3, 1
	/// view gives 5. Ties keep the current winner.
	/// </summary>
	private bool CheckPriority(Incentive newIncentive)
	{
		if (currentIncentive == null)
		{
			return true;
		}

		int newPriority = newIncentive.Priority;
		int currentPriority = currentIncentive.Priority;

		if (newIncentive.Item != null)
		{
			if (newIncentive.Item.Upgradeable > 0)
			{
				newPriority += newIncentive.Item.Upgrades;
			}
			else if (newIncentive.Item.Consumable)
			{
				newPriority += (newIncentive.Item.Count / newIncentive.Item.PackCount);
			}
		}
		newPriority += newIncentive.ViewsCount;
		
		if (currentIncentive.Item != null)
		{
			if (currentIncentive.Item.Upgradeable > 0)
			{
				currentPriority += currentIncentive.Item.Upgrades;
			}
			else if (currentIncentive.Item.Consumable)
			{
				currentPriority += (currentIncentive.Item.Count / currentIncentive.Item.PackCount);
			}
		}

		currentPriority += currentIncentive.ViewsCount;

		return newPriority < currentPriority;
	}
	
	protected void ShowPopup(Incentive incentive, GUI3DPopupManager.OnCloseCallback onCloseCallback)
	{
		// Updates the global pacing state before the popup opens, so the next CheckGlobalRules
		// measures plays from this show.
		playsCountLastPopup = ConfigParams.Instance.PlaysCount;
		PlayerPrefsWrapper.SetInt("PlaysCountLastPopup", playsCountLastPopup);
		PlayerPrefsWrapper.SetInt("PopupCountCurrentSession", ++popupCountCurrentSession);
		PlayerPrefsWrapper.SetInt("PlaysCountForReset", 0);

		// The popup is opened before OnShow and Save, so the saved counters include this view.
		OnShowPopup(incentive, onCloseCallback);
		incentive.OnShow();
		incentive.Save();
	}
	
	/// <summary>
	/// Virtual so that a subclass can present the popup differently. The HD picture is used when
	/// both its group and name are set, then the standard picture, otherwise no skin.
	/// </summary>
	protected virtual void OnShowPopup(Incentive incentive, GUI3DPopupManager.OnCloseCallback onCloseCallback)
	{
		GUI3DSkinType skinType = GUI3DSkinType.None;
		if (incentive.Item != null)
		{
			if (incentive.Item.HdPictureGroup != string.Empty && incentive.Item.HdPictureName != string.Empty &&
				incentive.Item.HdPictureGroup != null && incentive.Item.HdPictureName != null)
			{
				skinType = GUI3DGlobalParameters.Instance.GetSkinType(incentive.Item.HdPictureGroup, incentive.Item.HdPictureName);
			}
			else if (incentive.Item.PictureGroup != string.Empty && incentive.Item.PictureName != string.Empty &&
			    incentive.Item.PictureGroup != null && incentive.Item.PictureName != null)
			{
				skinType = GUI3DGlobalParameters.Instance.GetSkinType(incentive.Item.PictureGroup, incentive.Item.PictureName);
			}
		}
		GUI3DPopupManager.Instance.ShowPopup(incentive.Popup, incentive.Message, incentive.Title, skinType, onCloseCallback, incentive.PopupParams);
	}

	/// <summary>
	/// Persists every registered incentive in both lists.
	/// </summary>
	public void SaveAll()
	{
		foreach (Incentive incentive in this.priorityIncentives)
		{
			incentive.Save();
		}

		foreach (Incentive incentive in this.incentives)
		{
			incentive.Save();
		}
	}
}

/// <summary>
/// Subclasses return a score where lower wins, or a negative value to keep the incentive out of the
/// evaluator path.
/// </summary>
public abstract class PriorityEvaluator
{
	public abstract int Evaluate(Incentive incentive);
}

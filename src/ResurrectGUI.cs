/*
 * Resurrect offer shown when a run ends. It prices the resurrect by how many have already been
 * used, counts down Timer seconds on a progress bar, and then either resurrects the player or ends
 * the game. A click resurrects if hard cash covers the inventory's resurrect cost; otherwise a
 * purchase starts and OnPurchase continues the flow. Input comes from the button, a Moga
 * controller or keypad keys. The countdown pauses while a popup is current or a resurrect is
 * underway.
 */
using System;
using UnityEngine;


public class ResurrectGUI : MonoBehaviour
{
	public float Timer = 3.0f;
	
	public GUI3DButton Button;
	public GUI3DButton ClickToContinue;
	public GUI3DText ResurrectCost;

	public GUI3DText ResurrectGift;
	
	public GUI3DProgressBar TimeBar;

	private float timer;
	private bool resurrecting = false;
	
	private int cost;
	
	private const float IGNORE_CLICK_RESURRECT_TIME = 0.25f;
	private const float IGNORE_CLICK_SKIP_TIME = 1f;

	public void OnEnable()
	{
		Button.ClickEvent += OnClick; 
		ClickToContinue.ReleaseEvent += OnReleaseClickToContinue;

		// Cost doubles for each used resurrect, starting at 2: 0 used gives 2, 2 used gives 8, and
		// the cost is capped at 4096.
		cost = 1;
		for (int i = 0; i < CharHelper.GetAvatarFlags().numberOfUsedResurrects + 1; i++)
			cost = cost*2;
		
		if (cost > 4096)
			cost = 4096;
		
		ResurrectCost.Text = cost + "";
		
		// The gift text depends on cost alone; costs 2 and 4 have no gift and clear the text.
		switch (cost)
		{
			case 8:
				ResurrectGift.Text = string.Format("复活可获得{0}个雪球!", 1);
				break;
			
			case 16:
				ResurrectGift.Text = string.Format("复活可获得{0}个圣光盾!", 1);
				break;
			
			case 32:
				ResurrectGift.Text = string.Format("复活可获得{0}个深渊救护和 {0}个飞行器!", 1, 1);
				break;
			
			case 64:
				ResurrectGift.Text = "复活可获得1个圣光盾、 1个深渊救护、1个四叶草、 1个曲速引擎";
				break;
			
			case 128:
			case 256:
			case 512:
			case 1024:
			case 2048:
			case 4096:
				ResurrectGift.Text = "复活可获得1个圣光盾、 1个深渊救护、1个四叶草、 1个随机装备";
				break;
			
			default:
				ResurrectGift.Text = string.Empty;
				break;
		}

		// Resetting resurrecting here lets a re-enabled screen accept input again.
		timer = Timer;
		TimeBar.Progress = 100;
		resurrecting = false;
	}
	
	public void Update()
	{
		if (resurrecting)
			return;
		
		if (GUI3DPopupManager.Instance.CurrentPopup != null)
		{
			return;
		}
		
		// The countdown uses GUI3DManager's DeltaTime rather than Unity's Time.
		timer -= MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime;
		
		if (MonoBehaviorSingleton<MogaInput>.Instance.IsConnected())
		{
			if (MonoBehaviorSingleton<MogaInput>.Instance.GetButtonADown() ||
				MonoBehaviorSingleton<MogaInput>.Instance.GetButtonSelectDown())
			{
				Button.OnClick(Vector3.zero);
			}
			else if (MonoBehaviorSingleton<MogaInput>.Instance.GetButtonBDown())
			{
				MonoBehaviorSingleton<GameLogic>.Instance.EndGameNoResurrect();
				timer = Timer;
			}
		}
		
		if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Keypad0))
		{
			Button.OnClick(Vector3.zero);
		}
		else if ((timer <= 0) || UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Keypad1))
		{
			MonoBehaviorSingleton<GameLogic>.Instance.EndGameNoResurrect();
			// Restoring the timer keeps the expiry branch from firing again on the next frame.
			timer = Timer;
		}
		else
		{
			// The bar shows remaining time as a percentage: a timer of 1.5 out of 3 gives 50.
			TimeBar.Progress = (int)(100 * (timer / Timer));
		}
	}
	
	public void OnDisable()
	{
		Button.ClickEvent -= OnClick; 
		ClickToContinue.ReleaseEvent -= OnReleaseClickToContinue;
	}
	
	private void OnClick(GUI3DOnClickEvent evt)
	{
		// Clicks in the first 0.25 s after the timer resets are ignored; with Timer 3, that means
		// while the timer is still at least 2.75.
		if (timer >= Timer - IGNORE_CLICK_RESURRECT_TIME)
			return;
		
		int res = CharHelper.GetAvatar().inventory.GetResurrectCost();
			
		if (PlayerAccount.GameData.PlayerHardCash >= res)
		{
			resurrecting = true;
			
			// Costs above 4 go through the GoGameResurrect transition; costs of 2 and 4 resurrect
			// directly.
			if (cost > 4)
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoGameResurrect");
			else
				MonoBehaviorSingleton<GameLogic>.Instance.Resurrect();
		}
		else
		{
			// The timer restarts and the result arrives in OnPurchase; Update does not count down
			// while a popup is current.
			timer = Timer;
			TimeBar.Progress = 100;
			GUI3DPopupManager.Instance.ShowPopup("Processing");
			
			MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2004, OnPurchase);
		}
	}
	
	private void OnPurchase(ShopBase<Shop>.PurchaseResult res, string error)
	{
		// The Processing popup is closed first, whatever the result.
		GUI3DPopupManager.Instance.CloseCurrentPopup(GUI3DPopupManager.PopupResult.No);
		if (res == ShopBase<Shop>.PurchaseResult.AllOk)
		{
			if (cost > 4)
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoGameResurrect");
			else
				MonoBehaviorSingleton<GameLogic>.Instance.Resurrect();
		}
		else
		{
			timer = Timer;
			TimeBar.Progress = 100;
			error = GUI3DLocalization.Instance.GetText("Popups", "CouldntCompleteOperation", "!BAD_TEXT!");
				GUI3DPopupManager.Instance.ShowPopup("Error",
					error,
					GUI3DLocalization.Instance.GetText("Popups", "ErrorTitle", "!BAD_TEXT!"));
		}
	}
	
	private void OnReleaseClickToContinue(GUI3DOnReleaseEvent evt)
	{
		// Skipping only works after the first second; setting the timer to 0 makes Update end the
		// game on its next countdown step.
		if (timer < Timer - IGNORE_CLICK_SKIP_TIME)
			timer = 0;
	}

	private void OnCloseNotEnoughMoney(GUI3DPopupManager.PopupResult result)
	{
		if (result == GUI3DPopupManager.PopupResult.Yes)
		{
			if (Application.internetReachability != NetworkReachability.NotReachable)
			{
				timer = Timer;
				TimeBar.Progress = 100;
				GUI3DPopupManager.Instance.ShowPopup("Processing");
				
				if((cost - PlayerAccount.GameData.PlayerHardCash) <= 40)
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2000, OnPurchase);			
				}
				else if ((cost - PlayerAccount.GameData.PlayerHardCash) <= 110)
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2001, OnPurchase);			
				}
				else if ((cost - PlayerAccount.GameData.PlayerHardCash) <= 360)
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2002, OnPurchase);			
				}
				else if ((cost - PlayerAccount.GameData.PlayerHardCash) <= 860)
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2003, OnPurchase);			
				}
				else if ((cost - PlayerAccount.GameData.PlayerHardCash) <= 1928)
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2004, OnPurchase);			
				}
				else 
				{
					MonoBehaviorSingletonCreate<Shop>.Instance.Purchase(2005, OnPurchase);			
				}
			}
			else
			{
				MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition("GoHardCashShop");
			}
		}
 	}
}

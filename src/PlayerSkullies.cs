/*
 * Shows either the player's soft cash or hard cash, chosen by Type, in a text element, and keeps
 * it current by listening to the matching change event while enabled.
 */
using UnityEngine;

public class PlayerSkullies : MonoBehaviour 
{
	public enum CashType
	{
		Soft,
		Hard
	}
	
	public GUI3DText Text;
	public CashType Type;
	
	private void OnEnable()
	{
		// Falls back to a GUI3DText on the same object when none is linked.
		if (Text == null)
			Text = GetComponent<GUI3DText>();
		
		// With no game data instance, the text is left as it is and no event is joined.
		if (GameDataBase<GameData>.Instance != null)
		{
			if (Type == CashType.Soft)
			{
				Text.Text = StringUtil.FormatNumbers(GameDataBase<GameData>.Instance.PlayerSoftCash);
				GameDataBase<GameData>.Instance.PlayerSoftCashChangeEvent += OnPlayerMoneyChange;
			}
			else
			{
				Text.Text = StringUtil.FormatNumbers(GameDataBase<GameData>.Instance.PlayerHardCash);
				GameDataBase<GameData>.Instance.PlayerHardCashChangeEvent += OnPlayerMoneyChange;
			}
		}
	}
	
	/// <summary>
	/// Type should stay the same while enabled, because the event left here is chosen by its
	/// current value.
	/// </summary>
	private void OnDisable()
	{
		if (GameDataBase<GameData>.Instance != null)
		{
			if (Type == CashType.Soft)
				GameDataBase<GameData>.Instance.PlayerSoftCashChangeEvent -= OnPlayerMoneyChange;
			else
				GameDataBase<GameData>.Instance.PlayerHardCashChangeEvent -= OnPlayerMoneyChange;
		}
	}
	
	private void OnPlayerMoneyChange(int money)
	{
		Text.Text = StringUtil.FormatNumbers(money);
	}
}

/*
 * Holds one running cash delta; GameData keeps one each for soft and hard cash.
 */
using UnityEngine;

public class CashAction {
	public int Cash;

	public CashAction(int cash) {
		Cash = cash;
	}
}

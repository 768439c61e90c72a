/*
 * Holds an XP amount and a LastXP slot; GameData keeps one instance.
 */
using UnityEngine;

public class XPAction {
	public int XP;
	public int LastXP;

	public XPAction(int xp) {
		XP = xp;
	}
}

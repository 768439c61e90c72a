/*
 * Sends leaderboard type add and list requests and parses the list reply into LeaderboardType
 * objects. Unlike LeaderboardManager there is no queue: each call stores its caller's callback in
 * a field and sets curCmd, and Update pumps the matching command every frame while that value
 * stays set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Manages and assures serial access to the Leaderboard Type API.
public class LeaderboardTypeManager : MonoBehaviour {
	public static LeaderboardTypeManager Instance;
	
	// Types of commands. A class for every command.
	enum CurCmd {
		NONE,
		LB_TYPE_ADD,
		LB_TYPE_LIST,
	}
	
	/// <summary>
	/// There is one slot per command kind, so a second Add or List made before the first answers
	/// replaces the callback that answer will reach.
	/// </summary>
	BlackLordRes cb;
	BlackLordLeaderboardTypeListRes cbltl;
	
	// Current command.
	CurCmd curCmd = CurCmd.NONE;
	
	// Start routine.
	void Awake() {
		Instance = this;
		DontDestroyOnLoad(this);
	}
	
	// Called every frame for updating commands.
	public void Update() {
		switch (curCmd) {
		case CurCmd.LB_TYPE_ADD:
			CmdLeaderboardTypeAdd.Update();
			break;
		case CurCmd.LB_TYPE_LIST:
			CmdLeaderboardTypeList.Update();
			break;
		}
	}
	
	// LeaderboardTypeAdd.
	public void Add(string id, string name, bool lowToHigh, int minScore, int maxScore, BlackLordRes ber) {
		cb = ber;
		curCmd = CurCmd.LB_TYPE_ADD;
		CmdLeaderboardTypeAdd.Add(id, name, lowToHigh, minScore, maxScore, new BlackLordRes(onLeaderboardTypeAddRes));
	}
	
	// LeaderboardTypeList.
	public void List(BlackLordLeaderboardTypeListRes ber) {
		cbltl = ber;
		curCmd = CurCmd.LB_TYPE_LIST;
		CmdLeaderboardTypeList.List(new BlackLordRes(onLeaderboardTypeListRes));
	}
	
	// Result for onLeaderboardTypeAddRes.
	private void onLeaderboardTypeAddRes(bool res, string resStr) {
		if (cb != null) {
			cb(res, resStr);
		}
	}
	
	// Result for onLeaderboardTypeListRes.
	private void onLeaderboardTypeListRes(bool res, string resStr) {
		Debug.Log(resStr);
		if (res) {
			// A reply equal to "empty" means no types and is passed on as a null list, not an
			// empty one.
			int q = string.Compare(resStr, "empty");
			if (q != 0) {
				List<LeaderboardType> list = new List<LeaderboardType>();
				string[] rows = resStr.Split(new string[] { "[sep]" }, StringSplitOptions.RemoveEmptyEntries);
				for (int i = 0; i < rows.Length; ++i) {
					string[] row = rows[i].Split(';');
					// Each "[sep]"-separated row is split on ';' and the whole array goes to the
					// LeaderboardType constructor. Empty rows were already dropped by
					// RemoveEmptyEntries.
					list.Add(new LeaderboardType(row));
				}
				if (cbltl != null) {
					cbltl(true, list);
				}
			}
			else {
				if (cbltl != null) {
					cbltl(true, null);
				}
			}
		}
		else {
			if (cbltl != null) {
				cbltl(false, null);
			}
		}
	}
}

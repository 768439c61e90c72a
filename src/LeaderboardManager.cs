using UnityEngine;
using System;
using System.Collections.Generic;

// Manages and assures serial access to the Leaderboard API.
public class LeaderboardManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so it stays null until this component has awoken; the public request methods
	/// are reached through it.
	/// </summary>
	public static LeaderboardManager Instance;
	
	// Types of commands. A class for every command.
	enum CurCmd {
		NONE,
		GET_TOKEN,
		LB_REPORT_SCORE,
		LB_GET_SCORES,
		LB_GET_SCORES_FRIENDS,
		GET_TIME_LEFT_TO_RESET,
		LB_GET_SCORE_BY_ID,
	}
	
	// Commands that must be done after current command.
	enum NextCmd {
		/// <summary>
		/// Tells getTokenRes what to run once a token arrives; report score is the only follow-up.
		/// </summary>
		LB_REPORT_SCORE,
	}
	
	// Command queue.
	Queue<CmdParamCommon> cmdQueue = new Queue<CmdParamCommon>();
	
	// Common class for command parameters where we store cmd type
	// in queue.
	class CmdParamCommon {
		/// <summary>
		/// Chooses the branch in processCommand; each subclass constructor sets it to match its own
		/// type.
		/// </summary>
		public CurCmd cmd;
	}
	
	// Class holding the parameters for a ReportScore.
	class CmdReportScore : CmdParamCommon {
		public string playerId;
		public string playerAlias;
		public string lbId;
		public int score;
		public int playerLevel;
		public BlackLordRes ber;
		public CmdReportScore(string playerId, string playerAlias, string lbId, int score, int playerLevel,
		                      BlackLordRes ber) {
			this.cmd = CurCmd.LB_REPORT_SCORE;
			this.playerId = playerId;
			this.playerAlias = playerAlias;
			this.lbId = lbId;
			this.score = score;
			this.playerLevel = playerLevel;
			this.ber = ber;
		}
	}
	
	// Class holding the parameters for a GetScores.
	class CmdGetScores : CmdParamCommon {
		public string lbId;
		public int startPos;
		public int pageLen;
		public LeaderboardTime timeScope;
		public BlackLordGetScoresRes ber;
		public CmdGetScores(string lbId, int startPos, int pageLen, LeaderboardTime timeScope,
		                    BlackLordGetScoresRes ber) {
			this.cmd = CurCmd.LB_GET_SCORES;
			this.lbId = lbId;
			this.startPos = startPos;
			this.pageLen = pageLen;
			this.timeScope = timeScope;
			this.ber = ber;
		}
	}
	
	// Class holding the parameters for a GetScoresFriends.
	class CmdGetScoresFriends : CmdParamCommon {
		public string lbId;
		public LeaderboardTime timeScope;
		public string playerId;
		public string[] friends;
		public BlackLordGetScoresRes ber;
		public CmdGetScoresFriends(string lbId, LeaderboardTime timeScope, string playerId, string[] friends,
		                           BlackLordGetScoresRes ber) {
			this.cmd = CurCmd.LB_GET_SCORES_FRIENDS;
			this.lbId = lbId;
			this.timeScope = timeScope;
			this.playerId = playerId;
			this.friends = friends;
			this.ber = ber;
		}
	}	
	
	// Class holding the parameters for a GetTimeLeftToReset.
	class CmdGetTimeLeftToReset : CmdParamCommon {
		public BlackLordGetTimeLeftToResetRes ber;
		public CmdGetTimeLeftToReset(BlackLordGetTimeLeftToResetRes ber) {
			this.cmd = CurCmd.GET_TIME_LEFT_TO_RESET;
			this.ber = ber;
		}
	}
	
	// Class holding the parameters for a GetScoreById.
	class CmdGetScoreById : CmdParamCommon {
		public string playerId;
		public string lbId;
		public BlackLordGetScoreByIdRes ber;
		public CmdGetScoreById(string playerId, string lbId, BlackLordGetScoreByIdRes ber) {
			this.cmd = CurCmd.LB_GET_SCORE_BY_ID;
			this.playerId = playerId;
			this.lbId = lbId;
			this.ber = ber;
		}
	}
	
	// Page cache data.
	class PageCacheEntry {
		/// <summary>
		/// A cached page is served again only within 20 seconds of when it was stored.
		/// </summary>
		public const int EXPIRATION_TIME_SECS = 20;
		public DateTime time;
		public string lbResult;
		
		public PageCacheEntry(string beRes) {
			this.time = DateTime.Now;
			this.lbResult = beRes;
		}
		
		public bool IsExpired() {
			// Uses local time, so a clock change can make an entry expire early or live longer.
			return (DateTime.Now - time).TotalSeconds > EXPIRATION_TIME_SECS;
		}
	}
	
	// Current command.
	CurCmd curCmd = CurCmd.NONE;
	
	// Class of current cmd.
	CmdParamCommon curClassCmd;
	
	// Next command.
	NextCmd nextCmd;
	
	// Cache for pages results.
	Dictionary<string, PageCacheEntry> lbPageCache = new Dictionary<string, PageCacheEntry>();
	
	// Last query time left for reset.
	TimeSpan lastQueryTimeLeftToReset;
	
	// Add result to cache.
	bool addResultToCache = true;
	/// <summary>
	/// Cache key of the page command running now; the result handlers read it after the request
	/// returns, so it must not change in between.
	/// </summary>
	string currentKey;
	
	// TimeStamp for cache result.
	DateTime lastQueryTimeStamp = DateTime.MinValue;
	
	// Start routine.
	void Awake() {
		Instance = this;
		// Keeps the manager and its queue alive across scene loads.
		DontDestroyOnLoad(this);
	}
	
	// Called every frame for updating commands.
	public void Update() {
		// Only the request that matches curCmd is pumped; NONE pumps nothing.
		switch (curCmd) {
		case CurCmd.GET_TOKEN:
			CmdGetToken.Update();
			break;
		case CurCmd.LB_REPORT_SCORE:
			CmdLeaderboardAddScore.Update();
			break;
		case CurCmd.LB_GET_SCORES:
			CmdLeaderboardGetScores.Update();
			break;
		case CurCmd.LB_GET_SCORES_FRIENDS:
			CmdLeaderboardGetScoresFriends.Update();
			break;
		case CurCmd.GET_TIME_LEFT_TO_RESET:
			CmdLeaderboardTimeLeftForReset.Update();
			break;
		case CurCmd.LB_GET_SCORE_BY_ID:
			CmdLeaderboardGetScoreById.Update();
			break;
		}
	}
	
	// Unqueue the next command. If not present, then all ready for the next command.
	private void UnqueueCommand() {
		// Each result handler calls this at its end, so the next queued command starts only after
		// the current one has finished.
		if (cmdQueue.Count > 0) {
			curClassCmd = cmdQueue.Dequeue();
			processCommand();
		}
		else {
			curCmd = CurCmd.NONE;
			curClassCmd = null;
		}
	}
	
	// Process the next queue command.
	private void processCommand() {
		if (curClassCmd != null) {
			Debug.Log(String.Format("processCommand. curClassCmd.Count: {0}", curClassCmd));
			switch (curClassCmd.cmd) {
			case CurCmd.LB_REPORT_SCORE:
				// Command must first update the token, then send the score.
				nextCmd = NextCmd.LB_REPORT_SCORE;
				curCmd = CurCmd.GET_TOKEN;
				CmdGetToken.GetToken(new BlackLordRes(getTokenRes));
				break;
			case CurCmd.LB_GET_SCORES:
				CmdGetScores cmpGetScr = curClassCmd as CmdGetScores;
				// The key holds every request parameter; for example "score-0-10-DAY" differs from
				// "score-10-10-DAY".
				currentKey = String.Format("{0}-{1}-{2}-{3}", cmpGetScr.lbId, cmpGetScr.startPos, cmpGetScr.pageLen,
				                                              cmpGetScr.timeScope);
				// Search on the cache.
				if (lbPageCache.ContainsKey(currentKey) && !lbPageCache[currentKey].IsExpired()) {
					// A cache hit runs the handler at once, which dequeues the next command before
					// this call returns.
					addResultToCache = false;
					PageCacheEntry entry = lbPageCache[currentKey];
					curCmd = CurCmd.LB_GET_SCORES;
					onLeaderboardGetScoresRes(true, entry.lbResult);
				}
				else {
					addResultToCache = true;
					curCmd = CurCmd.LB_GET_SCORES;
					CmdLeaderboardGetScores.GetScores(cmpGetScr.lbId, cmpGetScr.startPos, cmpGetScr.pageLen,
					                                  cmpGetScr.timeScope, new BlackLordRes(onLeaderboardGetScoresRes));
				}
				break;
			case CurCmd.LB_GET_SCORES_FRIENDS:
				CmdGetScoresFriends cmpGetScrFr = curClassCmd as CmdGetScoresFriends;
				// The key leaves out the player and friend list, so any friends request for the
				// same board and scope within 20 seconds gets the cached text.
				currentKey = String.Format("fr-{0}-{1}", cmpGetScrFr.lbId, cmpGetScrFr.timeScope);
				// Search on the cache.
				if (lbPageCache.ContainsKey(currentKey) && !lbPageCache[currentKey].IsExpired()) {
					addResultToCache = false;
					PageCacheEntry entry = lbPageCache[currentKey];
					curCmd = CurCmd.LB_GET_SCORES_FRIENDS;
					onLeaderboardGetScoresFriendsRes(true, entry.lbResult);
				}
				else {
					addResultToCache = true;
					curCmd = CurCmd.LB_GET_SCORES_FRIENDS;
					CmdLeaderboardGetScoresFriends.GetScoresFriends(cmpGetScrFr.lbId, cmpGetScrFr.timeScope,
					                                         cmpGetScrFr.playerId, cmpGetScrFr.friends, 
					                                         new BlackLordRes(onLeaderboardGetScoresFriendsRes));
				}
				break;
			case CurCmd.GET_TIME_LEFT_TO_RESET:
				CmdGetTimeLeftToReset cmpGetTLTR = curClassCmd as CmdGetTimeLeftToReset;
				TimeSpan timeSpan = DateTime.Now - lastQueryTimeStamp;
				// Check if we have an updated query (1 hour new query).
				if (timeSpan.TotalSeconds > 3600) {
					curCmd = CurCmd.GET_TIME_LEFT_TO_RESET;
					CmdLeaderboardTimeLeftForReset.GetTimeLeftForReset(new BlackLordRes(onTimeLeftForResetRes));
				}
				// Return the previous value.
				else {
					if (cmpGetTLTR.ber != null) {
						// Returned at once without going to the server; curCmd is set so that a
						// request made in the callback waits in the queue.
						curCmd = CurCmd.GET_TIME_LEFT_TO_RESET;
						cmpGetTLTR.ber(true, lastQueryTimeLeftToReset);
					}
					UnqueueCommand();
				}
			break;
			case CurCmd.LB_GET_SCORE_BY_ID:
				curCmd = CurCmd.LB_GET_SCORE_BY_ID;
				CmdGetScoreById cmgGetScrById = curClassCmd as CmdGetScoreById;
				CmdLeaderboardGetScoreById.GetScore(cmgGetScrById.playerId, cmgGetScrById.lbId, 
				                                    new BlackLordRes(onGetScoreByIdRes));
				break;
			}
		}
	}
	
	// ReportScore. If no queue cmd running it will run right away.
	public void ReportScore(string playerId, string playerAlias, string lbId, int score, int playerLevel, BlackLordRes ber) {
		// Queued first, then started only when idle, so calls made during a running command wait
		// their turn.
		cmdQueue.Enqueue(new CmdReportScore(playerId, playerAlias, lbId, score, playerLevel, ber));
		if (curCmd == CurCmd.NONE) {
			UnqueueCommand();
		}
	}
	
	// GetScores. If no queue cmd running it will run right away.
	public void GetScores(string lbId, int startPos, int pageLen, LeaderboardTime lbt, BlackLordGetScoresRes ber) {
		cmdQueue.Enqueue(new CmdGetScores(lbId, startPos, pageLen, lbt, ber));
		if (curCmd == CurCmd.NONE) {
			UnqueueCommand();
		}
	}
	
	// GetScoresFriends. If no queue cmd running it will run right away.
	public void GetScoresFriends(string lbId, LeaderboardTime lbt, string playerId, string[] friends, BlackLordGetScoresRes ber) {
		cmdQueue.Enqueue(new CmdGetScoresFriends(lbId, lbt, playerId, friends, ber));
		if (curCmd == CurCmd.NONE) {
			UnqueueCommand();
		}
	}
	
	// GetTimeLeftToReset. If no queue cmd running it will run right away.
	public void GetTimeLeftToReset(BlackLordGetTimeLeftToResetRes ber) {
		cmdQueue.Enqueue(new CmdGetTimeLeftToReset(ber));
		if (curCmd == CurCmd.NONE) {
			UnqueueCommand();
		}
	}
	
	// GetScoreById. If no queue cmd running it will run right away.
	public void GetScoreById(string playerId, string lbId, BlackLordGetScoreByIdRes ber) {
		cmdQueue.Enqueue(new CmdGetScoreById(playerId, lbId, ber));
		if (curCmd == CurCmd.NONE) {
			UnqueueCommand();
		}
	}
	
	// Result for token. Is usually for reporting score (which now requieres a fresh token).
	private void getTokenRes(bool res, string str) {
		// Cleared first so that a failed token leaves the manager idle until UnqueueCommand picks
		// the next command.
		curCmd = CurCmd.NONE;
		// Ok, got a valid Token.
		if (res) {
			string tok = str;
			switch (nextCmd) {
				// Depending on what was issued, if it is report score, do it now...
				case NextCmd.LB_REPORT_SCORE:
					curCmd = CurCmd.LB_REPORT_SCORE;
					CmdReportScore cmpRptScre = curClassCmd as CmdReportScore; 
					CmdLeaderboardAddScore.AddScore(cmpRptScre.playerId, cmpRptScre.playerAlias, cmpRptScre.lbId,
					                                cmpRptScre.score, cmpRptScre.playerLevel, tok,
					                                new BlackLordRes(onLeaderboardAddScoreRes));
					break;
			}
		}
		else {
			// Could not get the token. Report error to report score command.
			switch (nextCmd) {
			    case NextCmd.LB_REPORT_SCORE:
					CmdReportScore cmpRptScre = curClassCmd as CmdReportScore; 
					if (cmpRptScre.ber != null) {
						cmpRptScre.ber(false, null);
					}
					break;
			}
			// On success the queue moves on later, from onLeaderboardAddScoreRes.
			UnqueueCommand();
		}
	}
	
	// Result for Time left for reset queried.
	private void onTimeLeftForResetRes(bool res, string resStr) {
		CmdGetTimeLeftToReset cmpRptGtltr = curClassCmd as CmdGetTimeLeftToReset; 
		if (res) {
			int time = 0;
			try {
				// The response is whole seconds; for example "3600" gives a TimeSpan of one hour.
				time = Convert.ToInt32(resStr);
			}
			catch {
				if (cmpRptGtltr.ber != null) {
					// A parse failure reports TimeSpan.MinValue and does not update the cached
					// time or its timestamp.
					cmpRptGtltr.ber(false, TimeSpan.MinValue);
				}
				UnqueueCommand();
				return;
			}
			lastQueryTimeStamp = DateTime.Now;
			lastQueryTimeLeftToReset = new TimeSpan(0, 0, time);
			// Callback if anything was established
			if (cmpRptGtltr.ber != null) {
				cmpRptGtltr.ber(true, lastQueryTimeLeftToReset);
			}
		}
		else {
			// Callback if anything was established
			if (cmpRptGtltr.ber != null) {
				cmpRptGtltr.ber(false, TimeSpan.MinValue);
			}
		}
		UnqueueCommand();
	}
	
	// Result for AddScore.
	private void onLeaderboardAddScoreRes(bool res, string resStr) {
		CmdReportScore rs = curClassCmd as CmdReportScore; 
		if (rs.ber != null) {
			rs.ber(res, resStr);
		}
		UnqueueCommand();
	}
	
	// Result for GetScores.
	private void onLeaderboardGetScoresRes(bool res, string resStr) {
		List<GameLeaderboard> lbs = new List<GameLeaderboard>();
		CmdGetScores gSc = curClassCmd as CmdGetScores; 
		if (gSc.ber != null) {
			if (res) {
				// Add the result to the pages cache.
				if (addResultToCache) {
					if (lbPageCache.ContainsKey(currentKey)) {
						lbPageCache[currentKey] = new PageCacheEntry(resStr);
					}
					else {
						lbPageCache.Add(currentKey, new PageCacheEntry(resStr));
					}
				}
				// Rows are split by "[sep]" and fields by ';'; each row must be
				// id;alias;score;date;level.
				string[] entryArray = resStr.Split(new string[] { "[sep]" }, StringSplitOptions.RemoveEmptyEntries);
				// Ranks start at the requested start position and count only the rows that parsed.
				int pos = gSc.startPos;
				for (int i = 0; i < entryArray.Length; ++i) {
					string[] row = entryArray[i].Split(';');
					if (row.Length == 5) {
						string aPlayerId = StringUtil.DecodeFrom64(row[0]);
						string aPlayerAlias = StringUtil.DecodeFrom64(row[1]);
						// A non-numeric field throws here and the callback never runs.
						int score = Convert.ToInt32(row[2]);
						int date = Convert.ToInt32(row[3]);
						int level = Convert.ToInt32(row[4]);
						lbs.Add(new GameLeaderboard(pos++, aPlayerId, aPlayerAlias, score, level, date));
					}
					else {
						Debug.Log(String.Format("Wrong number of args. Num: {0} Expected: 4", row.Length));
					}
				}
				gSc.ber(true, lbs);
			}
			else {
				gSc.ber(false, null);
			}
		}
		UnqueueCommand();
	}
	
	// Result for GetScoresFriends.
	private void onLeaderboardGetScoresFriendsRes(bool res, string resStr) {
		CmdGetScoresFriends gSc = curClassCmd as CmdGetScoresFriends; 
		List<GameLeaderboard> lbs = new List<GameLeaderboard>();
		if (gSc.ber != null) {
			if (res) {
				// If empty return empty list.
				if (resStr.Length == 0) {
					gSc.ber(true, new List<GameLeaderboard>());
					UnqueueCommand();
					return;
				}
				// Add the result to the pages cache.
				if (addResultToCache) {
					if (lbPageCache.ContainsKey(currentKey)) {
						lbPageCache[currentKey] = new PageCacheEntry(resStr);
					}
					else {
						lbPageCache.Add(currentKey, new PageCacheEntry(resStr));
					}
				}
				// First of all extract the name of the order it's found.
				int ff = resStr.IndexOf(';');
				string order = resStr.Substring(0, ff);
				resStr = resStr.Substring(ff + 1, resStr.Length - ff - 1);
				
				// Continue parsing player information.
				string[] entryArray = resStr.Split(new string[] { "[sep]" }, StringSplitOptions.RemoveEmptyEntries);
				int pos = 0;
				for (int i = 0; i < entryArray.Length; ++i) {
					string[] row = entryArray[i].Split(';');
					if (row.Length == 5) {
						string aPlayerId = StringUtil.DecodeFrom64(row[0]);
						string aPlayerAlias = StringUtil.DecodeFrom64(row[1]);
						int score = Convert.ToInt32(row[2]);
						int date = Convert.ToInt32(row[3]);
						int level = Convert.ToInt32(row[4]);
						lbs.Add(new GameLeaderboard(pos++, aPlayerId, aPlayerAlias, score, level, date));
					}
					else {
						Debug.Log(String.Format("Wrong number of args. Num: {0} Expected: 4", row.Length));
					}
				}
				// Sort it according to the order
				if (order.CompareTo("asc") == 0) {
					lbs.Sort(new LeaderboardAscSort());
				}
				else {
					lbs.Sort(new LeaderboardDescSort());
				}
				// Set rank values.
				pos = 0;
				for (int i = 0; i < lbs.Count; ++i) {
					lbs[i].rank = pos++;
				}
				gSc.ber(true, lbs);
			}
			else {
				gSc.ber(false, null);
			}
		}
		UnqueueCommand();
	}
	
	// GetScoreById result.
	private void onGetScoreByIdRes(bool res, string str) {
		CmdGetScoreById cmpGssId = curClassCmd as CmdGetScoreById; 
		if (res) {
			int score = 0;
			
			// Try to convert it.
			try {
				// An unparsable score leaves 0 while still reporting success.
				score = int.Parse(str);
			}
			catch {}
			
			if (cmpGssId.ber != null) {
				cmpGssId.ber(res, score);
			}
		}
		else {
			if (cmpGssId.ber != null) {
				cmpGssId.ber(false, 0);
			}
		}
		UnqueueCommand();
	}
}

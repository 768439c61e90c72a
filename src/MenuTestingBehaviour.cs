/*
 * Draws a test panel for the active social platform with Unity's immediate-mode GUI, rebuilt from
 * fields on every OnGUI call. The left column shows the local user, a red status line and buttons
 * to authenticate and to load friends and achievements, then lists friends and achievements. The
 * right column reports progress on an achievement, submits a score and pages through one
 * leaderboard. Every request is asynchronous: its callback writes fields such as _lastError,
 * _achievements or _scores, and the next frames draw whatever those fields hold. Loading a
 * leaderboard page takes two requests, first the scores for _range and then the profiles of their
 * users.
 */
using UnityEngine;
using System.Linq;
using UnityEngine.SocialPlatforms;

public class MenuTestingBehaviour : MonoBehaviour
{
	/// <summary>
	/// Used both when submitting a score and when loading one, so the panel reads back the board it
	/// writes to.
	/// </summary>
	private const string LeaderboardID = "Friends";
	/// <summary>
	/// Number of entries per page, and the step that Next and Previous move _range by.
	/// </summary>
	private const int ScorePageSize = 8;
	
	/// <summary>
	/// Filled by a two-step load, descriptions first and then progress; the achievement list is
	/// drawn only while both are non-null.
	/// </summary>
	private IAchievementDescription[] _achievementDescriptions;
	private IAchievement[] _achievements;

	/// <summary>
	/// Shared status line that every callback overwrites, so it shows only the most recent outcome.
	/// </summary>
	private string _lastError = string.Empty;
	private string _newScore = "10";
	private string _loadedRanking = string.Empty;
	/// <summary>
	/// Matched to _scoreUsers by index; the users come from a later request, so for a while
	/// _scoreUsers can still hold the profiles of the previous page.
	/// </summary>
	private IScore[] _scores;
	private IUserProfile[] _scoreUsers;
	/// <summary>
	/// Starts at entry 0 with 8 entries; the paging buttons replace it and reload.
	/// </summary>
	private Range _range = new Range(0, ScorePageSize);

	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
		
	/// <summary>
	/// An example on how to draw the default menu.
	/// </summary>
	void OnGUI()
	{
		// px and py act as a layout cursor that each element advances; pw is both the icon size
		// and the row height, and ph is the button height.
		int px = 30;
		int py = 20;
		int pw = 40;
		int ph = 35;
		
		// User info
		GUI.DrawTexture(new Rect(px, py, pw, pw), Social.Active.localUser.image);
		GUI.Label(new Rect(px + pw + 20, py, 350, 30), Social.Active.localUser.userName);
		GUI.Label(new Rect(px + pw + 20, py + pw / 2, 350, 30), Social.Active.localUser.authenticated ? "Status: authenticated" : "Status: disconnected");
		
		py += pw;
		
		Color oldColor = GUI.color;
		GUI.color = Color.red;
		GUI.Label(new Rect(px, py, 350, pw * 2), _lastError ?? string.Empty);
		GUI.color = oldColor;
		py += pw;
		
		/// AUTH BUTTON /////////////////////////////////////////////////////////////
		if (GUI.Button(new Rect(px, py, 250, ph), "Authenticate"))
		{
			Social.Active.localUser.Authenticate(result => _lastError = result ? string.Empty : "Failed to authenticate");
		}
		
		py += pw;
		
		/// LOAD FRIENDS BUTTON /////////////////////////////////////////////////////////////
		if (GUI.Button(new Rect(px, py, 250, ph), "Load friends"))
		{
			Social.Active.localUser.LoadFriends(result => _lastError = result ? string.Empty : "Failed to load friends");
		}
		py += pw;
		
		/// LOAD ACHIEVEMENTS BUTTON /////////////////////////////////////////////////////////////
		if (GUI.Button(new Rect(px, py, 250, ph), "Load achievements"))
		{
			// _achievements is cleared first so the list stays hidden until the second load
			// finishes, and that load starts only if the descriptions arrived.
			Social.Active.LoadAchievementDescriptions(achievementDescriptions => {
				_lastError = achievementDescriptions != null ? string.Empty : "Failed to load achievement descriptions";
				_achievementDescriptions = achievementDescriptions;
				_achievements = null;
				if (_achievementDescriptions != null)
				{
					Social.Active.LoadAchievements(achievements => 
					{
						_lastError = achievements != null ? string.Empty : "Failed to load achievements";
						_achievements = achievements;
					});
				}
			});
		}
		py += pw;
		
		// draw friends
		foreach(IUserProfile friend in Social.Active.localUser.friends)
		{
			GUI.DrawTexture(new Rect(px, py, pw, pw), friend.image);
			GUI.Label(new Rect(px + pw + 20, py, 350, 30), friend.userName);
			GUI.Label(new Rect(px + pw + 20, py + pw / 2, 350, 30), friend.state.ToString());
			py += pw;
		}
		
		if (_achievementDescriptions != null && _achievements != null)
		{
			foreach(IAchievementDescription achievement in _achievementDescriptions)
			{
				IAchievement ach = GetAchievement(achievement.id);
				GUI.DrawTexture(new Rect(px, py, pw, pw), achievement.image);
				GUI.Label(new Rect(px + pw + 20, py, 350, 30), achievement.title);
				// An achievement with no progress entry shows as 0%.
				GUI.Label(new Rect(px + pw + 20, py + pw / 3, 350, 30), ach != null && ach.completed ? "YOU GOT IT!" : "Progress: " + (ach != null ? ach.percentCompleted : 0) + "%");
				GUI.Label(new Rect(px + pw + 20, py + 2 * pw / 3, 350, 30), achievement.achievedDescription);
				py += pw + 20;
			}
		}
		
		// Moves the cursor to the second column at y = 60, level with the status label and just to
		// its right (30 + 350 = 380).
		py = 20 + pw;
		px = 380;
		
		if (GUI.Button(new Rect(px, py, 250, ph), "Achieve something"))
		{
			_lastError = _achievementDescriptions != null ? string.Empty : "No achievements loaded";
			if (_achievementDescriptions != null)
			{
				IAchievement randomAchievement = Social.Active.CreateAchievement();
				// Null when achievements aren't loaded or none is left incomplete, which the next
				// lines report instead of submitting.
				randomAchievement.id = FindNonCompletedAchievementID();
				randomAchievement.percentCompleted = 100.0;
				_lastError = randomAchievement.id != null ? string.Empty : "All achievements are gained";
				if (randomAchievement.id != null)
				{
					randomAchievement.ReportProgress(
						result => { 
							_lastError = result ? "Achievement submitted" : "Failed to submit achievement"; 
							// Reloads progress after the report, whether it succeeded or not, so
							// the list reflects the server state.
							Social.Active.LoadAchievements(status => 
								{
									_lastError = status != null ? string.Empty : "Failed to load achievements";
									_achievements = status;	
								});
						});
				}
			}
		}
		
		py += pw;
		py += pw / 3;
		
		/// SCORES /////////////////////////////////////////////////////
		
		_newScore = GUI.TextField(new Rect(px, py, 250, 30), _newScore);
		py += pw;
		
		if (GUI.Button(new Rect(px, py, 250, ph), "Submit Score"))
		{
			long score;
			// TryParse rejects text that isn't a number or overflows a long, and the check on zero
			// rejects 0 and negatives; "10" is submitted, while "-5" or "abc" only sets the error.
			if (long.TryParse(_newScore, out score) && score > 0)
			{
				Social.Active.ReportScore(score, LeaderboardID, success => _lastError = success ? "Score submitted!" : "Failed to submit score");
			}
			else
			{
				_lastError = "Invalid score value to submit!";
			}
		}
		
		py += pw;
		
		GUI.Label(new Rect(px, py, 250, 30), _loadedRanking);
		py += pw / 2;
		
		/// LOAD SCORES
		if (GUI.Button(new Rect(px, py, 250, ph), "Load Scores"))
		{
			DoLoadScores();
		}
		
		py += pw;
		
		if (null != _scores && null != _scoreUsers)
		{
			// Top appears only beyond the second page; at from = 8, Previous already returns to 0.
			if (_range.from > ScorePageSize)
			{
				if (GUI.Button(new Rect(px, py, 250, ph), "Top"))
				{
					_range = new Range(0, ScorePageSize);
					DoLoadScores();
				}
				py += pw;
			}
		}
		if (null != _scores && null != _scoreUsers)
		{
			if (_range.from > 0)
			{
				if (GUI.Button(new Rect(px, py, 250, ph), "Previous Range"))
				{
					// Steps back one page, clamped at 0: from 12 gives 4, from 5 gives 0.
					_range = new Range(_range.from > ScorePageSize ? _range.from - ScorePageSize : 0, ScorePageSize);
					DoLoadScores();
				}
				py += pw;
			}
		}
		
		if (null != _scores && null != _scoreUsers)
		{
			// A full page suggests more entries follow; 8 scores with count 8 shows Next, while 5
			// hides it.
			if (_scores.Length >= _range.count)
			{
				if (GUI.Button(new Rect(px, py, 250, ph), "Next Range"))
				{					
					_range = new Range(_range.from + ScorePageSize, ScorePageSize);
					DoLoadScores();
				}
				py += pw;
			}
		}
		
		if (null != _scores && null != _scoreUsers)
		{
			int i = 0;
			// draw scores
			foreach(IScore score in _scores)
			{
				// The user lookup may return fewer profiles than scores, so drawing stops at the
				// shorter array.
				if (i >= _scoreUsers.Length)
				{
					break;
				}
				GUI.DrawTexture(new Rect(px, py, pw, pw), _scoreUsers[i].image);
				// The rank is shown plus one, so rank 0 reads as "1.".
				GUI.Label(new Rect(px + pw + 20, py, 350, 30), "> " + (score.rank + 1) + ". " + score.formattedValue);
				GUI.Label(new Rect(px + pw + 20, py + pw / 2, 350, 30), _scoreUsers[i].userName);
				i++;
				py += pw;
			}
		}
	}
	
	/// <summary>
	/// Linear search by id; null when progress isn't loaded or no entry matches.
	/// </summary>
	private IAchievement GetAchievement(string id)
	{
		if (_achievements == null)
		{
			return null;
		}
		
		foreach(IAchievement ach in _achievements)
		{
			if (ach.id == id)
			{
				return ach;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Returns the first incomplete achievement in load order.
	/// </summary>
	private string FindNonCompletedAchievementID()
	{
		if (_achievements == null)
		{
			return null;
		}
		
		foreach(IAchievement ach in _achievements)
		{
			if (!ach.completed)
			{
				return ach.id;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Keeps score order so that user profiles can be paired with scores by position; a null or
	/// empty input gives an empty array.
	/// </summary>
	private static string[] GetUserIDs(IScore[] scores)
	{
		if (null == scores || scores.Length == 0)
		{
			return new string[0];
		}

		string[] ids = new string[scores.Length];
		int index = 0;
		foreach(IScore score in scores)
		{
			ids[index] = score.userID;
			Debug.Log("Adding user: " + score.userID);
			index++;
		}
		
		return ids;
	}
	
	private void DoLoadScores()
	{
		// A new leaderboard is built on each call with the current _range, and the callback reads
		// its results from that object.
		ILeaderboard globalLeaderboard = Social.Active.CreateLeaderboard();
		globalLeaderboard.id = LeaderboardID;
		globalLeaderboard.range = _range;
		
		Social.Active.LoadScores(globalLeaderboard, result => {
				_lastError = result ? string.Empty : "Failed to load scores";
				if (result)
				{
					// For example, rank 4 on a board whose maxRange is 120 reads "Rank: 5 of 120";
					// a missing score or a negative rank reads as not ranked.
					_loadedRanking = globalLeaderboard.localUserScore == null || globalLeaderboard.localUserScore.rank < 0 ? "Not on the leaderboard." : "Rank: " + (globalLeaderboard.localUserScore.rank + 1) + " of " + globalLeaderboard.maxRange;
					_scores = globalLeaderboard.scores;
					// For an empty page no user request is sent, so _scoreUsers keeps its old
					// value.
					if (null != _scores && _scores.Length > 0)
					{
						Social.Active.LoadUsers(GetUserIDs(_scores), users => 
							{ 
								_lastError = users != null ? string.Empty : "Failed to load users for scores"; 
								_scoreUsers = users;
								Debug.Log("Scores: " + _scores.Length + ", Users: " + (users != null ? users.Length : 0));
							});
					}
				}
				else
				{
					// Clearing the scores hides both the paging buttons and the list, since each
					// needs both arrays.
					_scores = null;
				}
		});
		
	}
}

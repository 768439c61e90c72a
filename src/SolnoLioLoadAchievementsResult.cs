using System.Collections.Generic;

/// <summary>
/// Result of loading the player's achievements: finishOk, the error text and the achievements the backend knows (may be null).
/// </summary>
public delegate void SolnoLioLoadAchievementsResult(bool finishOk, string error, List<GameAchievement> achs);

/*
 * Holds one achievement's reported state plus two bookkeeping fields, submitted and attempt, which
 * both constructors start at false and zero.
 */
using System;

public class GameAchievement
{
	public string identifier;
	public bool isHidden;
	public bool completed;
	public DateTime lastReportedDate;
	public float percentComplete;

	public bool submitted;
	public int attempt;

	public GameAchievement(string id, bool isHidden, bool completed, DateTime lastDate, float perc)
	{
		this.identifier = id;
		this.isHidden = isHidden;
		this.completed = completed;
		this.lastReportedDate = lastDate;
		this.percentComplete = perc;

		submitted = false;
		attempt = 0;
	}

	public GameAchievement(string id)
	{
		this.identifier = id;
		this.isHidden = false;
		this.completed = false;
		// Uses DateTime.MinValue as the last-report date when only an id is known.
		this.lastReportedDate = DateTime.MinValue;
		this.percentComplete = 0f;
		
		submitted = false;
		attempt = 0;
	}
}

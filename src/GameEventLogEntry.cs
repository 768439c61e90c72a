/*
 * Plain data record holding a game event, its sender and a timestamp.
 */
using UnityEngine;
using System;

public class GameEventLogEntry
{	
	public DateTime timestamp;
	public object sender;
	public GameEvent triggeredEvent;
}

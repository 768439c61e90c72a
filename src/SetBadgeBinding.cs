/*
 * SetApplicationIconBadgeNumber accepts a number and does nothing with it.
 */
using UnityEngine;

public class SetBadgeBinding
{
	public SetBadgeBinding ()
	{
	}

	static public void SetApplicationIconBadgeNumber(int num)
	{
	} 
}

/*
 * Converts floats to and from the raw 16-bit pattern of a Half value.
 */
using System;
using UnityEngine;

public class GhostRecorderUtils
{
	public static ushort MapFloatToShort(float f)
	{
		Half h = (Half)f;
		return h.RawValue;
	}

	public static float MapShortToFloat(ushort s)
	{
		Half h = new Half();
		h.RawValue = s;
		return (float)h;
	}	
}

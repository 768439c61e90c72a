using System;

/// <summary>
/// A 16-bit IEEE 754 half-precision float, kept as its raw bits. The conversions round to the
/// nearest half; values beyond about 65504 become infinity.
/// </summary>
public struct Half
{
	public ushort RawValue { get; set; }

	public static explicit operator Half(float value)
	{
		Half h = new Half();
		h.RawValue = BitConverter.HalfToUInt16Bits((System.Half)value);
		return h;
	}

	public static explicit operator float(Half value)
	{
		return (float)BitConverter.UInt16BitsToHalf(value.RawValue);
	}
}

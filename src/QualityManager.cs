/*
 * Answers which graphics features are on by comparing the configured quality level with fixed
 * thresholds, and spots a few devices by substring matches on the reported device and GPU names.
 */
using UnityEngine;

/// <summary>
/// The graphics features the chosen quality level turns on, and the few devices the game treats
/// apart.
/// </summary>
public static class QualityManager
{
	public static Quality GetQuality()
	{
		return ConfigParams.Instance.GetQualitySettings();
	}

	/// <summary>
	/// The &gt;= compares the enum's underlying values, so the declared order of Quality decides
	/// which features a level gets.
	/// </summary>
	public static bool IsAtLeastQuality(Quality quality)
	{
		return GetQuality() >= quality;
	}

	public static bool HasWeatherParticles()
	{
		return IsAtLeastQuality(Quality.STANDARD);
	}

	public static bool HasDecorations()
	{
		return IsAtLeastQuality(Quality.STANDARD);
	}

	public static bool HasFog()
	{
		return IsAtLeastQuality(Quality.HIGH);
	}

	public static bool HasHighQualityShading()
	{
		return IsAtLeastQuality(Quality.HIGH);
	}

	public static bool HasShadows()
	{
		return IsAtLeastQuality(Quality.HIGH);
	}

	public static bool HasHDIcons()
	{
		return IsAtLeastQuality(Quality.HIGH);
	}

	public static bool IsTegra4()
	{
		// A case-sensitive substring test.
		return SystemInfo.graphicsDeviceName.Contains("Tegra 4");
	}

	public static bool IsNvidiaShield()
	{
		return SystemInfo.deviceModel.Contains("SHIELD");
	}

	public static bool IsKINDLE()
	{
		return SystemInfo.deviceModel.Contains("Kindle");
	}
}

/*
 * Keeps the signed-in player's profile in PlayerPrefs, one string per field under a key of the
 * form "SocialUserData.<field>". Load reads each key back, with an empty default for text fields.
 * Save writes every field and then flushes PlayerPrefs.
 */
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The signed-in player's social profile. Load and Save keep it in PlayerPrefs; the caller keeps
/// the "SocialUserDataAvailable" flag that says whether a saved profile exists.
/// </summary>
public class SocialUserData
{
	public string Id = string.Empty;
	public string Name = string.Empty;
	public string Username = string.Empty;
	public string Gender = string.Empty;
	/// <summary>
	/// DateTime.MinValue marks a birthday that was never set; Load returns the same value when no
	/// birthday was saved.
	/// </summary>
	public DateTime Birthday = DateTime.MinValue;
	public string Email = string.Empty;
	public string Location = string.Empty;
	public string LocationId = string.Empty;
	public string Picture = string.Empty;

	public SocialUserData()
	{
	}

	public void Load()
	{
		Id = PlayerPrefs.GetString("SocialUserData.Id", string.Empty);
		Name = PlayerPrefs.GetString("SocialUserData.Name", string.Empty);
		Username = PlayerPrefs.GetString("SocialUserData.Username", string.Empty);
		Gender = PlayerPrefs.GetString("SocialUserData.Gender", string.Empty);
		// The birthday is stored as its tick count in invariant culture. A missing key falls back
		// to the tick count of DateTime.MinValue, so an empty profile round-trips to MinValue.
		Birthday = new DateTime(long.Parse(PlayerPrefs.GetString("SocialUserData.Birthday", DateTime.MinValue.Ticks.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture));
		Email = PlayerPrefs.GetString("SocialUserData.Email", string.Empty);
		Location = PlayerPrefs.GetString("SocialUserData.Location", string.Empty);
		LocationId = PlayerPrefs.GetString("SocialUserData.LocationId", string.Empty);
		Picture = PlayerPrefs.GetString("SocialUserData.Picture", string.Empty);
	}

	public void Save()
	{
		PlayerPrefs.SetString("SocialUserData.Id", Id);
		PlayerPrefs.SetString("SocialUserData.Name", Name);
		PlayerPrefs.SetString("SocialUserData.Username", Username);
		PlayerPrefs.SetString("SocialUserData.Gender", Gender);
		PlayerPrefs.SetString("SocialUserData.Birthday", Birthday.Ticks.ToString(CultureInfo.InvariantCulture));
		PlayerPrefs.SetString("SocialUserData.Email", Email);
		PlayerPrefs.SetString("SocialUserData.Location", Location);
		PlayerPrefs.SetString("SocialUserData.LocationId", LocationId);
		PlayerPrefs.SetString("SocialUserData.Picture", Picture);
		// Writes the preferences to storage now rather than when the application quits.
		PlayerPrefs.Save();
	}
}

/*
 * Caches the logged-in player's name, picture, id and Facebook id in static fields. Each getter
 * loads its value from PlayerPrefsWrapper on the first read. Each setter writes the value back and
 * saves it. A null cache field means the value has not been loaded yet, so each stored value is
 * read once per run unless a setter replaces it first.
 */
using UnityEngine;
using Playnomics;

public class GamePlayer
{
    public const string DEFAULT_PLAYER_ID = "12345678";

	private static string playerName = null;
	public static string PlayerName 
	{ 
		get
		{
			if (playerName == null)
			{
			    playerName = PlayerPrefsWrapper.GetString("lastPlayerLoggedIn", "default");
			}
				
		    return playerName;
		}

		set
		{
		    PlayerPrefsWrapper.SetString("lastPlayerLoggedIn", value);
		    playerName = value;
		    PlayerPrefsWrapper.Save();
		}
	}


	private static string playerPicture = null;
	public static string PlayerPicture 
	{ 
		get
		{
			if (playerPicture == null)
			{
			    playerPicture = PlayerPrefsWrapper.GetString("lastPlayerPictureLoggedIn", string.Empty);
			}
			
		    return playerPicture;
		}
		
		set
		{
		    PlayerPrefsWrapper.SetString("lastPlayerPictureLoggedIn", value);
		    playerPicture = value;
		    PlayerPrefsWrapper.Save();
		}
	}

	
	private static string playerId = null;
	public static string PlayerId
	{
		get
		{
		    if (playerId == null)
		    {
		        // Falls back to the device's unique identifier when no id has been stored.
		        playerId = PlayerPrefsWrapper.GetString("lastPlayerIdLoggedIn", SystemInfo.deviceUniqueIdentifier);
		    }
		    
		    return playerId;
		}

		set
		{
			// Null or empty ids are rejected with an error log and leave both the cache and the
			// stored value unchanged.
			if (value != null && value != string.Empty)
			{
			    PlayerPrefsWrapper.SetString("lastPlayerIdLoggedIn", value);
			    playerId = value;
			    PlayerPrefsWrapper.Save();
			}
			else
			{
	            Debug.LogError("PlayerId value is null or empty...");
			}
		}
	}
	
	
	private static string facebookPlayerId = null;
	public static string FacebookPlayerId
	{
		get
		{
		    if (facebookPlayerId == null)
		    {
		        facebookPlayerId = PlayerPrefsWrapper.GetString("lastPlayerFacebookIdLoggedIn", DEFAULT_PLAYER_ID);
		    }
		    
		    return facebookPlayerId;
		}

		set
		{
			if (value != null && value != string.Empty)
			{
			    PlayerPrefsWrapper.SetString("lastPlayerFacebookIdLoggedIn", value);
			    facebookPlayerId = value;
			    PlayerPrefsWrapper.Save();
			}
			else
			{
	            Debug.LogError("FacebookPlayerId value is null or empty...");
			}
		}
	}
	
    /// <summary>
    /// True when no Facebook id was stored or when the stored id equals DEFAULT_PLAYER_ID, since
    /// the getter falls back to that constant.
    /// </summary>
    public static bool IsFacebookPlayerIdDefault
    {
        get
        {
            return FacebookPlayerId == DEFAULT_PLAYER_ID;
        }
    }
}

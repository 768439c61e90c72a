/*
 * Keeps a user name in a static field that SetUserName fills. On NaCl, Start requests it from the
 * host page through ExternalCall and keeps the object alive across scenes. On any other platform
 * the component removes itself.
 */
using UnityEngine;

public class ChromeUserName : MonoBehaviour
{	
	private static string username = string.Empty;
	
	void Awake()
	{	
	}
	
    void Start()
    {
	    if (Application.platform == RuntimePlatform.NaCl)
	    {
			Application.ExternalCall("getUserName", string.Empty);
	    	DontDestroyOnLoad(gameObject);
	    }
	    else
	    {
			Destroy(this);
	    }	    
    }
  
	public void SetUserName(string user)
    {
		username = user;
    }
	
	public static string GetUserName()
    {
		Debug.Log(string.Format("ChromeUserName. GetUserName: {0}", username));
    	return username;
    }
}

/*
 * Keeps a persistent object that calls the native decimal-separator hook on iPhone.
 * SetCurrencyDecimalSeparatorFromXCode stores the string it receives in ConfigParams.decSep.
 */
using UnityEngine;

public class Locale : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	void Start()
	{
		LocaleBinding.GetDecimalSeparator ();
	}

	public void SetCurrencyDecimalSeparatorFromXCode(string groupingSeparator)
	{
		ConfigParams.Instance.decSep = groupingSeparator;
	}

}

public class LocaleBinding
{
	
	public static void _getDecimalSeparator()
	{
	}
	
    public static void GetDecimalSeparator()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {_getDecimalSeparator();}
    }
}

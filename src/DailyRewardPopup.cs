/*
 * When its popup is enabled, reads a DailyRewardMgr from the popup's first parameter. It marks the
 * consecutive days reached on the Days frames and shows the money earned with a leading plus sign.
 */
using UnityEngine;



public class DailyRewardPopup : MonoBehaviour
{
#region data
	public GUI3DFrame[] Days;
    public GUI3DText SkulliesEarned;

	public string FrameOnSkinGroup = string.Empty; 
	public string FrameOnSkinName = string.Empty;

	public string FrameOffSkinGroup = string.Empty;
	public string FrameOffSkinName = string.Empty;

	GUI3DPopup popup;

#endregion
#region unity
	void OnEnable()
	{
		if(popup == null)
		{
			popup = GetComponent<GUI3DPopup>();
		}
		
		if(popup != null)
		{
			if(popup.Params != null && popup.Params.Length > 0)
			{
				DailyRewardMgr drm = popup.Params[0] as DailyRewardMgr;
                if(drm != null)
                {
                    SetDay(drm.ConsecutiveDays);
                }

                if(SkulliesEarned != null)
                {
                    SkulliesEarned.Text = "+"+drm.MoneyEarned.ToString ();
                }
			}
		}
	}
#endregion

#region data
	/// <summary>
	/// Reskins frames 0 to day-1, and day must not exceed Days.Length. The last frame in that range
	/// gets the On skin and the earlier ones the Off skin, so day 3 gives Off, Off, On. Frames from
	/// index day onward are untouched.
	/// </summary>
	public void SetDay(int day)
	{
		for(int i = 0;i < day;i++)
		{
			GUI3DSkinType skinType = GUI3DSkinType.None;

			if(i == day - 1)
			{
				skinType = GUI3DGlobalParameters.Instance.GetSkinType(FrameOnSkinGroup, FrameOnSkinName);
			}
			else
			{
				skinType = GUI3DGlobalParameters.Instance.GetSkinType(FrameOffSkinGroup, FrameOffSkinName);
			}

			Days[i].RefreshMaterial(skinType);
		}
	}
#endregion
}

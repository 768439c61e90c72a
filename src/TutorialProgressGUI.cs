/*
 * Shows a tutorial step's title, description, icon and count-of-max progress. Both Show methods
 * set the description and the number format, then pass to UpdateProgress. UpdateProgress redraws
 * the text, the bar and the completion icon only when count or max has changed.
 */
using UnityEngine;

public class TutorialProgressGUI : MonoBehaviorSingletonGUI3D<TutorialProgressGUI>
{
	public GUI3DObject Icon;
	public GUI3DObject IconBackground;
	public GUI3DText titleText;
	public GUI3DText stepDescriptionText;
	public GUI3DText progressText;
	public GUI3DProgressBar progressBar;
	public GUI3DTransition missionCompleteIconTransition;
	public GUI3DTransition titleTransition;
	public GUI3DTransition progressBarTransition;
	
	private bool useInteger;
	/// <summary>
	/// Starting at -1 makes the first UpdateProgress call differ from the last values, so it always
	/// draws.
	/// </summary>
	private float lastMax = -1.0f;
	private float lastCount = -1.0f;
	
	protected override void Initialize()
	{
		this.missionCompleteIconTransition.Reset();
	} // Initialize()
	
	public void ShowProgressInteger (string description, int count, int max)
	{
		this.stepDescriptionText.Text = description;
		this.useInteger = true;
		UpdateProgress(count, max);
	} // ShowProgressInteger()
	
	public void ShowProgressFloat (string description, float count, float max)
	{
		this.stepDescriptionText.Text = description;
		this.useInteger = false;
		UpdateProgress(count, max);
	} // ShowProgressFloat()
	
	public void UpdateProgress (float count, float max)
	{
		if (count > max)
		{
			count = max;
		}
		
		if (this.lastCount != count || this.lastMax != max)
		{
			// The bar slides in only when progress rises from exactly zero, not on the first call,
			// where the last count is -1.
			if (this.lastCount == 0f && count > 0f)
			{
				this.progressBarTransition.StartIntroTransition();
			}
			
			this.lastCount = count;
			this.lastMax = max;
			
			if (this.useInteger)
			{
				// In integer mode, 3 of 5 shows "3 / 5"; in float mode, 1.5 of 2 shows "1.50 /
				// 2.00".
				this.progressText.Text = string.Format("{0:0} / {1:0}", count, max);
			}
			else
			{
				this.progressText.Text = string.Format("{0:0.00} / {1:0.00}", count, max);
			}
			
			if (count >= max)
			{
				this.missionCompleteIconTransition.StartIntroTransition();
			}
			else
			{
				this.missionCompleteIconTransition.Reset();
			}
			
			// The bar takes a whole, truncated percent, so 1 of 3 gives 33.
			this.progressBar.Progress = (int)(100f * count / max);
		}
	} // UpdateProgress()
	
	public void ShowTitle (string title)
	{
		this.titleText.Text = title;
		this.titleTransition.StartIntroTransition();
	} // ShowTitle()
	
	public void UpdateIcon (MissionIconType icon)
	{
		this.Icon.SetVisible(true);
		this.Icon.ObjectSize = Vector2.zero;
		
		string skinId = MissionIconFactory.GetSkinId(icon);
		// If the icon type has no skin id or the skin is missing, the icon stays visible with its
		// previous material.
		if (!string.IsNullOrEmpty(skinId))
		{
			GUI3DSkin skin = GUI3DGlobalParameters.Instance.GetSkin("Mission_Icons", skinId);
			if (skin != null)
			{
				this.Icon.RefreshMaterial((GUI3DSkinType)skin.id);
			}
		}
		
		if (this.IconBackground)
		{
			this.IconBackground.SetVisible(true);
			this.IconBackground.ObjectSize = Vector2.zero;
			this.IconBackground.RefreshMaterial((GUI3DSkinType)GUI3DGlobalParameters.Instance.GetSkin("Mission_Icons", "Background_Easy").id);
		}
	} // UpdateIcon()
	
	public void Hide ()
	{
		// Only the title and the bar are sent out; the icon and completion transitions are left
		// alone.
		this.titleTransition.StartOutroTransition();
		this.progressBarTransition.StartOutroTransition();
	} // Hide()
	
} // TutorialProgressGUI

/// <summary>
/// A push button. On release it runs its transition (ExcuteTransition) unless a release handler set CancelActions.
/// </summary>
public class GUI3DButton : GUI3DInteractiveObject
{
	public string ExcuteTransition = "";

	/// <summary>
	/// Cleared at each release; a release handler sets it to keep the button's transition from running.
	/// </summary>
	public bool CancelActions;

	public override void OnRelease()
	{
		if (!IsEnabled())
			return;
		CancelActions = false;
		base.OnRelease();
		if (!CancelActions && !string.IsNullOrEmpty(ExcuteTransition))
		{
			MonoBehaviorSingleton<GUI3DManager>.Instance.ExecuteTransition(ExcuteTransition);
		}
	}

	public void RefreshUVs()
	{
		RefreshUV();
	}
}

/// <summary>
/// The tabs below it, of which one is active: its content shows, the others' content is hidden. The first tab is active
/// at start unless ActiveTab is set.
/// </summary>
public class GUI3DTabControl : GUI3DObject
{
	public GUI3DTab ActiveTab;

	protected override void Awake()
	{
		base.Awake();
		GUI3DTab[] tabs = GetComponentsInChildren<GUI3DTab>(true);
		if (ActiveTab == null && tabs.Length > 0)
		{
			ActiveTab = tabs[0];
		}
		if (ActiveTab != null)
		{
			SwitchToTab(ActiveTab.name);
		}
	}

	public void SwitchToTab(string tabName)
	{
		foreach (GUI3DTab tab in GetComponentsInChildren<GUI3DTab>(true))
		{
			bool active = tab.name == tabName;
			if (active)
			{
				ActiveTab = tab;
			}
			if (tab.Content != null)
			{
				tab.Content.SetActive(active);
			}
		}
	}
}

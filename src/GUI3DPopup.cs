/// <summary>
/// A popup, a child of the GUI3DPopupManager named as ShowPopup names it. The manager fills Params, the texts and the icon
/// before the popup is enabled. Its buttons close it: OkButton with Yes, CancelButton with No, CloseButton with Cancel;
/// CloseEvent then gets the result.
/// </summary>
public class GUI3DPopup : GUI3D
{
	public event GUI3DPopupManager.OnCloseCallback CloseEvent;

	public object[] Params;

	public GUI3DObject Icon;

	public GUI3DText Title;

	public GUI3DText TextField;

	public GUI3DButton OkButton;

	public GUI3DButton CloseButton;

	public GUI3DButton CancelButton;

	protected override bool SendsScreenEvents
	{
		get { return false; }
	}

	private void OnEnable()
	{
		if (OkButton != null)
			OkButton.ReleaseEvent += OnOk;
		if (CancelButton != null)
			CancelButton.ReleaseEvent += OnCancel;
		if (CloseButton != null)
			CloseButton.ReleaseEvent += OnCloseButton;
	}

	private void OnDisable()
	{
		if (OkButton != null)
			OkButton.ReleaseEvent -= OnOk;
		if (CancelButton != null)
			CancelButton.ReleaseEvent -= OnCancel;
		if (CloseButton != null)
			CloseButton.ReleaseEvent -= OnCloseButton;
	}

	private void OnOk(GUI3DOnReleaseEvent evt)
	{
		Close(GUI3DPopupManager.PopupResult.Yes);
	}

	private void OnCancel(GUI3DOnReleaseEvent evt)
	{
		Close(GUI3DPopupManager.PopupResult.No);
	}

	private void OnCloseButton(GUI3DOnReleaseEvent evt)
	{
		Close(GUI3DPopupManager.PopupResult.Cancel);
	}

	private void Close(GUI3DPopupManager.PopupResult result)
	{
		GUI3DPopupManager manager = GUI3DPopupManager.Instance;
		if (manager != null && manager.CurrentPopup == this)
		{
			manager.CloseCurrentPopup(result);
		}
	}

	public void SendClose(GUI3DPopupManager.PopupResult result)
	{
		if (CloseEvent != null)
			CloseEvent(result);
	}
}

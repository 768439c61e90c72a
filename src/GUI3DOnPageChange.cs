/// <summary>
/// Sent when a page slider turns to another page; Page is the new one.
/// </summary>
public class GUI3DOnPageChange
{
	public int Page;

	public GUI3DOnPageChange(int page)
	{
		Page = page;
	}
}

/// <summary>
/// Sent when a page slider has laid its items out again; PagesCount is how many pages it has now.
/// </summary>
public class GUI3DOnPageSliderRefresh
{
	public int PagesCount;

	public GUI3DOnPageSliderRefresh(int pagesCount)
	{
		PagesCount = pagesCount;
	}
}

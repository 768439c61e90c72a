/// <summary>
/// The non-pooled page slider that PageSliderItem cards are created on.
/// </summary>
public class GUI3DPageSlider : GUI3DPanel
{
}

/// <summary>
/// Lists the images for tutorial steps, from steering prompts to the adrenaline bar.
/// </summary>
public enum TutorialStepImage
{
    None,
    Steer,
    PressLeft,
    PressRight,
    SteerAndPressLeft,
    PressRightAndHold,
    AdrenalineBar
}

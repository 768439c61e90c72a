/// <summary>
/// What a tutorial step tells the player as it begins: its title and description, the tablet drawing the reaper shows
/// with them, and the hint button that pulses on the left or on the right (none when both texts are empty).
/// </summary>
[System.Serializable]
public class TutorialStep
{
	public string title;
	public string description;
	public TutorialStepImage image;
	public string leftButtonText;
	public string rightButtonText;
}

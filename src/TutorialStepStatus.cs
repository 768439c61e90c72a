/// <summary>
/// Lists tutorial step outcomes: None (0), Success (1) or Fail (2).
/// </summary>
public enum TutorialStepStatus
{
    None,
    Success,
    Fail
}

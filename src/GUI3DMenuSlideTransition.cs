using UnityEngine;

/// <summary>
/// A sliding menu: besides its intro and outro it expands by ExpandOffset (Expanding, then Expanded) and folds back
/// (Intro, then Show) each time ToggleExpanded is called.
/// </summary>
public class GUI3DMenuSlideTransition : GUI3DTransition
{
	public Vector3 ExpandOffset = Vector3.zero;

	private float expansion;

	public void ToggleExpanded()
	{
		if (CurrentState == States.Expanded || CurrentState == States.Expanding)
		{
			Begin(States.Intro);
		}
		else
		{
			Begin(States.Expanding);
		}
	}

	protected override bool Step(float step)
	{
		if (CurrentState == States.Expanding)
		{
			expansion = Mathf.Min(1f, expansion + step);
			return expansion >= 1f;
		}
		if (CurrentState == States.Intro && expansion > 0f)
		{
			expansion = Mathf.Max(0f, expansion - step);
			return expansion <= 0f && base.Step(step);
		}
		return base.Step(step);
	}

	protected override States EndState(States running)
	{
		return running == States.Expanding ? States.Expanded : base.EndState(running);
	}

	protected override void ApplyPose()
	{
		transform.localPosition = shownPosition + HideOffset * (1f - progress) + ExpandOffset * expansion;
	}
}

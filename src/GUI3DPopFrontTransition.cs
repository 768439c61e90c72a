/// <summary>
/// A transition that pops the object to the front: it grows from nothing to its size, and shrinks away again.
/// </summary>
public class GUI3DPopFrontTransition : GUI3DTransition
{
	protected override void ApplyPose()
	{
		transform.localScale = shownScale * progress;
	}
}

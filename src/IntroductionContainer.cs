/*
 * Every frame, in edit mode as well as play, copies the assigned segment's world position and
 * rotation onto this object. If no segment is assigned, it leaves the object where it is.
 */
using UnityEngine;

[ExecuteInEditMode]
public class IntroductionContainer : MonoBehaviour 
{
	public Transform introductionSegmentTransform;

	public void Update () 
	{
		if(introductionSegmentTransform)
		{
			transform.position = introductionSegmentTransform.position;
			transform.rotation = introductionSegmentTransform.rotation;
		}
	}
}

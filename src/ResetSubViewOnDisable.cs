/*
 * Each time this object is enabled, it puts the linked subsection back to its To view.
 */
using UnityEngine;

public class ResetSubViewOnDisable : MonoBehaviour
{
	public SubsectionBackButtonEnabler SubSection;
	
    private void OnEnable()
    {
		if (SubSection!=null)
			SubSection.ResetView();
	}
}

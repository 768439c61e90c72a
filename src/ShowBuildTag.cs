using UnityEngine;

public class ShowBuildTag : MonoBehaviour 
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update () {
		// Polls each frame until the active platform's name contains the tag, then shows that name
		// once and removes this script.
		if (Social.Active != null && Social.Active.ToString().IndexOf("Scoreloop") >= 0) {
			GUIText buildTag = (GUIText)GetComponent("GUIText");
			if (buildTag != null) {
				buildTag.text = Social.Active.ToString();
			}
			Destroy(this);
		}
	}
}

/*
 * Puts the local user's image on this object's material and starts authentication; when it
 * completes, each object tagged UserLogin gets a welcome or failure text on its TextMesh and on
 * its GUIText, either of which may be absent.
 */
using UnityEngine;

public class ShowUserImage : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		gameObject.renderer.material.mainTexture = Social.Active.localUser.image;
		Social.Active.Authenticate(Social.Active.localUser, result => {
			foreach(GameObject sign in GameObject.FindGameObjectsWithTag("UserLogin")) {
				TextMesh mesh = (TextMesh)sign.GetComponent(typeof(TextMesh));
				if (mesh != null) {
					mesh.text = result ? "Welcome back:\n" + Social.Active.localUser.userName : "Authentication failed!";
				}
				GUIText userTexts = (GUIText)sign.GetComponent(typeof(GUIText));
				if (userTexts != null) {
					userTexts.text = result ? "We meet again, " + Social.Active.localUser.userName : "Authentication failed!";
				}
			}
		});
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}

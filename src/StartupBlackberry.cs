/*
 * Declares a startup component with a static social-platform field and an Awake hook.
 */
using UnityEngine;

public class StartupBlackberry : MonoBehaviour {

	static UnityEngine.SocialPlatforms.ISocialPlatform platform =null;


	void Awake()
	{	
	}
}

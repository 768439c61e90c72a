using UnityEngine;

namespace Host
{
	/// <summary>
	/// Builds each scene the game loads by name, in code: the objects the scripts find and the inspector fields they read.
	/// </summary>
	public static class Scenes
	{
		public static void RegisterAll()
		{
			Application.RegisterScene("Startup", Startup);
			Application.RegisterScene("SocialDemo", SocialDemo);
		}

		private static void Startup()
		{
			GameObject startup = new GameObject("Startup");
			startup.AddComponent<global::Startup>();
			startup.AddComponent<Locale>();
			// The platform SDKs start with the first scene (the Android build's start-up objects).
			GameObject sdks = new GameObject("SDKs");
			sdks.AddComponent<StartupAndroid>();
			sdks.AddComponent<UmengEx>();
			sdks.AddComponent<ChromeUserName>();
		}

		/// <summary>The sign-in demo (not loaded by the game): a picture that shows the user's image, and a sign that greets them.</summary>
		private static void SocialDemo()
		{
			GameObject picture = new GameObject("UserImage");
			picture.AddComponent<MeshRenderer>();
			picture.AddComponent<ShowUserImage>();
			GameObject sign = new GameObject("UserLoginSign");
			sign.tag = "UserLogin";
			sign.AddComponent<TextMesh>();
			sign.AddComponent<GUIText>();
		}
	}
}

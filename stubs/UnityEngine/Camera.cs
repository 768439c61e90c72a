// Stand-in for Unity's Camera: view settings, Camera.main and a simple perspective ViewportToWorldPoint. Nothing is rendered.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public Color backgroundColor = new Color(49f / 255f, 77f / 255f, 121f / 255f, 5f / 255f);
		private float[] cullDistances = new float[32];

		public float[] layerCullDistances
		{
			get { return (float[])cullDistances.Clone(); }
			set { cullDistances = (float[])value.Clone(); }
		}

		// The first enabled camera on an active object tagged "MainCamera", else the first camera in the scene.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return Object.FindObjectOfType<Camera>();
			}
		}

		// Viewport x and y run 0..1 across the screen; z is the distance in front of the camera.
		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float halfHeight = position.z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float halfWidth = halfHeight * Screen.width / Screen.height;
			Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
			return transform.position + transform.rotation * local;
		}
	}
}

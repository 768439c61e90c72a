// Stand-in for the MOGA gamepad wrapper (PowerA's MOGA controller SDK): no MOGA pad is ever connected, so every stick reads 0 and
// no button is down. It sits in the scene like the real wrapper (found, as MonoBehaviorSingleton does).
public class MogaInput : MonoBehaviorSingleton<MogaInput>
{
	public bool IsConnected() { return false; }
	public float GetAxisX() { return 0f; }
	public float GetAxisY() { return 0f; }
	public bool GetButtonADown() { return false; }
	public bool GetButtonB() { return false; }
	public bool GetButtonBDown() { return false; }
	public bool GetButtonSelectDown() { return false; }
	public bool GetButtonStartDown() { return false; }
	public bool GetDPadLeft() { return false; }
	public bool GetDPadRight() { return false; }
	public bool GetDPadUp() { return false; }
	public bool GetDPadDown() { return false; }
}

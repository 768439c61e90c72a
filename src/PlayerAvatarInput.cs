using UnityEngine;

/// <summary>
/// The player's controls. Touch: a finger on the right half of the screen holds jump, one on the
/// left half holds the brake, a quick vertical swipe drops the vehicle; tilting steers. Keys and
/// pad: Space or button 0 jump, Down arrow or button 1 brake, Up arrow swipe, the Horizontal axis
/// and the Left/Right arrows steer.
/// </summary>
public class PlayerAvatarInput : AvatarInput
{
	private const float TILT_FACTOR = 2.5f;
	private const float SLALOM_STEER = 0.5f;
	private const float SWIPE_FRACTION = 0.08f;

	public override void UpdateInput(Avatar avatar)
	{
		bool jump = Input.GetKey(KeyCode.Space) || Input.GetKey(KeyCode.JoystickButton0);
		bool brake = Input.GetKey(KeyCode.DownArrow) || Input.GetKey(KeyCode.JoystickButton1);
		bool swipe = Input.GetKeyDown(KeyCode.UpArrow);

		float steer = Input.GetAxis("Horizontal") + Input.acceleration.x * TILT_FACTOR;
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			steer -= 1f;
		}
		if (Input.GetKey(KeyCode.RightArrow))
		{
			steer += 1f;
		}

		float half = Screen.width * 0.5f;
		for (int i = 0; i < Input.touchCount; i++)
		{
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
			{
				continue;
			}
			if (Mathf.Abs(touch.deltaPosition.y) > Screen.height * SWIPE_FRACTION)
			{
				swipe = true;
			}
			else if (touch.position.x >= half)
			{
				jump = true;
			}
			else
			{
				brake = true;
			}
		}
		if (Input.touchCount == 0 && Input.GetMouseButton(0))
		{
			if (Input.mousePosition.x >= half)
			{
				jump = true;
			}
			else
			{
				brake = true;
			}
		}

		SetJump(jump, Time.time);
		HorizontalRotation = Mathf.Clamp(steer, -1f, 1f);
		Brake = brake;
		BrakeSlalom = brake && Mathf.Abs(HorizontalRotation) >= SLALOM_STEER;
		Swipe = swipe;
	}
}

/*
 * Plays a short looping picture sequence next to a tutorial description. Show picks the frame list
 * for a TutorialStepImage by its numeric value. Update then advances through the list in real
 * time, swaps between the idle, tap and adrenaline-bar images, and eases the rotation of the idle
 * and tap images toward the next frame. A tilde image blinks, and a tap-to-continue prompt appears
 * three seconds after Show. Using realtimeSinceStartup keeps all of this running when
 * Time.timeScale is zero.
 */
using UnityEngine;

public class TutorialReaperGUI : MonoBehaviorSingletonGUI3D<TutorialReaperGUI>
{
	private const float TIME_BETWEEN_FRAMES = 0.75f;
	private const int TILDE_BLINK_RATE = 5;
	private const float TAP_TO_CONTINUE_SHOW_TIME = 3f;
	
	private enum ImageId
	{
		Idle,
		Tap,
		AdrenalineBar,
	} // ImageId
	
	private struct ImageFrame
	{
		public ImageId id;
		public float rotation;
		public float scaleX;
		public float scaleY;
		public float time;
		
		public ImageFrame (ImageId id, float rotation, float scaleX, float scaleY, float time)
		{
			this.id = id;
			this.rotation = rotation;
			this.scaleX = scaleX;
			this.scaleY = scaleY;
			this.time = time;
		}
		
		/// <summary>
		/// Frames built without a time last TIME_BETWEEN_FRAMES, which is 0.75 s. The two-argument
		/// form also keeps unit scale.
		/// </summary>
		public ImageFrame (ImageId id, float rotation, float scaleX, float scaleY)
			: this(id, rotation, scaleX, scaleY, TIME_BETWEEN_FRAMES)
		{
		}
		
		public ImageFrame (ImageId id, float rotation)
			: this(id, rotation, 1f, 1f, TIME_BETWEEN_FRAMES)
		{
		}
	} // ImageFrame
	
	public GUI3DText descriptionText;
	public GUI3DTransition transition;
	public Transform tildeImage;
	public Transform ipadIdleImage;
	public Transform ipadTapImage;
	public Transform grimmyImage;
	public Transform adrenalineBarImage;
	public GUI3DTransition tapToContinueTransition;
	
	private float lastTildeTime;
	private float showTime;
	private int frameOffset;
	private float frameTime;
	/// <summary>
	/// Null until the first Show, which keeps Update from animating before then.
	/// </summary>
	private ImageFrame[] frames;
	private ImageFrame currentFrame;
	/// <summary>
	/// How long the current frame stays on screen. The value is taken from the following frame's
	/// time and clamped to at least 0.01 s.
	/// </summary>
	private float frameDuration;
	
	// one entry per tutorial step image
	private ImageFrame[][] framesTutorialStepImage = new ImageFrame[][]
	{
		new ImageFrame[0],
		new ImageFrame[]
		{
			new ImageFrame(ImageId.Idle, -20f),
			new ImageFrame(ImageId.Idle, 0f),
			new ImageFrame(ImageId.Idle, 20f),
			new ImageFrame(ImageId.Idle, 0f),
		},
		new ImageFrame[]
		{
			new ImageFrame(ImageId.Idle, 0f, -1f, 1f),
			new ImageFrame(ImageId.Tap, 0f, -1f, 1f),
		},
		new ImageFrame[]
		{
			new ImageFrame(ImageId.Idle, 0f),
			new ImageFrame(ImageId.Tap, 0f),
		},
		new ImageFrame[]
		{
			new ImageFrame(ImageId.Idle, 0f, -1f, 1f, 0.35f),
			new ImageFrame(ImageId.Idle, 0f, -1f, 1f, 0.35f),
			new ImageFrame(ImageId.Tap, -5f, -1f, 1f, 0.175f),
			new ImageFrame(ImageId.Idle, -20f, -1f, 1f, 0.525f),
			new ImageFrame(ImageId.Idle, -10f, -1f, 1f, 0.35f),
		},
		new ImageFrame[]
		{
			new ImageFrame(ImageId.Idle, 0f),
			new ImageFrame(ImageId.Tap, 0f),
			new ImageFrame(ImageId.Tap, 0f),
		},
		new ImageFrame[]
		{
			new ImageFrame(ImageId.AdrenalineBar, 273.5f),
		},
	};
	
	// ------------------------------------------------------------------------
	
	public void Show (string description, TutorialStepImage image)
	{
		this.frameTime = Time.realtimeSinceStartup;
		this.frameOffset = 0;
		// The enum value indexes the frame table directly, so the enum's order must match the
		// table. Index 0 is an empty list, which shows grimmyImage alone.
		this.frames = this.framesTutorialStepImage[(int)image];
		this.descriptionText.Text = description;
		this.transition.StartIntroTransition();
		this.tapToContinueTransition.Reset();
		this.showTime = Time.realtimeSinceStartup;
		// Called right away so the first frame shows at once and frameDuration is set before
		// Update compares against it.
		UpdateImage();
	} // Show()
	
	public void Update ()
	{
		if (this.frames != null)
		{
			if (Time.realtimeSinceStartup > this.frameTime + this.frameDuration)
			{
				UpdateImage();
				this.frameTime = Time.realtimeSinceStartup;
			}
			UpdateImageInterpolation();
		}
		
		UpdateTilde();
		
		if (Time.realtimeSinceStartup > this.showTime + TAP_TO_CONTINUE_SHOW_TIME)
		{
			this.tapToContinueTransition.StartIntroTransition();
		}
	} // Update()
	
	private void UpdateTilde ()
	{
		if (Time.realtimeSinceStartup > this.lastTildeTime + 0.2f)
		{
			this.lastTildeTime = Time.realtimeSinceStartup;
			if (this.tildeImage.gameObject.activeSelf)
			{
				this.tildeImage.gameObject.SetActive(false);
			}
			else
			{
				this.tildeImage.gameObject.SetActive(true);
			}
		}
	} // UpdateTilde()
	
	private void UpdateImage ()
	{
		if (this.frames.Length == 0)
		{
			this.ipadIdleImage.gameObject.SetActive(false);
			this.ipadTapImage.gameObject.SetActive(false);
			this.adrenalineBarImage.gameObject.SetActive(false);
			this.grimmyImage.gameObject.SetActive(true);
			return;
		}
		
		this.grimmyImage.gameObject.SetActive(false);
		// The frame at frameOffset is shown and the offset then moves on, so between calls
		// frameOffset points at the next frame.
		this.currentFrame = this.frames[this.frameOffset];
		
		Transform image = null;
		switch (this.currentFrame.id)
		{
		case ImageId.Idle:
			this.adrenalineBarImage.gameObject.SetActive(false);
			this.ipadTapImage.gameObject.SetActive(false);
			this.ipadIdleImage.gameObject.SetActive(true);
			image = this.ipadIdleImage;
			break;
		case ImageId.Tap:
			this.adrenalineBarImage.gameObject.SetActive(false);
			this.ipadTapImage.gameObject.SetActive(true);
			this.ipadIdleImage.gameObject.SetActive(false);
			image = this.ipadTapImage;
			break;
		case ImageId.AdrenalineBar:
			this.adrenalineBarImage.gameObject.SetActive(true);
			this.ipadTapImage.gameObject.SetActive(false);
			this.ipadIdleImage.gameObject.SetActive(false);
			image = this.adrenalineBarImage;
			break;
		}
		
		image.localRotation = Quaternion.Euler(0f, 0f, this.currentFrame.rotation);
		image.localScale = new Vector3(this.currentFrame.scaleX, this.currentFrame.scaleY, 1f);
		
		// In the five-frame list, the 0.175 s tap frame stays up for 0.525 s, the time of the
		// frame after it, because the duration is read after the offset advances.
		this.frameOffset = (this.frameOffset + 1) % this.frames.Length;
		this.frameDuration = this.frames[this.frameOffset].time;
		if (this.frameDuration < 0.01f)
		{
			this.frameDuration = 0.01f;
		}
	} // UpdateImage()
	
	private void UpdateImageInterpolation ()
	{
		if (this.frames.Length == 0)
			return;
		
		// Lerp clamps t to the range 0 to 1, so the angle holds at the next frame's value once the
		// duration has passed. Going from -20 to 0 over 0.75 s, it reads -10 at 0.375 s.
		float t = (Time.realtimeSinceStartup - this.frameTime) / this.frameDuration;
		ImageFrame nextFrame = this.frames[this.frameOffset];
		float rotation = Mathf.Lerp(this.currentFrame.rotation, nextFrame.rotation, t);
		// Only the idle and tap images are rotated here; the adrenaline bar keeps the angle set in
		// UpdateImage.
		this.ipadTapImage.localRotation = this.ipadIdleImage.localRotation = Quaternion.Euler(0f, 0f, rotation);
	} // UpdateImageInterpolation()
	
	public void Hide ()
	{
		this.transition.StartOutroTransition();
	} // Hide()
	
} // TutorialReaperGUI

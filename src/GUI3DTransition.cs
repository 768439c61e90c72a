using UnityEngine;

/// <summary>
/// Brings a GUI object in (intro) and takes it out (outro) over Duration seconds of GUI time: hidden, it sits HideOffset away
/// from where it was placed. Idle is the hidden pose before any intro (Reset goes back to it); Show and Hide are the ends of
/// the intro and the outro. TransitionStartEvent comes once the new state is set, TransitionEndEvent when an end is reached.
/// </summary>
public class GUI3DTransition : MonoBehaviour
{
	public enum States
	{
		Idle,
		Intro,
		Show,
		Outro,
		Hide,
		Expanding,
		Expanded
	}

	public delegate void OnTransitionStartEvent(GUI3DOnTransitionStartEvent evt);

	public delegate void OnTransitionEndEvent(GUI3DOnTransitionEndEvent evt);

	public event OnTransitionStartEvent TransitionStartEvent;

	public event OnTransitionEndEvent TransitionEndEvent;

	/// <summary>
	/// A transition that is not enabled does not start.
	/// </summary>
	public bool Enabled = true;

	/// <summary>
	/// Plays the intro each time the object is enabled.
	/// </summary>
	public bool StartOnEnable = true;

	public float Duration = 0.25f;

	public Vector3 HideOffset = Vector3.zero;

	/// <summary>
	/// Once shown, it goes out again by itself after this many seconds of GUI time (a notice); 0 keeps it shown.
	/// </summary>
	public float StayTime;

	private float shownTime;
	private States state = States.Idle;
	private bool running;
	private bool posed;

	/// <summary>
	/// 0 is the hidden pose, 1 the shown one.
	/// </summary>
	protected float progress;

	protected Vector3 shownPosition;
	protected Vector3 shownScale;

	public States CurrentState
	{
		get { return state; }
		protected set { state = value; }
	}

	/// <summary>
	/// It starts in the hidden pose, Idle.
	/// </summary>
	private void Awake()
	{
		TakePose();
		ApplyPose();
	}

	private void OnEnable()
	{
		if (Enabled && StartOnEnable)
		{
			StartIntroTransition();
		}
	}

	/// <summary>
	/// One that starts on enable starts afresh the next time.
	/// </summary>
	private void OnDisable()
	{
		if (StartOnEnable)
		{
			Reset();
		}
	}

	private void TakePose()
	{
		if (!posed)
		{
			posed = true;
			shownPosition = transform.localPosition;
			shownScale = transform.localScale;
		}
	}

	/// <summary>
	/// Does nothing while the intro plays or is done.
	/// </summary>
	public void StartIntroTransition()
	{
		if (state != States.Intro && state != States.Show)
		{
			Begin(States.Intro);
		}
	}

	/// <summary>
	/// From the hidden pose again when restart is set, even while the intro plays or is done.
	/// </summary>
	public void StartIntroTransition(bool restart)
	{
		if (restart)
		{
			Reset();
		}
		StartIntroTransition();
	}

	/// <summary>
	/// Does nothing while the outro plays or is done.
	/// </summary>
	public void StartOutroTransition()
	{
		if (state != States.Outro && state != States.Hide)
		{
			Begin(States.Outro);
		}
	}

	/// <summary>
	/// Plays the intro from the hidden pose.
	/// </summary>
	public void StartTransition()
	{
		Reset();
		StartIntroTransition();
	}

	/// <summary>
	/// Stops and goes back to the hidden pose, Idle.
	/// </summary>
	public void Reset()
	{
		TakePose();
		running = false;
		progress = 0f;
		state = States.Idle;
		ApplyPose();
	}

	protected void Begin(States newState)
	{
		if (!Enabled)
			return;
		TakePose();
		state = newState;
		running = true;
		shownTime = 0f;
		if (TransitionStartEvent != null)
			TransitionStartEvent(new GUI3DOnTransitionStartEvent(this));
	}

	private void Update()
	{
		if (!running)
		{
			if (StayTime > 0f && state == States.Show && (shownTime += MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime) >= StayTime)
				StartOutroTransition();
			return;
		}
		float step = Duration > 0f ? MonoBehaviorSingleton<GUI3DManager>.Instance.DeltaTime / Duration : 1f;
		bool done = Step(step);
		ApplyPose();
		if (done)
		{
			running = false;
			state = EndState(state);
			if (TransitionEndEvent != null)
				TransitionEndEvent(new GUI3DOnTransitionEndEvent(this));
		}
	}

	/// <summary>
	/// Moves the pose on by one step of the running state; true when the state's end is reached.
	/// </summary>
	protected virtual bool Step(float step)
	{
		if (state == States.Outro)
		{
			progress = Mathf.Max(0f, progress - step);
			return progress <= 0f;
		}
		progress = Mathf.Min(1f, progress + step);
		return progress >= 1f;
	}

	protected virtual States EndState(States running)
	{
		return running == States.Outro ? States.Hide : States.Show;
	}

	protected virtual void ApplyPose()
	{
		transform.localPosition = shownPosition + HideOffset * (1f - progress);
	}
}

using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The GUI's screen flow: named states, each showing some screens (GUI3D children of the GUI3DManager, by name), and named
/// transitions from a state (or from any state, when From is empty) to another state, or to a scene. A transition hides the
/// screens the new state does not show (their outros play), then changes the state (OnChangeState) and shows the new
/// state's screens (their intros play); a scene transition hides the screens (with HideGUI), fades out (with FadeOut) and
/// loads the scene. One transition runs at a time: another one asked for meanwhile waits its turn when queued, and is
/// dropped otherwise.
/// </summary>
public class GUI3DTransitionManager : MonoBehaviour
{
	[Serializable]
	public class State
	{
		public string Name;
		public string[] GUIs = new string[0];
	}

	[Serializable]
	public class Transition
	{
		public string From = "";
		public string Name;
		public string To;
		public string Scene;
		public bool HideGUI = true;
		public bool FadeOut;
	}

	public delegate void OnTransitionExecEnd(bool res);

	public event Action<string> OnChangeState;

	/// <summary>
	/// The state the GUI starts in.
	/// </summary>
	public string StartState = "";

	public List<State> States = new List<State>();

	public List<Transition> Transitions = new List<Transition>();

	private class Request
	{
		public string Name;
		public OnTransitionExecEnd Callback;
	}

	private enum Phase
	{
		None,
		Hiding,
		Fading,
		Showing
	}

	private readonly Queue<Request> queue = new Queue<Request>();
	private Transition running;
	private OnTransitionExecEnd runningCallback;
	private Phase phase = Phase.None;
	private readonly List<GUI3D> waitingFor = new List<GUI3D>();

	public string CurrentState { get; private set; }

	public bool ExecutingTransition
	{
		get { return running != null; }
	}

	/// <summary>
	/// The first screen of the current state.
	/// </summary>
	public string ActiveGUI
	{
		get
		{
			State state = FindState(CurrentState);
			return state != null && state.GUIs.Length > 0 ? state.GUIs[0] : string.Empty;
		}
	}

	private void Awake()
	{
		if (CurrentState == null)
			CurrentState = string.Empty;
	}

	private void Start()
	{
		if (!string.IsNullOrEmpty(StartState) && CurrentState.Length == 0)
		{
			EnterState(StartState);
		}
	}

	public void AddLoadSceneTransition(string from, string name, bool hideGUI, string scene, bool fadeOut, bool unloadAssets, bool collectGarbage)
	{
		Transition t = new Transition();
		t.From = from;
		t.Name = name;
		t.Scene = scene;
		t.HideGUI = hideGUI;
		t.FadeOut = fadeOut;
		Transitions.Add(t);
	}

	public void ExecuteTransition(string name)
	{
		ExecuteTransition(name, null, false);
	}

	public void ExecuteTransition(string name, bool enqueue)
	{
		ExecuteTransition(name, null, enqueue);
	}

	public void ExecuteTransition(string name, OnTransitionExecEnd callback, bool enqueue)
	{
		if (running != null)
		{
			if (enqueue)
			{
				Request r = new Request();
				r.Name = name;
				r.Callback = callback;
				queue.Enqueue(r);
			}
			else
			{
				Debug.LogWarning("Transition '" + name + "' dropped: '" + running.Name + "' is running");
				if (callback != null)
					callback(false);
			}
			return;
		}
		Transition t = FindTransition(name);
		if (t == null)
		{
			Debug.LogWarning("No transition '" + name + "' from state '" + CurrentState + "'");
			if (callback != null)
				callback(false);
			RunQueued();
			return;
		}
		running = t;
		runningCallback = callback;
		phase = Phase.Hiding;
		waitingFor.Clear();
		State to = t.Scene == null || t.Scene.Length == 0 ? FindState(t.To) : null;
		foreach (GUI3D gui in ShownGUIs())
		{
			if (to == null ? t.HideGUI : Array.IndexOf(to.GUIs, gui.name) < 0)
			{
				gui.Hide();
				waitingFor.Add(gui);
			}
		}
		Step();
	}

	private void Update()
	{
		if (running != null)
		{
			Step();
		}
	}

	private void Step()
	{
		if (phase == Phase.Hiding)
		{
			foreach (GUI3D gui in waitingFor)
			{
				if (gui != null && gui.gameObject.activeSelf && !gui.IsShowing)
					return;
			}
			waitingFor.Clear();
			if (!string.IsNullOrEmpty(running.Scene))
			{
				if (running.FadeOut)
				{
					phase = Phase.Fading;
					CameraFade.Instance.alphaColor = Color.black;
					CameraFade.Instance.FadeOut(0.3f, LoadScene);
				}
				else
				{
					LoadScene();
				}
				return;
			}
			EnterState(running.To);
			phase = Phase.Showing;
		}
		if (phase == Phase.Showing)
		{
			foreach (GUI3D gui in waitingFor)
			{
				if (gui != null && gui.IsTransitioning())
					return;
			}
			Finish(true);
		}
	}

	private void LoadScene()
	{
		string scene = running.Scene;
		Finish(true);
		Loader.LoadLevel(scene);
	}

	private void Finish(bool res)
	{
		OnTransitionExecEnd callback = runningCallback;
		running = null;
		runningCallback = null;
		phase = Phase.None;
		waitingFor.Clear();
		if (callback != null)
			callback(res);
		RunQueued();
	}

	private void RunQueued()
	{
		if (running == null && queue.Count > 0)
		{
			Request r = queue.Dequeue();
			ExecuteTransition(r.Name, r.Callback, false);
		}
	}

	private void EnterState(string name)
	{
		CurrentState = name;
		State state = FindState(name);
		if (OnChangeState != null)
			OnChangeState(name);
		waitingFor.Clear();
		if (state == null)
			return;
		GUI3DManager manager = GetComponent<GUI3DManager>();
		foreach (string guiName in state.GUIs)
		{
			GUI3D gui = manager != null ? manager.GetGUI(guiName) : null;
			if (gui == null)
			{
				Debug.LogError("Missing GUI '" + guiName + "' of state '" + name + "'");
				continue;
			}
			if (!gui.IsShowing)
			{
				gui.Show();
				waitingFor.Add(gui);
			}
		}
	}

	private List<GUI3D> ShownGUIs()
	{
		List<GUI3D> shown = new List<GUI3D>();
		GUI3DManager manager = GetComponent<GUI3DManager>();
		State state = FindState(CurrentState);
		if (manager == null || state == null)
			return shown;
		foreach (string guiName in state.GUIs)
		{
			GUI3D gui = manager.GetGUI(guiName);
			if (gui != null && gui.IsShowing)
				shown.Add(gui);
		}
		return shown;
	}

	private State FindState(string name)
	{
		foreach (State s in States)
		{
			if (s.Name == name)
				return s;
		}
		return null;
	}

	private Transition FindTransition(string name)
	{
		Transition any = null;
		foreach (Transition t in Transitions)
		{
			if (t.Name != name)
				continue;
			if (t.From == CurrentState)
				return t;
			if (string.IsNullOrEmpty(t.From) && any == null)
				any = t;
		}
		return any;
	}
}

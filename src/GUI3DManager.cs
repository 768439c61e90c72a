using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The root of the GUI: its children are the screens (GUI3D) and the popup manager; the transition manager and the pad
/// controller sit beside it. It keeps the GUI's clock (DeltaTime, real time, so menus move while the game is paused) and
/// routes the pointer (the first touch, else the mouse) to the interactive object under it: only the open popup's objects
/// while a popup is open, else those of the screens that show; none while a transition runs. The GUI's units are screen
/// pixels, so the object under the pointer is the one whose rectangle (RealPosition, Size) holds it, the nearest in z first.
/// </summary>
public class GUI3DManager : MonoBehaviorSingleton<GUI3DManager>
{
	private float lastTime = -1f;
	private IGUI3DInteractiveObject pressedObject;
	private IGUI3DInteractiveObject overObject;
	private Vector3 lastPointer;

	public float DeltaTime { get; private set; }

	public GUI3DTransitionManager TransitionManager
	{
		get { return GetComponent<GUI3DTransitionManager>(); }
	}

	/// <summary>
	/// Registers the GUI's singletons, those on screens not shown yet too.
	/// </summary>
	protected override void Initialize()
	{
		foreach (IGUI3DInit init in GetComponentsInChildren<IGUI3DInit>(true))
		{
			init.GUI3DInit();
		}
	}

	protected override void Destroy()
	{
		foreach (IGUI3DInit init in GetComponentsInChildren<IGUI3DInit>(true))
		{
			init.GUI3DDestroy();
		}
	}

	public void ExecuteTransition(string name)
	{
		TransitionManager.ExecuteTransition(name, null, false);
	}

	/// <summary>
	/// With enqueue, a transition asked for while another runs waits its turn instead of being dropped.
	/// </summary>
	public void ExecuteTransition(string name, bool enqueue)
	{
		TransitionManager.ExecuteTransition(name, null, enqueue);
	}

	public void ExecuteTransition(string name, GUI3DTransitionManager.OnTransitionExecEnd callback, bool enqueue)
	{
		TransitionManager.ExecuteTransition(name, callback, enqueue);
	}

	/// <summary>
	/// The screen with that name, shown or not.
	/// </summary>
	public GUI3D GetGUI(string name)
	{
		foreach (GUI3D gui in GetComponentsInChildren<GUI3D>(true))
		{
			if (gui.name == name && !(gui is GUI3DPopup))
				return gui;
		}
		return null;
	}

	public bool IsActive(string name)
	{
		GUI3D gui = GetGUI(name);
		return gui != null && gui.IsShowing;
	}

	/// <summary>
	/// Shows a screen outside the states' flow.
	/// </summary>
	public GUI3D Activate(string name)
	{
		GUI3D gui = GetGUI(name);
		if (gui != null)
			gui.Show();
		return gui;
	}

	private void Update()
	{
		float now = Time.realtimeSinceStartup;
		DeltaTime = lastTime < 0f ? 0f : now - lastTime;
		lastTime = now;

		Vector3 pointer;
		bool down, held, up;
		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			pointer = touch.position;
			down = touch.phase == TouchPhase.Began;
			up = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
			held = !up;
		}
		else
		{
			pointer = Input.mousePosition;
			down = Input.GetMouseButtonDown(0);
			up = Input.GetMouseButtonUp(0);
			held = Input.GetMouseButton(0);
		}
		RoutePointer(pointer, down, held, up);
	}

	private void RoutePointer(Vector3 pointer, bool down, bool held, bool up)
	{
		GUI3DTransitionManager transitions = TransitionManager;
		IGUI3DInteractiveObject hit = transitions != null && transitions.ExecutingTransition ? null : ObjectAt(pointer);
		if (hit != overObject)
		{
			if (overObject != null)
				overObject.OnMouseOut();
			if (hit != null)
				hit.OnMouseIn();
			overObject = hit;
		}
		if (down && hit != null)
		{
			pressedObject = hit;
			lastPointer = pointer;
			hit.OnPress(pointer);
		}
		else if (held && pressedObject != null && pointer != lastPointer)
		{
			if (pressedObject.IsDraggeable())
				pressedObject.OnDrag(pointer - lastPointer);
			lastPointer = pointer;
		}
		if (up && pressedObject != null)
		{
			IGUI3DInteractiveObject pressed = pressedObject;
			pressedObject = null;
			if (pressed == hit)
			{
				pressed.OnRelease();
				pressed.OnClick(pointer);
			}
			else
			{
				pressed.OnCancelDrag();
			}
		}
	}

	private IGUI3DInteractiveObject ObjectAt(Vector3 pointer)
	{
		List<IGUI3DInteractiveObject> candidates = new List<IGUI3DInteractiveObject>();
		GUI3DPopupManager popups = GUI3DPopupManager.Instance;
		if (popups != null && popups.CurrentPopup != null)
		{
			candidates.AddRange(popups.GetInteractiveControls());
		}
		else
		{
			foreach (GUI3D gui in GetComponentsInChildren<GUI3D>())
			{
				if (gui.IsShowing && !(gui is GUI3DPopupManager) && !(gui is GUI3DPopup))
					candidates.AddRange(gui.GetInteractiveControls());
			}
		}
		IGUI3DInteractiveObject found = null;
		float foundZ = 0f;
		foreach (IGUI3DInteractiveObject o in candidates)
		{
			if (!o.CheckEventsEnabled())
				continue;
			Vector3 position = o.RealPosition();
			Vector3 size = o.Size();
			if (Mathf.Abs(pointer.x - position.x) <= size.x * 0.5f && Mathf.Abs(pointer.y - position.y) <= size.y * 0.5f && size.x > 0f && size.y > 0f)
			{
				if (found == null || position.z < foundZ)
				{
					found = o;
					foundZ = position.z;
				}
			}
		}
		return found;
	}
}

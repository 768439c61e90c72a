using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen of the GUI, a child of the GUI3DManager, shown and hidden by the transition manager. Show activates it
/// (its transitions that start on enable play their intro) and sends "GUI3DOnActivate"; Hide plays the outros of its
/// transitions, then deactivates it and sends "GUI3DOnDeactivate".
/// </summary>
public class GUI3D : GUI3DPanel
{
	public delegate void OnRefresh(GUI3D gui);

	/// <summary>
	/// Sent when the screen's controls have changed.
	/// </summary>
	public event OnRefresh OnRefreshEvent;

	private readonly Dictionary<string, Action<GUI3DEvent>> listeners = new Dictionary<string, Action<GUI3DEvent>>();
	private int hidingTransitions;

	public bool IsShowing { get; private set; }

	/// <summary>
	/// True while the screen is going away: its outros still play.
	/// </summary>
	public bool IsHiding { get; private set; }

	public void AddListener(Action<GUI3DEvent> listener, string eventName)
	{
		Action<GUI3DEvent> current;
		listeners.TryGetValue(eventName, out current);
		listeners[eventName] = current + listener;
	}

	/// <summary>
	/// Screens tell their listeners when they come and go; popups do not, their manager speaks for them.
	/// </summary>
	protected virtual bool SendsScreenEvents
	{
		get { return true; }
	}

	protected void Send(string eventName)
	{
		if (!SendsScreenEvents)
			return;
		Action<GUI3DEvent> listener;
		if (listeners.TryGetValue(eventName, out listener) && listener != null)
		{
			listener(new GUI3DEvent(this));
		}
	}

	public void Refresh()
	{
		if (OnRefreshEvent != null)
		{
			OnRefreshEvent(this);
		}
	}

	/// <summary>
	/// The interactive objects that are on the screen now (active and visible), those of screens inside it left out.
	/// </summary>
	public virtual List<IGUI3DInteractiveObject> GetInteractiveControls()
	{
		List<IGUI3DInteractiveObject> controls = new List<IGUI3DInteractiveObject>();
		foreach (GUI3DInteractiveObject o in GetComponentsInChildren<GUI3DInteractiveObject>())
		{
			if (o.IsVisible() && OwnerOf(o.transform) == this)
			{
				controls.Add(o);
			}
		}
		return controls;
	}

	private static GUI3D OwnerOf(Transform t)
	{
		for (; t != null; t = t.parent)
		{
			GUI3D gui = t.GetComponent<GUI3D>();
			if (gui != null)
				return gui;
		}
		return null;
	}

	/// <summary>
	/// Whether a transition of the screen still plays its intro or outro.
	/// </summary>
	public bool IsTransitioning()
	{
		foreach (GUI3DTransition t in GetComponentsInChildren<GUI3DTransition>())
		{
			if (t.Enabled && (t.CurrentState == GUI3DTransition.States.Intro || t.CurrentState == GUI3DTransition.States.Outro))
				return true;
		}
		return false;
	}

	public void Show()
	{
		if (IsShowing && !IsHiding)
			return;
		IsHiding = false;
		IsShowing = true;
		if (gameObject.activeSelf)
		{
			// Called back while going away: the intros play again.
			foreach (GUI3DTransition t in GetComponentsInChildren<GUI3DTransition>())
			{
				t.TransitionEndEvent -= OnHideTransitionEnd;
				if (t.Enabled && t.StartOnEnable)
					t.StartIntroTransition();
			}
		}
		else
		{
			gameObject.SetActive(true);
		}
		Send("GUI3DOnActivate");
	}

	public void Hide()
	{
		if (!IsShowing || IsHiding)
			return;
		IsShowing = false;
		IsHiding = true;
		hidingTransitions = 0;
		foreach (GUI3DTransition t in GetComponentsInChildren<GUI3DTransition>())
		{
			if (t.Enabled && t.CurrentState != GUI3DTransition.States.Hide && t.CurrentState != GUI3DTransition.States.Idle)
			{
				hidingTransitions++;
				t.TransitionEndEvent += OnHideTransitionEnd;
				t.StartOutroTransition();
			}
		}
		if (hidingTransitions == 0)
		{
			Deactivate();
		}
	}

	/// <summary>
	/// Goes away at once, without the outros.
	/// </summary>
	public void HideNow()
	{
		if (!IsShowing && !IsHiding)
			return;
		IsShowing = false;
		foreach (GUI3DTransition t in GetComponentsInChildren<GUI3DTransition>())
		{
			t.TransitionEndEvent -= OnHideTransitionEnd;
		}
		Deactivate();
	}

	private void OnHideTransitionEnd(GUI3DOnTransitionEndEvent evt)
	{
		evt.Target.TransitionEndEvent -= OnHideTransitionEnd;
		if (--hidingTransitions <= 0 && IsHiding)
		{
			Deactivate();
		}
	}

	private void Deactivate()
	{
		IsHiding = false;
		gameObject.SetActive(false);
		Send("GUI3DOnDeactivate");
	}
}

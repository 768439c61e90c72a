using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The avatar's actions keyed by code and the event matrix between them. Each step tests the
/// current state's transitions in the order they were added and switches on the first event whose
/// Check is true, then runs the current action.
/// </summary>
public class AvatarStateMachine
{
	private class Transition
	{
		public ActionCode to;
		public IEvent evn;

		public Transition(ActionCode to, IEvent evn)
		{
			this.to = to;
			this.evn = evn;
		}
	}

	public Avatar avatar;

	private Dictionary<ActionCode, AvatarAction> actions = new Dictionary<ActionCode, AvatarAction>();
	private List<ActionCode> actionOrder = new List<ActionCode>();
	private Dictionary<ActionCode, List<Transition>> matrix = new Dictionary<ActionCode, List<Transition>>();

	private ActionCode currentState = ActionCode.NONE;
	private AvatarAction currentAction;
	private float currentActionTime;

	public AvatarStateMachine()
	{
	}

	/// <summary>
	/// Builds the actions and the matrix; avatar must be set and its components created first,
	/// because each event caches them.
	/// </summary>
	public void Initialize()
	{
		InitActions();
		InitEventMatrix();
	}

	protected virtual void InitActions()
	{
	}

	protected virtual void InitEventMatrix()
	{
	}

	protected void AddAction(AvatarAction action)
	{
		if (!actions.ContainsKey(action.GetCode()))
		{
			actionOrder.Add(action.GetCode());
		}
		actions[action.GetCode()] = action;
	}

	protected void AddEventTransition(ActionCode from, ActionCode to, IEvent evn)
	{
		evn.SetStateMachineRef(this);
		List<Transition> list;
		if (!matrix.TryGetValue(from, out list))
		{
			list = new List<Transition>();
			matrix[from] = list;
		}
		list.Add(new Transition(to, evn));
	}

	protected void RemoveEventTransition(ActionCode from, ActionCode to)
	{
		List<Transition> list;
		if (matrix.TryGetValue(from, out list))
		{
			list.RemoveAll(t => t.to == to);
		}
	}

	/// <summary>
	/// Adds the transition from every registered action except the listed ones and the target
	/// itself.
	/// </summary>
	protected void AddEventTransitionFromAllStates(ActionCode to, IEvent evn, ActionCode[] except)
	{
		foreach (ActionCode from in actionOrder)
		{
			if (from != to && System.Array.IndexOf(except, from) < 0)
			{
				AddEventTransition(from, to, evn);
			}
		}
	}

	public ActionCode GetCurrentState()
	{
		return currentState;
	}

	public AvatarAction GetCurrentAction()
	{
		return currentAction;
	}

	public float GetCurrentActionTime()
	{
		return currentActionTime;
	}

	public bool HasAction(ActionCode code)
	{
		return actions.ContainsKey(code);
	}

	/// <summary>
	/// Leaves the current action and enters the given one, even when it is the same; the action
	/// time starts again.
	/// </summary>
	public void SwitchTo(ActionCode code)
	{
		AvatarAction next;
		if (!actions.TryGetValue(code, out next))
		{
			Debug.LogError("No action " + code + " in " + GetType().Name);
			return;
		}
		ActionCode from = currentState;
		if (currentAction != null)
		{
			currentAction.OnExit(code);
		}
		currentState = code;
		currentAction = next;
		currentActionTime = 0f;
		next.OnEnter(from);
	}

	/// <summary>
	/// One fixed step: at most one transition, then the current action.
	/// </summary>
	public void Update(float dt)
	{
		if (currentAction == null)
		{
			return;
		}
		currentActionTime += dt;

		List<Transition> list;
		if (matrix.TryGetValue(currentState, out list))
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i].evn.Check())
				{
					SwitchTo(list[i].to);
					break;
				}
			}
		}

		currentAction.OnUpdate(dt);
	}
}

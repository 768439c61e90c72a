// Stand-in only (no Unity counterpart to call): the frame step that the host and tests call, in Unity's order of callbacks
// (the animations move on after the coroutines, before LateUpdate).
// Time advances by a fixed 1/60 s per frame, so runs are repeatable.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		private sealed class PendingDestroy { public Object target; public float time; }
		private sealed class InvokeEntry { public MonoBehaviour owner; public string method; public float time; public float repeat; }

		private static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();
		private static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		/// <summary>Exceptions thrown by game callbacks; the engine logs them and goes on, as Unity does.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Runs one frame: Start, FixedUpdate, the physics step's contacts, Update, Invoke, coroutines, LateUpdate, OnGUI, then the destroys and a pending level load.</summary>
		public static void Frame()
		{
			Application.ApplyPendingLoad();
			Time.Advance();
			List<MonoBehaviour> running = Running();
			foreach (MonoBehaviour b in running)
				if (!b.startCalled && b.isActiveAndEnabled && !b.destroyed)
				{
					b.startCalled = true;
					Call(b, "Start");
				}
			Each(running, "FixedUpdate");
			Physics.Step();
			Each(running, "Update");
			RunInvokes();
			RunCoroutines();
			Animation.Advance(Time.deltaTime);
			Each(running, "LateUpdate");
			GUIRecorder.BeginFrame();
			Each(Running(), "OnGUI");
			GUIRecorder.EndFrame();
			RunDestroys();
			Input.EndFrame();
			Application.ApplyPendingLoad();
		}

		/// <summary>Runs the given number of frames.</summary>
		public static void Frames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		/// <summary>Calls a message (OnApplicationPause, OnApplicationFocus, ...) on every running behaviour, as the engine does.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour b in Running()) Call(b, method, args);
		}

		/// <summary>
		/// The application quits, as the engine does: OnApplicationQuit to every running behaviour, then every object goes
		/// inactive (OnDisable) and is destroyed (OnDestroy).
		/// </summary>
		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			List<GameObject> roots = GameObject.SceneObjects().FindAll(go => go.transform.parent == null);
			foreach (GameObject go in roots) Disable(go);
			foreach (GameObject go in roots) DestroyTree(go);
		}

		/// <summary>Calls a message (OnMouseDown, OnTriggerEnter, ...) on the running behaviours of one object, as the engine delivers it.</summary>
		public static void Send(GameObject target, string method, params object[] args)
		{
			foreach (Component c in target.AllComponents())
				if (c is MonoBehaviour b && b.isActiveAndEnabled) Call(b, method, args);
		}

		private static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in GameObject.SceneObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.AllComponents())
						if (c is MonoBehaviour b && b.enabled) list.Add(b);
			return list;
		}

		private static void Each(List<MonoBehaviour> list, string method)
		{
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && b.isActiveAndEnabled) Call(b, method);
		}

		private static MethodInfo Find(Type type, string name, int argc)
		{
			if (methods.TryGetValue((type, name, argc), out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length == argc && !mi.ContainsGenericParameters) { m = mi; break; }
				if (m != null) break;
			}
			methods[(type, name, argc)] = m;
			return m;
		}

		internal static void Call(MonoBehaviour b, string name, params object[] args)
		{
			// Start and the On* messages may be coroutines in Unity.
			if (CallReturning(b, name, args) is IEnumerator e && (name == "Start" || name.StartsWith("On"))) StartCoroutine(b, e);
		}

		internal static object CallReturning(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = Find(b.GetType(), name, args.Length);
			if (m == null && args.Length > 0) m = Find(b.GetType(), name, 0);
			if (m == null) return null;
			try
			{
				return m.Invoke(m.IsStatic ? null : b, m.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException ex)
			{
				Errors.Add(ex.InnerException);
				Debug.LogException(ex.InnerException);
				return null;
			}
		}

		internal static void ScheduleDestroy(Object target, float delay)
		{
			destroys.Add(new PendingDestroy { target = target, time = Time.time + delay });
		}

		private static void RunDestroys()
		{
			foreach (PendingDestroy d in destroys.ToArray())
				if (d.time <= Time.time)
				{
					destroys.Remove(d);
					DestroyNow(d.target);
				}
		}

		internal static void DestroyNow(Object target)
		{
			if (target.destroyed) return;
			if (target is GameObject go)
			{
				// The whole hierarchy goes inactive first (every behaviour's OnDisable, all of it still there), then each object
				// is destroyed, children first.
				Disable(go);
				DestroyTree(go);
			}
			else if (target is Component c)
			{
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				Dispose(c);
				c.gameObject.RemoveComponent(c);
			}
			else target.OnDestroyed();
		}

		private static void Disable(GameObject go)
		{
			foreach (Component c in go.AllComponents())
				if (c is MonoBehaviour b && b.enableState) { b.enableState = false; Call(b, "OnDisable"); }
			for (int i = go.transform.childCount - 1; i >= 0; i--) Disable(go.transform.GetChild(i).gameObject);
		}

		private static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			for (int i = go.transform.childCount - 1; i >= 0; i--) DestroyTree(go.transform.GetChild(i).gameObject);
			foreach (Component c in go.AllComponents()) Dispose(c);
			go.transform.SetParent(null, false);
			go.OnDestroyed();
		}

		private static void Dispose(Component c)
		{
			if (c is MonoBehaviour b)
			{
				if (b.enableState) { b.enableState = false; Call(b, "OnDisable"); }
				if (b.awakeCalled) Call(b, "OnDestroy");
				CancelInvoke(b, null);
				StopCoroutines(b, null);
			}
			c.OnDestroyed();
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
		{
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && i.method == method);
		}

		private static void RunInvokes()
		{
			foreach (InvokeEntry i in invokes.ToArray())
			{
				if (i.owner.destroyed) { invokes.Remove(i); continue; }
				if (i.time > Time.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0f) i.time += i.repeat; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { co.done = true; return co; }
			co.methodName = routine.GetType().Name;
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine co in coroutines)
				if (co.owner == (object)owner && (method == null || co.methodName.Contains("<" + method + ">"))) co.done = true;
		}

		private static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (Waiting(co)) continue;
				Step(co);
				if (co.done) coroutines.Remove(co);
			}
		}

		private static bool Waiting(Coroutine co)
		{
			switch (co.waitingFor)
			{
				case float until: return Time.time < until;
				case WWW www: return !www.isDone;
				case Coroutine inner: return !inner.done;
				default: return false;
			}
		}

		private static void Step(Coroutine co)
		{
			try
			{
				if (!co.routine.MoveNext()) { co.done = true; return; }
			}
			catch (Exception ex)
			{
				Errors.Add(ex);
				Debug.LogException(ex);
				co.done = true;
				return;
			}
			object y = co.routine.Current;
			if (y is WaitForSeconds w) co.waitingFor = Time.time + w.seconds;
			else if (y is IEnumerator nested) co.waitingFor = StartCoroutine(co.owner, nested);
			else co.waitingFor = y;
		}

		/// <summary>Clears the loop's queues and the scene (tests start from nothing).</summary>
		public static void Reset()
		{
			foreach (GameObject go in GameObject.SceneObjects())
				if (go.transform.parent == null) DestroyNow(go);
			destroys.Clear();
			invokes.Clear();
			coroutines.Clear();
			Animation.Reset();
			Errors.Clear();
			Application.ResetLevel();
			Input.Reset();
			GUIRecorder.Reset();
			Social.Active = null;
			NotificationServices.CancelAllLocalNotifications();
			NotificationServices.ClearLocalNotifications();
		}
	}
}

// Stand-in for Unity's MonoBehaviour: the callbacks found by name, Invoke and coroutines (run by PlayerLoop).
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awakeCalled;
		internal bool startCalled;
		internal bool enableState;

		public bool useGUILayout = true;

		internal override void ResetForClone(GameObject newOwner)
		{
			base.ResetForClone(newOwner);
			awakeCalled = startCalled = enableState = false;
		}

		// Runs Awake the first time the object is active, then OnEnable or OnDisable when the behaviour's running state changes.
		internal void RefreshState()
		{
			if (destroyed || owner == null || Application.buildingScene) return;
			bool active = owner.activeInHierarchy;
			if (active && !awakeCalled)
			{
				awakeCalled = true;
				PlayerLoop.Call(this, "Awake");
				if (destroyed) return;
			}
			bool run = active && enabled;
			if (run && !enableState)
			{
				enableState = true;
				PlayerLoop.Call(this, "OnEnable");
			}
			else if (!run && enableState)
			{
				enableState = false;
				PlayerLoop.Call(this, "OnDisable");
			}
		}

		public void Invoke(string methodName, float time) { PlayerLoop.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { PlayerLoop.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { PlayerLoop.CancelInvoke(this, null); }
		public void CancelInvoke(string methodName) { PlayerLoop.CancelInvoke(this, methodName); }
		public bool IsInvoking(string methodName) { return PlayerLoop.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return PlayerLoop.StartCoroutine(this, (IEnumerator)PlayerLoop.CallReturning(this, methodName)); }
		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }

		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object waitingFor;
		internal string methodName;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}

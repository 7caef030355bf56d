// Stand-in for Unity's MonoBehaviour (UnityEngine), see README.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal readonly Engine.Msgs msgs;
		internal bool awake, started;

		public MonoBehaviour() { msgs = Engine.Msgs.Of(GetType()); }

		public static void print(object message) { Debug.Log(message); }

		// Invoke timers run on scaled time (they freeze while Time.timeScale is 0).
		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.CancelInvokes(this); }
		public void CancelInvoke(string methodName) { Engine.CancelInvokes(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }

		public Coroutine StartCoroutine(string methodName)
		{
			System.Reflection.MethodInfo m = Engine.Msgs.Find(GetType(), methodName, 0);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}

		// Stops only coroutines started by this name, as Unity.
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName, null); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, null, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null, null); }
	}

	/// <summary>
	/// Unlike Unity's Coroutine, this one does not derive from YieldInstruction.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal object wait;
		internal double until;
		internal int frame;
	}

	/// <summary>
	/// Unlike Unity's, it does not derive from YieldInstruction; it only holds the delay.
	/// </summary>
	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
}

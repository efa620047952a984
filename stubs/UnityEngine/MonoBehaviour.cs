// Stands in for the Unity engine: MonoBehaviour, the base of game scripts (coroutines; messages run by PlayerLoop).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by PlayerLoop.
		internal bool m_Awoken;
		internal bool m_Started;
		internal bool m_OnEnableCalled;
		internal int m_RegisteredFrame;

		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return PlayerLoop.StartCoroutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		// Starts the IEnumerator method of that name (any access level); StopCoroutine(name) stops it.
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = PlayerLoop.CallForEnumerator(this, methodName, value);
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName) { PlayerLoop.StopCoroutines(this, methodName, null, null); }
		public void StopCoroutine(IEnumerator routine) { PlayerLoop.StopCoroutines(this, null, routine, null); }
		public void StopCoroutine(Coroutine routine) { PlayerLoop.StopCoroutines(this, null, null, routine); }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null, null, null); }
	}
}

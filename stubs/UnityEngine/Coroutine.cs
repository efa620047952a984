// Stands in for the Unity engine: Coroutine and the yield instructions PlayerLoop understands.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal IEnumerator m_Routine;
		internal string m_MethodName;
		internal bool m_Done;
		// What it waits for: the yielded value and the frame / fixed step it was yielded in.
		internal object m_Wait;
		internal int m_WaitFrame;
		internal int m_WaitFixedStep;
		internal double m_ResumeTime;
		internal List<Coroutine> m_Waiters;

		internal Coroutine() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
		public WaitForFixedUpdate() { }
	}

	// An operation that completes later; a coroutine yielding it waits until isDone.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		public bool isDone { get { return m_Done; } }
	}
}

// Stands in for the Unity engine: the player loop (Unity's native frame driver; not a Unity API).
//
// The host drives it:
//   PlayerLoop.Step()           runs one frame
//   PlayerLoop.RunFrames(n)     runs n frames, fewer once Application.Quit was called; returns the frames run
//   PlayerLoop.quitRequested    true after Application.Quit()
//   PlayerLoop.realTime         false (default): each frame advances time by 1/Application.targetFrameRate (1/30
//                               when unset); while a WWW is in flight frames are still paced to the wall clock,
//                               so network time-outs mean real seconds. true: every frame is paced to the clock.
//   PlayerLoop.SetPaused(bool)  sends OnApplicationPause(paused) and OnApplicationFocus(!paused)
//   PlayerLoop.Reset()          destroys every scene object, restarts time and input (tests)
//   PlayerLoop.FillSceneFields(c)  gives a script's serialized fields what loading a scene file leaves in
//                               fields it does not set: "", empty arrays and lists, blank placeholder assets
//   Time.frameCount             frames run so far
// A frame: Start of scripts added before it, FixedUpdate steps (WaitForFixedUpdate resumes after each), Update,
// coroutines (yield null, WaitForSeconds, a Coroutine, WWW/AsyncOperation), LateUpdate, then the objects given
// to Destroy. Awake (then OnEnable) runs when a script is added to an active object or its object becomes active.
// Messages are found by name by reflection (any access level, inherited) and cached per type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static readonly Stopwatch s_Clock = Stopwatch.StartNew();
		static double s_LastFrameClock;
		static int s_FixedStep;
		static int s_PendingRequests;

		public static bool realTime;
		public static bool quitRequested { get; private set; }

		internal static void RequestQuit() { quitRequested = true; }

		// WWW counts its requests in flight here (see realTime).
		internal static void RequestStarted() { Interlocked.Increment(ref s_PendingRequests); }
		internal static void RequestEnded() { Interlocked.Decrement(ref s_PendingRequests); }

		public static int RunFrames(int count)
		{
			int run = 0;
			while (run < count && !quitRequested) { Step(); run++; }
			return run;
		}

		public static void Step()
		{
			AdvanceTime();
			Input.BeginFrame();

			foreach (MonoBehaviour mb in Snapshot())
				if (!mb.m_Started && mb.m_Awoken && mb.m_Enabled && mb.m_RegisteredFrame < Time.frameCount && Alive(mb))
				{
					mb.m_Started = true;
					Call(mb, "Start");
				}

			while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-7)
			{
				Time.s_FixedTime += Time.fixedDeltaTime;
				s_FixedStep++;
				Time.s_InFixedStep = true;
				try { RunMessage("FixedUpdate"); }
				finally { Time.s_InFixedStep = false; }
				foreach (Coroutine c in s_Coroutines.ToArray())
					if (!c.m_Done && c.m_Wait is WaitForFixedUpdate && c.m_WaitFixedStep < s_FixedStep)
						ResumeIfAlive(c);
			}

			RunMessage("Update");
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (!c.m_Done && Ready(c)) ResumeIfAlive(c);
			RunMessage("LateUpdate");
			ProcessDestroys();

			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			s_Coroutines.RemoveAll(c => c.m_Done);
		}

		static void AdvanceTime()
		{
			int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
			double step = 1.0 / fps;
			double elapsed = s_Clock.Elapsed.TotalSeconds - s_LastFrameClock;
			if ((realTime || s_PendingRequests > 0) && elapsed < step)
			{
				Thread.Sleep((int)Math.Ceiling((step - elapsed) * 1000));
				elapsed = s_Clock.Elapsed.TotalSeconds - s_LastFrameClock;
			}
			s_LastFrameClock = s_Clock.Elapsed.TotalSeconds;
			double dt = realTime && Time.frameCount > 0 ? Math.Min(elapsed, 1.0 / 3) : step;
			Time.frameCount++;
			Time.s_RealTime += dt;
			Time.s_DeltaTime = (float)(dt * Time.timeScale);
			Time.s_Time += dt * Time.timeScale;
		}

		static MonoBehaviour[] Snapshot() { return s_Behaviours.ToArray(); }

		static bool Alive(MonoBehaviour mb) { return !mb.m_Destroyed && mb.gameObject.activeInHierarchy; }

		static void RunMessage(string message)
		{
			foreach (MonoBehaviour mb in Snapshot())
				if (mb.m_Started && mb.m_Enabled && Methods(mb.GetType(), message).Length > 0 && Alive(mb))
					Call(mb, message);
		}

		// ---- lifecycle ----

		internal static void Register(MonoBehaviour mb)
		{
			s_Behaviours.Add(mb);
			mb.m_RegisteredFrame = Time.frameCount;
			if (mb.gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake");
			}
			if (mb.m_Enabled && !mb.m_OnEnableCalled && Alive(mb))
			{
				mb.m_OnEnableCalled = true;
				Call(mb, "OnEnable");
			}
		}

		static void Deactivate(MonoBehaviour mb)
		{
			if (mb.m_OnEnableCalled)
			{
				mb.m_OnEnableCalled = false;
				Call(mb, "OnDisable");
			}
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.m_Awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.m_Enabled) Activate(mb);
			else Deactivate(mb);
		}

		internal static void HierarchyActiveChanged(GameObject go, bool active)
		{
			if (go.m_IsAsset) return;
			foreach (Component c in go.ComponentList.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_Destroyed) continue;
				if (active) Activate(mb);
				else
				{
					Deactivate(mb);
					StopCoroutines(mb, null, null, null);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				if (child.gameObject.m_ActiveSelf) HierarchyActiveChanged(child.gameObject, active);
		}

		internal static void Unregister(MonoBehaviour mb, bool objectActive)
		{
			if (objectActive) Deactivate(mb);
			StopCoroutines(mb, null, null, null);
			if (mb.m_Awoken) Call(mb, "OnDestroy");
			mb.m_Awoken = false;
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			obj.m_DestroyQueued = true;
			s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + Math.Max(0f, t)));
		}

		static void ProcessDestroys()
		{
			for (int round = 0; round < 100; round++)
			{
				List<KeyValuePair<Object, double>> due = s_DestroyQueue.FindAll(p => p.Value <= Time.s_Time + 1e-7);
				if (due.Count == 0) return;
				s_DestroyQueue.RemoveAll(p => p.Value <= Time.s_Time + 1e-7);
				foreach (KeyValuePair<Object, double> p in due)
					if (!p.Key.m_Destroyed) p.Key.DestroyNow();
			}
		}

		public static void SetPaused(bool paused)
		{
			foreach (MonoBehaviour mb in Snapshot())
			{
				if (!Alive(mb)) continue;
				Send(mb, "OnApplicationFocus", !paused);
				Send(mb, "OnApplicationPause", paused);
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in GameObject.AllGameObjects())
				if (!go.m_Destroyed && go.transform.m_Parent == null) go.DestroyNow();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_DestroyQueue.Clear();
			Time.s_Time = Time.s_FixedTime = Time.s_RealTime = 0;
			Time.s_DeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			s_FixedStep = 0;
			quitRequested = false;
			Input.Reset();
		}

		public static void FillSceneFields(Object target) { Resources.FillSerialized(target, 1); }

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			Dictionary<string, MethodInfo[]> byName;
			if (!s_Methods.TryGetValue(type, out byName)) s_Methods[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					if (list.Exists(o => o.GetParameters().Length == m.GetParameters().Length &&
						(m.GetParameters().Length == 0 || o.GetParameters()[0].ParameterType == m.GetParameters()[0].ParameterType))) continue;
					list.Add(m);
				}
			return byName[name] = list.ToArray();
		}

		// A lifecycle message; an IEnumerator Start runs as a coroutine.
		internal static void Call(Object target, string name)
		{
			foreach (MethodInfo m in Methods(target.GetType(), name))
			{
				if (m.GetParameters().Length != 0) continue;
				IEnumerator routine = Invoke(target, m, null) as IEnumerator;
				MonoBehaviour mb = target as MonoBehaviour;
				if (routine != null && mb != null) StartCoroutine(mb, routine, null);
				return;
			}
		}

		// SendMessage: a method of that name taking the value, or no argument. False when there is none.
		internal static bool Send(MonoBehaviour mb, string name, object value)
		{
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) { pick = m; break; }
			}
			if (pick == null)
				foreach (MethodInfo m in ms)
					if (m.GetParameters().Length == 0) { pick = m; break; }
			if (pick == null)
			{
				Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the argument does not fit");
				return true;
			}
			Invoke(mb, pick, pick.GetParameters().Length == 1 ? new object[] { value } : null);
			return true;
		}

		internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
		{
			foreach (MethodInfo m in Methods(mb.GetType(), name))
			{
				if (!typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) continue;
				int n = m.GetParameters().Length;
				if (n == 0) return Invoke(mb, m, null) as IEnumerator;
				if (n == 1) return Invoke(mb, m, new object[] { value }) as IEnumerator;
			}
			return null;
		}

		static object Invoke(object target, MethodInfo m, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
			catch (Exception e) { Debug.LogException(e); }
			return null;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Routine = routine;
			c.m_MethodName = methodName;
			s_Coroutines.Add(c);
			Resume(c);
			return c;
		}

		static void ResumeIfAlive(Coroutine c)
		{
			if (Alive(c.m_Owner)) Resume(c);
			else c.m_Done = true;
		}

		static void Resume(Coroutine c)
		{
			bool more;
			try { more = c.m_Routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (c.m_Done) return;
			if (!more)
			{
				c.m_Done = true;
				if (c.m_Waiters != null)
					foreach (Coroutine w in c.m_Waiters)
						if (!w.m_Done && w.m_Wait == c) ResumeIfAlive(w);
				return;
			}
			object y = c.m_Routine.Current;
			c.m_WaitFrame = Time.frameCount;
			c.m_WaitFixedStep = s_FixedStep;
			WaitForSeconds ws = y as WaitForSeconds;
			if (ws != null) c.m_ResumeTime = Time.s_Time + ws.m_Seconds;
			IEnumerator nested = y as IEnumerator;
			if (nested != null) y = StartCoroutine(c.m_Owner, nested, null);
			c.m_Wait = y;
			Coroutine child = y as Coroutine;
			if (child != null && !child.m_Done)
			{
				if (child.m_Waiters == null) child.m_Waiters = new List<Coroutine>();
				child.m_Waiters.Add(c);
			}
		}

		static bool Ready(Coroutine c)
		{
			if (c.m_WaitFrame >= Time.frameCount) return false;
			object w = c.m_Wait;
			if (w == null) return true;
			if (w is WaitForSeconds) return Time.s_Time + 1e-7 >= c.m_ResumeTime;
			if (w is WaitForFixedUpdate) return false;
			if (w is Coroutine) return ((Coroutine)w).m_Done;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is WWW) return ((WWW)w).isDone;
			return true;
		}

		// Stops the owner's coroutines: by method name (started by name), by routine, by handle, or all.
		internal static void StopCoroutines(MonoBehaviour owner, string name, IEnumerator routine, Coroutine handle)
		{
			foreach (Coroutine c in s_Coroutines)
			{
				if (c.m_Done || !ReferenceEquals(c.m_Owner, owner)) continue;
				if (name != null && c.m_MethodName != name) continue;
				if (routine != null && c.m_Routine != routine) continue;
				if (handle != null && c != handle) continue;
				c.m_Done = true;
			}
		}
	}
}

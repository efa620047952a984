// Stands in for the Unity engine: Input, fed by the host (touches, mouse, keys, text) between frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum IMECompositionMode { Auto, On, Off }

	public struct Touch
	{
		public Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; private set; }
		public Vector2 position { get; private set; }
		public TouchPhase phase { get; private set; }
	}

	// Host side: SetTouches, SetMouse, SetKey, inputString and compositionString; the state stays
	// until the host changes it. Key and button "down" is worked out at the start of each frame.
	public sealed class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static Vector3 s_MousePosition;
		static readonly bool[] s_Buttons = new bool[3];
		static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_PrevKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static string s_InputString = "";
		static string s_CompositionString = "";

		public static void SetTouches(params Touch[] touches) { s_Touches = touches ?? new Touch[0]; }

		/// <summary>
		/// Only the left button can be fed, so GetMouseButton(1) and GetMouseButton(2) always
		/// answer false here, where Unity reports the right and middle buttons.
		/// </summary>
		public static void SetMouse(Vector3 position, bool leftButton)
		{
			s_MousePosition = position;
			s_Buttons[0] = leftButton;
		}

		public static void SetKey(KeyCode key, bool held)
		{
			if (held) s_Keys.Add(key);
			else s_Keys.Remove(key);
		}

		internal static void BeginFrame()
		{
			s_KeysDown.Clear();
			foreach (KeyCode k in s_Keys)
				if (!s_PrevKeys.Contains(k)) s_KeysDown.Add(k);
			s_PrevKeys.Clear();
			s_PrevKeys.UnionWith(s_Keys);
		}

		internal static void Reset()
		{
			s_Touches = new Touch[0];
			s_MousePosition = Vector3.zero;
			s_Buttons[0] = s_Buttons[1] = s_Buttons[2] = false;
			s_Keys.Clear();
			s_PrevKeys.Clear();
			s_KeysDown.Clear();
			s_InputString = s_CompositionString = "";
			imeCompositionMode = IMECompositionMode.Auto;
		}

		public static int touchCount { get { return s_Touches.Length; } }
		public static Touch GetTouch(int index) { return s_Touches[index]; }
		public static bool multiTouchEnabled { get; set; }

		public static Vector3 mousePosition { get { return s_MousePosition; } }
		public static bool GetMouseButton(int button) { return button >= 0 && button < s_Buttons.Length && s_Buttons[button]; }

		public static bool GetKey(KeyCode key) { return s_Keys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
		public static bool anyKey { get { return s_Keys.Count > 0 || s_Buttons[0] || s_Buttons[1] || s_Buttons[2]; } }

		// No wheel or stick is fed.
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>
		/// Unity's inputString and compositionString are read-only; here the host sets them, and
		/// null is stored as an empty string.
		/// </summary>
		public static string inputString { get { return s_InputString; } set { s_InputString = value ?? ""; } }
		public static string compositionString { get { return s_CompositionString; } set { s_CompositionString = value ?? ""; } }
		public static IMECompositionMode imeCompositionMode { get; set; }
	}
}

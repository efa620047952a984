// Stands in for the Unity engine: TouchScreenKeyboard; the host reads TouchScreenKeyboard.opened and sets its text / done.
namespace UnityEngine
{
	public enum TouchScreenKeyboardType
	{
		Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress
	}

	public class TouchScreenKeyboard
	{
		// The keyboard opened last (host side).
		public static TouchScreenKeyboard opened { get; private set; }

		public static bool hideInput { get; set; }

		public string text { get; set; }
		public bool active { get; set; }
		public bool done { get; set; }
		public bool wasCanceled { get; set; }

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text ?? "";
			k.active = true;
			if (opened != null && !opened.done) opened.active = false;
			opened = k;
			Debug.Log("TouchScreenKeyboard opened (" + keyboardType + ")");
			return k;
		}
	}
}

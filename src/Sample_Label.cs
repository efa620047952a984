/*
 * Shows a label with mixed kana and Hangul text, a text field, and a column of eight buttons, one
 * per keyboard type. Each button's identity is its index. On a single click, OnClick parses that
 * index, writes the matching keyboard type's name into the label and sets that type on the text
 * field. The titles in Awake and the type array in OnClick are matched by position, so both must
 * keep the same order and length.
 */
using UnityEngine;

public class Sample_Label : MonoBehaviour {
	private ZUILabel		mLabel;
	private ZUITextField	mTF;
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUIView	__view;
		
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;
		__screen0.SetBackgroundColor( 0xFF000000 );

		__screen1 = ZUIScreen.Create2D( 960, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFF3F3F3F );

		__view = __screen1.AddView<ZUIView>();
		__view.AlignmentCenter();
		__view.AnchorCenter();
		__view.SetSize( __screen1.size );
		
		ZUILabel __label;
		__label = __view.AddView<ZUILabel>();
		__label.SetFontSize( 48 );
		__label.SetColor( 0xFFFFFFFF );

		// The two escapes are Hangul syllable code points placed between kana, giving a string
		// that mixes scripts.
		char[] __chars = new char[] {
			'あ','\uAC00','う','\uAC01','お'	
		};

		string __string = new string( __chars );

		__label.SetText ( __string );
		__label.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
		__label.SetEffectColor(0xFF000000);
		mLabel = __label;

		// TextField test

		string[] __title = new string[] {
			"Def","Ascii","Punc","URL","Number","Phone","Name","Email"
		};

		int __i0 = 0;
		int __count = __title.Length;
		ZUIButton __button;
		for( __i0=0; __i0<__count; __i0++)
		{
			__button = __screen1.AddView<ZUIButton>();
			// Buttons stack at x 640 in steps of 80, so the eight fill y 0 through 640 in a
			// 320-wide column.
			__button.SetLocation( 640, __i0*80 );
			__button.SetSize( 320, 80 );
			__button.AddLabel( __title[ __i0 ] );
			__button.identity = __i0.ToString();
			__button.SetOnClickDelegate( OnClick );
		}
		mTF = __screen1.AddView<ZUITextField>("TextView", "S");
		mTF.SetSize( 640, 32 );
		mTF.SetLocation( 0, 64 );

		mTF.clipper.SetBackgroundColor( 0xFFFFFFFF );
	}

	// --------------------------------------------------------------------------
	private void OnClick( ZUIPointer p ) {
		ZUITextField.ZUIKeyboardType[] __type = new ZUITextField.ZUIKeyboardType[] {
			ZUITextField.ZUIKeyboardType.Default,
			ZUITextField.ZUIKeyboardType.ASCIICapable,
			ZUITextField.ZUIKeyboardType.NumbersAndPunctuation,
			ZUITextField.ZUIKeyboardType.URL,
			ZUITextField.ZUIKeyboardType.NumberPad,
			ZUITextField.ZUIKeyboardType.PhonePad,
			ZUITextField.ZUIKeyboardType.NamePhonePad,
			ZUITextField.ZUIKeyboardType.EmailAddress
		};
		if( p.state == ZUIPointerStatus.SingleClick ) { 
			// int.Parse throws on a non-numeric identity; here identities are 0 to 7, set on the
			// only buttons that use this handler.
			int __index = int.Parse ( p.identity );
			mLabel.SetText ( __type[ __index ].ToString() );
			mTF.keyboardType = __type[ __index ];
		}
	}


	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	// --------------------------------------------------------------------------
	private void Update () {
	}
}

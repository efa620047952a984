/*
 * Creates three labels with the same mixed Japanese and punctuation text and loads two ZUIFont
 * assets from Resources. The labels then differ only by font or size: label0 uses the first font
 * at 48, label1 the second font at 48, and label2 the second font at 64. Finally it fetches the
 * glyph code for U+3042 from labels 0 and 1 and logs its VP rectangle and FS value, so the two
 * fonts' entries can be compared side by side.
 */
using UnityEngine;

public class Sample_DynamicFont : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;
		__screen0.SetBackgroundColor( 0xFF000000 );

		__screen1 = ZUIScreen.Create2D( 960, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFF0000FF );

		ZUILabel	__label0, __label1, __label2;

		__label0 = __screen1.AddView<ZUILabel>();
		__label0.SetText( "あ.い,う_え\'お" );
		__label0.SetLocation( 0, 0 );

		__label1 = __screen1.AddView<ZUILabel>();
		__label1.SetText( "あ.い,う_え\'お" );
		__label1.SetLocation( 480, 0 );

		__label2 = __screen1.AddView<ZUILabel>();
		__label2.SetText( "あ.い,う_え\'お" );
		__label2.SetLocation( 480, 240 );

		ZUIFont __font0, __font1;
		// Resources.Load returns null when no asset of that type exists at the path inside a
		// Resources folder, and the as-cast also gives null for a non-ZUIFont asset.
		__font0 = Resources.Load( "Fonts/PNFont", typeof(ZUIFont) ) as ZUIFont;
		__font1 = Resources.Load( "Fonts/ZUIDefaultFont", typeof(ZUIFont) ) as ZUIFont;

		__label0.SetFontSize( 48 );
		__label0.font = __font0;
		__label0.SetText( "あ.い,う_え\'お" );

		__label1.SetFontSize( 48 );
		__label1.font = __font1;
		__label1.SetText( "あ.い,う_え\'お" );

		__label2.SetFontSize( 64 );
		__label2.font = __font1;
		__label2.SetText( "あ.い,う_え\'お" );

		ZUIFont.ZUICode __code;
		// 0x3042 is the code point of the first character in the label text, the same character
		// named in the log prefix.
		__code = __label0.GetCode( 0x3042 );
		Debug.Log ( "0:あ vp:" + __code.VP + " : " + __code.FS + " ( " + __code.VP.xMin + "," + __code.VP.xMax + "," + __code.VP.yMin + "," + __code.VP.yMax + " )" );

		__code = __label1.GetCode( 0x3042 );
		Debug.Log ( "1:あ vp:" + __code.VP + " : " + __code.FS + " ( " + __code.VP.xMin + "," + __code.VP.xMax + "," + __code.VP.yMin + "," + __code.VP.yMax + " )" );
	}
	
	// --------------------------------------------------------------------------
	void OnRebuild() {
		Debug.Log ( "テクスチャを更新したぜ" );
	}
	
	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	// --------------------------------------------------------------------------
	private void Update () {
	}


}

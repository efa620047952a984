/*
 * Builds a 1136-by-640 play screen over a 0-by-640 background screen that gets no background color
 * call. It adds a ZUINumber that displays 12345.6789 at size 48, with comma set to 3 and the ","
 * entry's region set to an 8-by-8 rectangle at the origin.
 */
using UnityEngine;

public class Sample_Screen : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		
		// ビュー階層の作成
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;

		__screen1 = ZUIScreen.Create2D( 1136, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFFFF00FF );


		ZUINumber __meter = __screen1.AddView<ZUINumber>();
		__meter.SetFontSize( 48 );
		__meter.number = 12345.6789f;
		__meter[","].region = new Rect ( 0, 0, 8, 8 );
		__meter.comma = 3;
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

/*
 * Adds a line view whose three vertices form an L shape: (0,0) to (0,128) to (128,128). It uses a
 * border of 8 on each side, widths of 80 and a frame texture loaded from Resources.
 */
using UnityEngine;

public class Sample_Line : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUILine		__line;
		
		__screen0 = ZUIScreen.Create2D( 0, 640 );
		__screen0.name = "FullScreen2D";
		__screen0.cameraDepth = 1;
		__screen0.targetLayerEnabled = false;
		__screen0.SetBackgroundColor( 0xFF000000 );

		__screen1 = ZUIScreen.Create2D( 960, 640 );
		__screen1.name = "PlayScreen2D";
		__screen1.cameraDepth = 2;
		__screen1.targetLayerEnabled = true;
		__screen1.SetBackgroundColor( 0xFFFF00FF );
		
		__line = __screen1.AddView<ZUILine>("Line");
		__line.SetBorder( 8, 8, 8, 8 );
		__line.SetWidth( 80, 80 );
		// The count is set first; the three SetPosition calls then fill indices 0, 1 and 2.
		__line.SetVertexCount( 3 );
		__line.SetPosition( 0, 0, 0 );
		__line.SetPosition( 1, 0, 128 );
		__line.SetPosition( 2, 128, 128 );
		__line.LoadTexture( "Textures/ZUIDefaultFrame" );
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

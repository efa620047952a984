/*
 * Creates the usual pair of 2D screens and adds a single mesh view aligned and anchored at the
 * left top of the play screen. The mesh gets no size, texture or vertices here.
 */
using UnityEngine;

public class Sample_Mesh : MonoBehaviour {

	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUIMesh		__mesh;
		
		// The background screen sits at camera depth 1 and the play screen at depth 2, and only
		// the play screen has targetLayerEnabled set.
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
		
		__mesh = __screen1.AddView<ZUIMesh>();
		__mesh.AlignmentLeftTop();
		__mesh.AnchorLeftTop();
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

/*
 * Places two views showing the same small icon texture side by side. The first is a 72-by-72 image
 * with 18 of padding on every side. The second is a 36-by-72 button at x 72, whose padding is 18
 * on only the last two of its four sides.
 */
using UnityEngine;

public class Sample_ImagePadding : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUIImage	__image0;
		ZUIButton	__image1;
		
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
		
		__image0 = __screen1.AddView<ZUIImage>();
		__image0.LoadTexture ( "Textures/Icon36x36" );
		__image0.SetLocation ( 0, 0 );
		__image0.SetSize( 72, 72 );
		// 18 taken from each side of 72 leaves 72 - 2*18 = 36 in each direction.
		__image0.SetPadding( 18, 18, 18, 18 );


		__image1 = __screen1.AddView<ZUIButton>();
		__image1.LoadTexture ( "Textures/Icon36x36" );
		__image1.SetLocation ( 72, 0 );
		__image1.SetSize( 36, 72 );
		// Only the last two of the four padding values are nonzero, against a width of 36 and a
		// height of 72.
		__image1.SetPadding( 0, 0, 18, 18 );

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

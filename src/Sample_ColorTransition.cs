/*
 * Sets up two 2D screens: a 0-by-640 one at camera depth 1 and a 960-by-640 one at depth 2. It
 * then adds a 128-by-128 image to the second screen and starts a color transition on it between
 * two colors.
 */
using UnityEngine;

public class Sample_ColorTransition : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		// Keeps the device display from dimming or sleeping while the sample runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		ZUIScreen	__screen0, __screen1;
		ZUIImage	__image;
		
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


		__image = __screen1.AddView<ZUIImage>();
		__image.SetSize( 128, 128 );
		__image.PlayColorTransition( 0.5f, 0.5f, 0xFF000000, 0xFF0000FF );
	}

	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	// --------------------------------------------------------------------------
	private void Update () {
	}
}

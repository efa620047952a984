/*
 * Creates only the two 2D screens, a 0-by-640 one at camera depth 1 and a 960-by-640 play screen
 * at depth 2, and adds no views to them.
 */
using UnityEngine;

public class Sample_Number : MonoBehaviour {
	// --------------------------------------------------------------------------
	private void Awake() {
		// Keeps the display awake while the sample runs.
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
		__screen1.SetBackgroundColor( 0xFF00FF00 );
	}

	// --------------------------------------------------------------------------
	private void Start () {
	}

	// --------------------------------------------------------------------------
	private void Update () {
	}
}

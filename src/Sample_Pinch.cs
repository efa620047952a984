/*
 * Shows up to two circles at the touch positions reported by the play screen's pinch delegate.
 * Awake creates the circles hidden and stores them in mCircle. OnPinch either places one circle
 * per reported position or hides them all, depending on the pointer state.
 */
using UnityEngine;

public class Sample_Pinch : MonoBehaviour {
	private ZUICircle[]	mCircle;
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
		__screen1.SetBackgroundColor( 0xFFFFFFFF );
		__screen1.interaction.enabled = true;

		// ピンチイベントのハンドラを登録する
		__screen1.SetOnPinchDelegate( OnPinch );

		// Only two circles exist, so at most two touch points are marked.
		mCircle = new ZUICircle[2];
		for( int __i0=0; __i0<2; __i0++ ){
			mCircle[ __i0 ] = __screen1.AddView<ZUICircle>();
			mCircle[ __i0 ].AlignmentLeftTop();
			mCircle[ __i0 ].AnchorCenter();
			mCircle[ __i0 ].SetSize( 64, 64 );
			mCircle[ __i0 ].SetColor( 0xFFFF0000 );
			mCircle[ __i0 ].visible = false;
		}
	}

	// --------------------------------------------------------------------------
	void OnPinch( ZUIPointer p ) {
		// States below SingleClick hide both circles; at SingleClick or above each of up to two
		// active touches gets a circle.
		if( p.state >= ZUIPointerStatus.SingleClick )
		{
			int		__i;
			__i = 0;
			// The loop stops at the smaller of p.count and 2; with one touch, circle 1 keeps its
			// previous visibility and location.
			for( ; __i<p.count && __i<mCircle.Length; __i ++ ) {
				mCircle[ __i ].visible = true;
				mCircle[ __i ].SetLocation( p.position[ __i ] );
			}
		}else
		{
			int		__i;
			// Hides both circles using a fixed count of 2, which matches the array length set in
			// Awake.
			for( __i=0; __i<2; __i ++ ) {
				mCircle[ __i ].visible = false;
			}
		}
	}

	
	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	// --------------------------------------------------------------------------
	private void Update () {
	}
}

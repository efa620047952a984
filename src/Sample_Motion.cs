/*
 * Plays a bouncing scale motion on a centered image and gives a button custom scale states, with
 * OnCurveUp reshaping time for both. The image motion waits 1 second, then runs 3.6 seconds from
 * scale 2.1 to 1.0 through the curve. FixedUpdate skips it to its end on the 50th fixed step. A
 * single click on the button toggles Time.timeScale between 0 and 1, pausing or resuming
 * everything driven by scaled time.
 */
using UnityEngine;

public class Sample_Motion : MonoBehaviour {
	// --------------------------------------------------------------------------
	private ZUIImage	mImage;
	/// <summary>
	/// Counts FixedUpdate calls; only the value 50 triggers anything.
	/// </summary>
	private int mCount = 0;
	/// <summary>
	/// Starts true, so the first single click sets it false and stops time.
	/// </summary>
	private bool mToggle = true;

	private void Awake() {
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
		
		ZUIMotion __motion;

		__image = __screen1.AddView<ZUIImage>();
		__image.AlignmentCenter();
		__image.AnchorCenter();
		__image.SetSize( 128, 128);

		// 跳ねる時に突き出ている感じにする例
		// 　時間変化を free 以上にしないと値が大きくて扱いにくい
		__motion = ScriptableObject.CreateInstance<ZUIMotion>();
		__motion.delay = 1.0f;
		__motion.duration = 3.6f;
		__motion.repeat = 0;
		__motion.scale.enabled = true;
		__motion.scale.SetStart( 2.1f, 2.1f);
		__motion.scale.SetEnd( 1.0f, 1.0f );
		__motion.scale.place = ZUIPlace.RelativeAndReplace;
		__motion.scale.SetOnCurveDelegate( OnCurveUp );
		__image.transition.Add ( "Up", __motion );
		__image.transition.Play ( __motion );
		mImage = __image;

		// ボタンの表現方法の見本
		ZUIButton __button;
		__button = __screen1.AddView<ZUIButton>();
		__button.SetSize( 160, 80 );
		__button.SetLocation ( 64, 64 );
		__button.state[ (int)ZUIButton.ZUIStateType.Normal ].SetOnScaleCurveDelegate( OnCurveUp );
		__button.state[ (int)ZUIButton.ZUIStateType.Normal ].duration = 0.6f;
		__button.state[ (int)ZUIButton.ZUIStateType.Normal ].SetScale( 1.0f, 1.0f );
		__button.state[ (int)ZUIButton.ZUIStateType.Normal ].SetOnScaleCurveDelegate( OnCurveUp );
		__button.state[ (int)ZUIButton.ZUIStateType.Press ].scale = new Vector2( 1.1f, 1.1f );
		__button.state[ (int)ZUIButton.ZUIStateType.Press ].duration = 0.2f;
		__button.state[ (int)ZUIButton.ZUIStateType.Press ].SetScale( 1.1f, 1.1f );
		__button.SetOnClickDelegate ( OnClick );
	}

	// --------------------------------------------------------------------------
	private float OnCurveUp( float tFactor ) {
		// Input t is scaled by 0.6 and split into four phases: 0 to 0.2, 0.2 to 0.4, 0.4 to 0.5
		// and 0.5 upward. If each easing maps 0 to 0 and 1 to 1, the output goes 0 down to -1, up
		// to 2, down to 0.5 and back to 1. Example: t = 0.5 gives 0.3, which is local 0.5 in the
		// second phase, so the result is 3e - 1 for the eased value e.
		tFactor *= 0.6f;
		if( ( tFactor >= 0.0f ) && ( tFactor < 0.2f ) ) {
			tFactor /= 0.2f;
			tFactor = ZUIEasing.GetCurve( tFactor, ZUICurve.EaseOut );
			tFactor = - tFactor;
		}else
		if( ( tFactor >= 0.2f ) && ( tFactor < 0.4f ) ) {
			tFactor = ( tFactor - 0.2f ) / 0.2f;
			tFactor = ZUIEasing.GetCurve( tFactor, ZUICurve.EaseInOut );
			tFactor = ( tFactor * 3.0f ) - 1.0f;
		}else
		if( ( tFactor >= 0.4f ) && ( tFactor < 0.5f ) ) {
			tFactor = ( tFactor - 0.4f ) / 0.1f;
			tFactor = ZUIEasing.GetCurve( tFactor, ZUICurve.EaseInOut );
			tFactor = 2.0f - ( tFactor * 1.5f );
		}else
		if( tFactor >= 0.5f ) {
			tFactor = ( tFactor - 0.5f ) / 0.1f;
			tFactor = ZUIEasing.GetCurve( tFactor, ZUICurve.EaseIn );
			tFactor = ( tFactor * 0.5f ) + 0.5f;
		}
		// A negative input matches no branch and is returned as t*0.6.
		return tFactor;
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

	// --------------------------------------------------------------------------
	private void FixedUpdate() {
		mCount ++;
		// With Unity's default fixed step of 0.02 s, the 50th call comes about one second in, well
		// before the 1 s delay plus 3.6 s run would end.
		if( mCount == 50 )
		{
			if( mImage != null ) {
				mImage.transition.SkipToLast();
			}
		}
	}
	// --------------------------------------------------------------------------
	private void OnClick( ZUIPointer p ) {
		if( p.state == ZUIPointerStatus.SingleClick ) {
			mToggle = !mToggle;
			if( mToggle == false ) {
				Time.timeScale = 0.0f;
			}else{
				Time.timeScale = 1.0f;
			}
		}
	}
}

/*
 * Shows a textured image under a 10-by-10 grid effect and steps the effect through a small state
 * machine run by FixedUpdate and screen clicks. Step 0 waits for the current play to finish. Step
 * 1 waits until OnClick sets mIsClick on a single click, then starts a rightward play. Step 2
 * waits for that play to end, starts a leftward one and returns to step 0. mIsClick is the only
 * state passed from the click handler to the loop.
 */
using UnityEngine;

public class Sample_GridEffect : MonoBehaviour {
	private ZUIGridEffect	mGridEffect;
	private int				mStep = 0;
	/// <summary>
	/// Set by OnClick on SingleClick and cleared only when step 1 consumes it, so a click made
	/// during step 0 or 2 is held and acted on as soon as step 1 is reached.
	/// </summary>
	private bool			mIsClick = false;

	// --------------------------------------------------------------------------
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
        __screen1.interaction.enabled = true;
        __screen1.SetOnClickDelegate(OnClick);
        
		__image = __screen1.AddView<ZUIImage>();
		__image.LoadTexture ( "Textures/Icon72x72" );
		__image.AlignmentCenter();
		__image.AnchorCenter ();
		__image.SetSize( __screen1.size );
		
		mGridEffect = __screen1.AddView<ZUIGridEffect>();
		mGridEffect.AlignmentCenter();
		mGridEffect.AnchorCenter();
		mGridEffect.SetSize( __screen1.size );
		mGridEffect.SetGrid( 10, 10 );
		mGridEffect.SetColor( 0xFF000000, 0x00000000 );
		mGridEffect.Play( 1, 1, 0, 1, ZUIGridEffect.ZUIType.Out );
		mGridEffect.SetDepth( -10 );
		mStep = 0;
	}

	// --------------------------------------------------------------------------
	private void FixedUpdate() {
		if( mStep == 0 ) {
			if( mGridEffect.IsPlaying() == true ) {
				return;
			}
			mStep = 1;
			return;
		}
		if( mStep == 1 ) {
			if( mIsClick == false ) {
				return;
			}
			// Cleared before playing so one click starts exactly one cycle.
			mIsClick = false;
			mGridEffect.Play( 0, 0.5f, 1, 0, ZUIGridEffect.ZUIType.Right );
			mStep = 2;
			return;
		}
		if( mStep == 2 ) {
			if( mGridEffect.IsPlaying() == true ) {
				return;
			}
			// Starting a play here makes step 0 wait on it, so the loop does not return to step 1
			// until this play finishes.
			mGridEffect.Play( 0.5f, 0.5f, 0, 1, ZUIGridEffect.ZUIType.Left );
			mStep = 0;
			return;
		}
	}

    // --------------------------------------------------------------------------
    void OnClick(ZUIPointer p)
    {
        if (p.state == ZUIPointerStatus.Click)
        {
            Debug.Log("クリック");
        }
        else if (p.state == ZUIPointerStatus.SingleClick)
        {
            Debug.Log("シングルクリック");
			mIsClick = true;
        }
        else if (p.state == ZUIPointerStatus.DoubleClick)
        {
            Debug.Log("ダブルクリック");
        }
        else if (p.state == ZUIPointerStatus.LongClick)
        {
            Debug.Log("特殊シングルクリック");
        }
    }

	
	// --------------------------------------------------------------------------
	private void Start () {
	}
	
	
	// --------------------------------------------------------------------------
	private void Update () {
	}
}

/*
 * The battle screen's countdown runs as a small state machine: OnEnterState starts a coroutine on
 * mRoot for the tutorial check, the character animation or the countdown, and each coroutine hands
 * control back by calling SwitchState when it ends. Remaining time is always read as
 * mOwner.limitTime divided by mOwner.frameRate. The character animation slides a character in,
 * shakes it, pops up a voice bubble and slides it out again. The countdown loop starts a
 * number-image coroutine once per second without waiting for it, with one exit style for the first
 * number, another for later ones and a third for the last three seconds.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// PN_Battle
/// 説明:
///		カウントダウン部分
/// </summary>
public partial class PN_Battle
{
	/// <summary>
	/// カウントダウンクラス
	/// </summary>
	public partial class PN_CountDown
	{
		enum eCountDownState
		{
			Wait = 0,
			Check,					// ステート確認
			CheckTutorial,
			PlayCharaActionAnim,	// キャラクター演出再生
			PlayCountDown,			// カウントダウン再生
			Finish,					// 終了
			Reset,					// リセット
		}

		#region メソッド ========================================================
		/// <summary>
		/// Only CheckTutorial, PlayCharaActionAnim and PlayCountDown start anything on entry; every
		/// other state does nothing here. The coroutines run on mRoot, so they stop if that object
		/// goes away.
		/// </summary>
		private void OnEnterState( eCountDownState tNewState )
		{
			switch( tNewState ) {
				case eCountDownState.CheckTutorial:
					mRoot.StartCoroutine( IE_CheckTutorial() );
					break;
				case eCountDownState.PlayCharaActionAnim:
					mRoot.StartCoroutine( IE_PlayCharaActionAnim() );
					break;
				case eCountDownState.PlayCountDown:
					mRoot.StartCoroutine( IE_CheckCountDown() );
					break;
			}
		}
		

		/// <summary>
		/// チュートリアル確認
		/// </summary>
		private IEnumerator IE_CheckTutorial()
		{
			// 残り1分
			while( true ) {
				// limitTime is divided by frameRate to get seconds. For example, 1800 at 30 gives
				// 60, which ends the wait. The check repeats once per frame.
				float tRemainingTime = mOwner.limitTime / mOwner.frameRate;
				if( tRemainingTime <= 60.0f ) {
					break;
				}
				yield return null;
			}
			
			// Waits for the one-off limit-time tutorial to finish before going back to Check.
			yield return mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_CheckOneOffTutorial( eTutorialMenuType.LimitTime ) );

			SwitchState(eCountDownState.Check);
		}

		/// <summary>
		/// キャラクター動画
		/// </summary>
		private IEnumerator IE_PlayCharaActionAnim()
		{
			ZUIView tRoot = mRoot.AddView<ZUIImage>( "CountDownChara" );
			tRoot.AnchorCenter();
			tRoot.AnchorCenter();
			
			ZUIImage tImage = tRoot.AddView<ZUIImage>( "CharaImage" );
			tImage.SetTexture( PN_Resources.Load( CHARA_TEX_PATH, typeof( Texture2D ) ) as Texture2D );
			tImage.AnchorLeftCenter();
			tImage.AnchorLeftCenter();
			tImage.SetCenter( 0, 1 );
			tImage.SetDepth( -800 );

			// mUI_CharDepth is the y coordinate at both ends, so the slide is purely horizontal,
			// from x -1000 to -200 over 0.5 s.
			Vector2 tStartPos = new Vector2( -1000.0f, mUI_CharDepth );
			Vector2 tEndPos = new Vector2( -200.0f, mUI_CharDepth );
			
			ZUITransition tTransition = tRoot.transition;
			ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.location.enabled = true;
			tMotion.location.duration = 0.5f;
			tMotion.location.repeat = 0;
			tMotion.location.start = tStartPos;
			tMotion.location.end = tEndPos;
			tMotion.location.curve = ZUICurve.EaseInOut;
			tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			// After the slide-in, the shake below starts without being awaited, so it runs for
			// mWhiteOutTime alongside the voice-bubble steps.
			yield return new WaitForSeconds( tMotion.location.duration );

			// ゆらゆら
			mRoot.StartCoroutine( IE_PlayCharaQuake( tImage, mWhiteOutTime ) );

			// ボイス画像
			ZUIImage tVoiceImage = tRoot.AddView<ZUIImage>( "VoiceImage" );
			tVoiceImage.SetTexture( PN_Resources.Load( VOICE_TEX_PATH, typeof( Texture2D ) ) as Texture2D );
			tVoiceImage.AnchorCenter();
			tVoiceImage.AnchorCenter();
			tVoiceImage.SetDepth( -830 );
			// x is 500 * 0.5 = 250, which puts the bubble right of center and 200 below it.
			tVoiceImage.SetLocation( 500 * 0.5f, -200.0f );
			tVoiceImage.SetSize( 252, 85 );
			
			// ビヨーン
			float tElapsedTime = 0.0f;
			// Scale grows as sin(π/2 · t/T) from 0 to 1 over T = mNextMissionSrideTime. Once
			// elapsed time reaches T it snaps to exactly 1. Each step waits at least one frame and
			// adds Time.deltaTime.
			float tTime = mNextMissionSrideTime;
			do {
				if( tElapsedTime >= tTime ) {
					tVoiceImage.SetScale( 1.0f );
					break;
				} else {
					tVoiceImage.SetScale( Mathf.Sin( ( Mathf.PI * 0.5f ) * tElapsedTime / tTime ) );
				}

				yield return new WaitForSeconds( 0.001f );
				tElapsedTime += Time.deltaTime;
			} while( true );
			
			// Two 0.1 s bounces follow, each ending at scale 1. The first swells with
			// mNextMissionSrideTime as its amplitude, and the second dips by 0.1.
			yield return mRoot.StartCoroutine( IE_PlayBounce( tVoiceImage, 0.1f, mNextMissionSrideTime ) );
			yield return mRoot.StartCoroutine( IE_PlayBounce( tVoiceImage, 0.1f, -0.1f ) );
			
			yield return new WaitForSeconds( 1.0f );
			
			// A new motion slides the character from the end back to the start position.
			// Destroying tRoot afterwards also removes the image and bubble attached to it.
			tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.location.enabled = true;
			tMotion.location.duration = 0.5f;
			tMotion.location.repeat = 0;
			tMotion.location.start = tEndPos;
			tMotion.location.end = tStartPos;
			tMotion.location.curve = ZUICurve.EaseInOut;
			tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.location.duration );
			
			tRoot.Destroy();

			// Counted before handing control back to Check.
			mCharaActionPlayNum++;

			SwitchState( eCountDownState.Check );
		}
		
		/// <summary>
		/// キャラクター画像ゆらゆら
		/// </summary>
		private IEnumerator IE_PlayCharaQuake( ZUIView tImage, float tTime )
		{
			// Each cycle runs four 0.05 s tilts (to +5°, 0, -5°, 0) and adds 0.2 s to the counter.
			// It counts that nominal time, not the real time spent, so tTime 1.0 gives five
			// cycles. At least one cycle always runs.
			float tAngle = 5.0f;
			float tElapsedTime = 0.0f;
			float tDeltaTime = 0.05f;
			
			do {
				yield return mRoot.StartCoroutine( IE_QuakeAnimation( tImage, tDeltaTime, tAngle ) );
				yield return mRoot.StartCoroutine( IE_QuakeAnimation( tImage, tDeltaTime, 0 ) );
				yield return mRoot.StartCoroutine( IE_QuakeAnimation( tImage, tDeltaTime, -tAngle ) );
				yield return mRoot.StartCoroutine( IE_QuakeAnimation( tImage, tDeltaTime, 0 ) );
				
				tElapsedTime += tDeltaTime * 4.0f;
			} while( tElapsedTime < tTime );
		}
		
		/// <summary>
		/// 震え演出
		/// </summary>
		private IEnumerator IE_QuakeAnimation( ZUIView tView, float tTime, float tAngle )
		{
			// A duration of zero or less becomes 1 s, which keeps the division below from dividing
			// by zero.
			if( tTime <= 0.0f ) {
				tTime = 1.0f;
			}
			// Interpolation starts from the view's current rotation, so chained calls pick up
			// where the previous one stopped. The last step snaps to the exact target.
			float tPrevRot = tView.rotation;
			float tElapsedTime = 0.0f;
			
			do {
				if( tElapsedTime <= tTime ) {
					tView.SetRotation( Mathf.Lerp( tPrevRot, tAngle, tElapsedTime / tTime ) );
					
					yield return new WaitForSeconds( 0.001f );
					tElapsedTime += Time.deltaTime;
				} else {
					tView.SetRotation( tAngle );
					
					break;
				}
			} while( true );
		}
		
		/// <summary>
		/// ビヨーン
		/// </summary>
		private IEnumerator IE_PlayBounce( ZUIView tView, float tTime, float tBounce )
		{
			// Scale is 1 + sin(π t/T)·tBounce, so it peaks at the midpoint and returns to 1. For
			// example, tBounce 0.1 peaks at 1.1, and -0.1 dips to 0.9. A duration of zero or less
			// sets scale 1 at once.
			float tElapsedTime = 0.0f;
			
			do {
				if( tElapsedTime >= tTime ) {
					tView.SetScale( 1.0f );
					break;
				} else {
					tView.SetScale( 1.0f + Mathf.Sin( Mathf.PI * tElapsedTime / tTime ) * tBounce );
				}
				
				yield return new WaitForSeconds( 0.001f );
				tElapsedTime += Time.deltaTime;
			} while( true );
		}

		/// <summary>
		/// カウントダウン確認
		/// </summary>
		private IEnumerator IE_CheckCountDown()
		{
			bool tFirst = true;
			int tRemainingTime = 0;
			
			// The hurry-up voice plays once, when the countdown state is entered.
			PN_SoundADX.PlayCV( (int)PN_SoundADX.CV.Hurry_Up );
			
			do {
				// Whole seconds left, truncated. A value of 0 or less ends the loop without
				// showing anything.
				tRemainingTime = (int)( mOwner.limitTime / mOwner.frameRate );
				if( tRemainingTime <= 0 ) {
					break;
				}
				
				// A number is shown only when the second changes and mGameState is 2. Otherwise
				// the loop polls every 0.01 s and leaves mPrevRemainingTime unchanged, so seconds
				// that pass in other game states are skipped.
				if( tRemainingTime != mPrevRemainingTime && mOwner.mGameState == 2 ) {
					
					// The number coroutines are not awaited; the loop waits 1 s itself. The
					// remaining seconds index COUNT_DOWN_CV_NUMBER and COUNT_DOWN_TEX_PATH, so
					// both arrays need an entry for every value shown.
					if( tFirst ) {
						mRoot.StartCoroutine( IE_PlayFirstCountDown( tRemainingTime ) );
						
						tFirst = false;
					} else {
						// Values 3, 2 and 1 use the grow-and-fade version, and larger values use
						// the bounce version.
						mRoot.StartCoroutine(
							( tRemainingTime <= 3 ) ?
							IE_PlaySpecialCountDown( tRemainingTime ) :
							IE_PlayCountDown( tRemainingTime ) );
					}
					
					yield return new WaitForSeconds( 1.0f );
					
					mPrevRemainingTime = tRemainingTime;
				} else {
					yield return new WaitForSeconds( 0.01f );
				}
			} while( tRemainingTime > 1 );
			
			// Reached after 1 has been shown or once the time hits 0.
			SwitchState( eCountDownState.Finish );
		}
		
		private IEnumerator IE_PlayFirstCountDown( int tCountIndex )
		{
			// The image slides up from y -800 to -200 in 0.5 s and holds for
			// mNextMissionSrideTime. It then squeezes its width to 0 in 0.3 s and is destroyed.
			Vector2 tStartPos = new Vector2( 0.0f, -800.0f );
			Vector2 tEndPos = new Vector2( 0.0f, -200.0f );
			Vector2 tStartScale = new Vector2( 1, 1 );
			Vector2 tEndScale = new Vector2( 0, 1 );
			
			PN_SoundADX.PlayCV( COUNT_DOWN_CV_NUMBER[ tCountIndex ] );
			
			ZUIImage tImage = mRoot.AddView<ZUIImage>( "CountDownImage" );
			tImage.SetTexture( PN_Resources.Load( COUNT_DOWN_TEX_PATH[ tCountIndex ], typeof( Texture2D ) ) as Texture2D );
			tImage.AnchorCenter();
			tImage.AnchorCenter();
			tImage.SetSize( 94, 122 );
			tImage.SetDepth( -800 );
			
			ZUITransition tTransition = tImage.transition;
			ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.location.enabled = true;
			tMotion.location.duration = 0.5f;
			tMotion.location.repeat = 0;
			tMotion.location.start = tStartPos;
			tMotion.location.end = tEndPos;
			tMotion.location.curve = ZUICurve.EaseInOut;
			tMotion.location.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.location.duration );
			yield return new WaitForSeconds( mNextMissionSrideTime );
			
			tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.scale.enabled = true;
			tMotion.scale.duration = 0.3f;
			tMotion.scale.repeat = 0;
			tMotion.scale.start = tStartScale;
			tMotion.scale.end = tEndScale;
			tMotion.scale.curve = ZUICurve.EaseInQuad;
			tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.scale.duration );
			tImage.Destroy();
		}
		
		private IEnumerator IE_PlayCountDown( int tCountIndex )
		{
			// The image starts at width 0 and bounces open. After 0.5 s a 0.3 s squeeze back to
			// width 0 begins, so each image is destroyed 0.8 s after it appears, before the caller
			// starts the next one 1 s later.
			Vector2 tStartScale = new Vector2( 1, 1 );
			Vector2 tEndScale = new Vector2( 0, 1 );
			
			PN_SoundADX.PlayCV( COUNT_DOWN_CV_NUMBER[tCountIndex] );
			
			ZUIImage tImage = mRoot.AddView<ZUIImage>( "CountDownImage" );
			tImage.SetTexture( PN_Resources.Load( COUNT_DOWN_TEX_PATH[ tCountIndex ], typeof( Texture2D ) ) as Texture2D );
			tImage.AnchorCenter();
			tImage.AnchorCenter();
			tImage.SetLocation( 0, -200.0f );
			tImage.SetDepth( -800 );
			
			ZUITransition tTransition = tImage.transition;
			ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.scale.enabled = true;
			tMotion.scale.duration = mNextMissionSrideTime;
			tMotion.scale.repeat = 0;
			tMotion.scale.start = tEndScale;
			tMotion.scale.end = tStartScale;
			tMotion.scale.curve = ZUICurve.EaseOutBounce;
			tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( 0.5f );
			
			tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.scale.enabled = true;
			tMotion.scale.duration = 0.3f;
			tMotion.scale.repeat = 0;
			tMotion.scale.start = tStartScale;
			tMotion.scale.end = tEndScale;
			tMotion.scale.curve = ZUICurve.EaseInQuad;
			tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.scale.duration );
			
			tImage.Destroy();
		}
		
		private IEnumerator IE_PlaySpecialCountDown( int tCountIndex )
		{
			// The entrance matches IE_PlayCountDown. The exit instead grows the image from 1 to
			// 1.4 while fading alpha from 1 to 0 over 0.3 s.
			Vector2 tStartScale = new Vector2( 0, 1 );
			Vector2 tEndScale = new Vector2( 1, 1 );
			
			Vector2 tFinalStartScale = new Vector2( 1, 1 );
			Vector2 tFinalEndScale = new Vector2( 1.4f, 1.4f );
			
			PN_SoundADX.PlayCV( COUNT_DOWN_CV_NUMBER[tCountIndex] );

			ZUIImage tImage = mRoot.AddView<ZUIImage>( "CountDownImage" );
			tImage.SetTexture( PN_Resources.Load( COUNT_DOWN_TEX_PATH[ tCountIndex ], typeof( Texture2D ) ) as Texture2D );
			tImage.AnchorCenter();
			tImage.AnchorCenter();
			tImage.SetLocation( 0, -200.0f );
			tImage.SetSize( 94, 122 );
			tImage.SetDepth( -800 );
			
			ZUITransition tTransition = tImage.transition;
			ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.scale.enabled = true;
			tMotion.scale.duration = mNextMissionSrideTime;
			tMotion.scale.repeat = 0;
			tMotion.scale.start = tStartScale;
			tMotion.scale.end = tEndScale;
			tMotion.scale.curve = ZUICurve.EaseOutBounce;
			tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( 0.5f );
			
			tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.scale.enabled = true;
			tMotion.scale.duration = 0.3f;
			tMotion.scale.repeat = 0;
			tMotion.scale.start = tFinalStartScale;
			tMotion.scale.end = tFinalEndScale;
			tMotion.scale.curve = ZUICurve.EaseInQuad;
			tMotion.scale.place = ZUIPlace.AbsoluteAndReplace;

			tMotion.alpha.enabled = true;
			tMotion.alpha.duration = 0.3f;
			tMotion.alpha.repeat = 0;
			tMotion.alpha.start = 1.0f;
			tMotion.alpha.end = 0.0f;
			tMotion.alpha.curve = ZUICurve.EaseInQuad;
			tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
			tTransition.Play( tMotion );
			
			yield return new WaitForSeconds( tMotion.scale.duration );
			
			tImage.Destroy();
		}
		#endregion
	}
}

/*
 * Provides the lock overlay for a campaign area: Initialize loads a one-shot unlock animation into
 * an SsSprite and pauses it. IE_PlayBreakAnim later plays it with a skip button on the stage view
 * and then destroys this component. The sprite is set to destroy itself when it ends, and
 * Initialize must run before anything plays the sprite.
 */
using System.Collections;
using UnityEngine;

public class PN_CampaignLockIcon : ZUIView
{
	public static float BREAK_DURATION_TIME			= 3f; 
	
	private ZUIView mRoot {
		get {
			return this;
		}
	}

	private SsSprite mSsSprite;
	private PN_Battle_ResultSkipButton mSkipButton;
	private ZUIView mStageView;
	
	public void Initialize( ZUIView tStageView ) {
		mStageView				= tStageView;
	
		SsAnimation animation	= PN_Resources.Load( "Animation/Direction", "Char/chara_unlock_ssa", typeof(SsAnimation) ) as SsAnimation;
		mSsSprite				= mRoot.AddComponent<SsSprite>();
		mSsSprite.name			= "Lock";
		mSsSprite.Animation		= animation;
		mSsSprite.PlayAtStart	= false;
		mSsSprite.PlayCount		= 1;
		mSsSprite.DestroyAtEnd	= true;
		// The sprite is rotated 180 degrees about Y, which mirrors it horizontally.
		mSsSprite.Rotation.Set( 0, 180, 0 );
		mSsSprite.Pause();
	}
	
	public IEnumerator IE_PlayBreakAnim() {
		ShowSkipButton();
		mSsSprite.Play();
		
		while (mSsSprite.IsPlaying()) {
			// ShowSkipButton runs first, so a skip here happens only when the button is clicked.
			if( IsSkip ) {
				PN_SoundADX.StopSEAll();
				mSsSprite.Speed		= 1000;
				break;
			}
			yield return null;
		}
		
		HideSkipButton();
		
		DestroyImmediate(this);
	}
	
	private void ShowSkipButton()
	{
		mSkipButton		= mStageView.AddView<PN_Battle_ResultSkipButton>();
		mSkipButton.Initialize();
	}
	
	private bool IsSkip
	{
		get {
			return mSkipButton == null || (mSkipButton != null && mSkipButton.isClicked);
		}
	}
	
	private void HideSkipButton()
	{
		if( mSkipButton == null ) {
			return;
		}
		mSkipButton.HideAnimation();
	}
	
	/// <summary>
	/// Replaces the view that ShowSkipButton uses as the parent for the skip button.
	/// </summary>
	public void SetStageView( ZUIView tStageView ) {
		mStageView	= tStageView;
		Debug.Log( "$$$$$$$$ " + mStageView );
	}
}

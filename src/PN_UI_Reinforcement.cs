/*
 * Builds and runs the battle's reinforcement button. Create adds a button with a frame under the
 * given parent and stores the battle. A press with pointer state 1 asks that battle to summon
 * help, sets the used flag and hides the button. ShowUnitIcon stacks a monster icon on the button
 * and starts a coroutine, hosted on the battle's root, that animates the icon and shows a timed
 * speech bubble with the user's name. Hide destroys every stacked icon and hides the button, and
 * Create must run before any of these because they use the button and battle it stores.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PN_UI_Reinforcement
{
	public PN_Battle owner;
	
	ZUIButton mButton;
	/// <summary>
	/// Reset to false by Create, set by OnClick and read through IsHelpUse.
	/// </summary>
	bool mHelpAppry = false;		//!< 援軍要請したかフラグ
	
	/// <summary>
	/// Icons added by ShowUnitIcon, in order. Its count sets the next icon's slot, and Hide empties
	/// it.
	/// </summary>
	List<ZUIImage> mShapeList = new List<ZUIImage>();
	
	public PN_UI_Reinforcement()
	{
	}
	
	/**
	 * @brief 応援要請を使用したか
	 */
	public bool IsHelpUse
	{
		get { return mHelpAppry; }
	}
	
	public void Show()
	{
		mButton.SetActive( true );
	}
	
	public void ShowUnitIcon( int tMonsterId, string tUserName )
	{
		ZUIImage tShape = mButton.AddView<ZUIImage>( "Shape_" + tMonsterId  );
		tShape.AlignmentCenter();
		tShape.AnchorCenter();
		tShape.SetTexture( PN_MonsterSprite.LoadFullIconTexture( tMonsterId ) );
		// Each new icon sits 50 units right of the previous one with a lower depth: the first at x
		// -50 and depth -10, the third at x 50 and depth -30.
		tShape.SetDepth( -10f * (mShapeList.Count+1) );
		tShape.SetLocationX( -50f + 50f * mShapeList.Count );
		tShape.SetSize( 84f, 84f );
		mShapeList.Add( tShape );
		
		// The coroutine runs on the battle root's component, so the animation keeps going after
		// this call returns.
		owner.mRoot.StartCoroutine( IE_PlayUnitIconAnim( tShape, tUserName ) );
	}
	
	IEnumerator IE_PlayUnitIconAnim( ZUIImage tView, string tUserName )
	{
		// The icon starts transparent with interpolation factor 1 toward white. The first loop
		// fades it in while growing it to 1.2 over 0.3 s. The second loop eases the factor to 0
		// and the scale back to 1.
		tView.SetAlpha( 0f );
		tView.SetOperation( ZUIRenderer.ZUIOperation.Interpolation );
		tView.SetInterpolationFactor( 1f );
		tView.SetColor( Color.white );
		
		float TIME = 0.3f;
		
		//出現
		float taElapsedTime = 0f;
		while( true )
		{
			// The check comes before the lerp, so the last step snaps to the end values even when
			// elapsed time overshoots TIME.
			if( taElapsedTime > TIME )
			{
				tView.SetAlpha( 1f );
				tView.SetScale( 1.2f );
				break;
			}
			tView.SetAlpha( Mathf.Lerp( 0f, 1f, taElapsedTime/TIME ) );
			tView.SetScale( Mathf.Lerp( 1f, 1.2f, taElapsedTime/TIME ) );
			
			// Waits about one frame, then adds that frame's deltaTime, so the tween follows real
			// frame timing.
			yield return new WaitForSeconds( 0.0001f );
			taElapsedTime += Time.deltaTime;
		}
		
		//表示待機
		taElapsedTime = 0f;
		while( true )
		{
			if( taElapsedTime > TIME )
			{
				tView.SetAlpha( 1f );
				tView.SetInterpolationFactor( 0f );
				tView.SetScale( 1f );
				break;
			}
			tView.SetInterpolationFactor( Mathf.Lerp( 1f, 0f, taElapsedTime/TIME ) );
			tView.SetScale( Mathf.Lerp( 1.2f, 1f, taElapsedTime/TIME ) );
			
			yield return new WaitForSeconds( 0.0001f );
			taElapsedTime += Time.deltaTime;
		}
		
		//吹き出し
		ZUIImage taSpeech = tView.AddView<ZUIImage>( "speech" );
		taSpeech.SetTexture( PN_Resources.Load( "Textures/_Scene_30_Game/Help/speech", typeof(Texture2D) ) as Texture2D  );
		taSpeech.AlignmentCenter();
		taSpeech.AnchorCenter();
		taSpeech.SetDepth( -30f );
		taSpeech.SetLocation( 110f, 70f );
		ZUILabel taLabel = taSpeech.AddView<ZUILabel>( "label" );
		taLabel.AlignmentCenter();
		taLabel.AnchorCenter();
		taLabel.SetSize( 211f, 23f );
		taLabel.SetLocation( -6f, -15f );
		// The label shows the user name followed by the localised suffix.
		taLabel.SetText( tUserName + PN_M_Label.Label("game_reinforce_from") );
		taLabel.SetColor( Color.black );
		taLabel.SetDepth( -50f );
		
		//吹き出し出現
		TIME = 0.2f;
		// The bubble scales in over 0.2 s, stays for 2 s, scales out over 0.2 s and is then
		// destroyed. The icon itself stays until Hide.
		taElapsedTime = 0f;
		while( true )
		{
			if( taElapsedTime > TIME )
			{
				taSpeech.SetScale( 1f );
				break;
			}
			taSpeech.SetScale( Mathf.Lerp( 0f, 1f, taElapsedTime/TIME ) );
			
			yield return new WaitForSeconds( 0.0001f );
			taElapsedTime += Time.deltaTime;
		}
		
		yield return new WaitForSeconds( 2f );
		
		//吹き出し消去
		taElapsedTime = 0f;
		while( true )
		{
			if( taElapsedTime > TIME )
			{
				taSpeech.SetScale( 0f );
				break;
			}
			taSpeech.SetScale( Mathf.Lerp( 1f, 0f, taElapsedTime/TIME ) );
			
			yield return new WaitForSeconds( 0.0001f );
			taElapsedTime += Time.deltaTime;
		}
		taSpeech.Destroy();
	}
	
	public void Hide()
	{
		for( int i = 0; i < mShapeList.Count; ++i )
		{
			mShapeList[i].Destroy();
		}
		// Clearing makes the next ShowUnitIcon start again at slot x -50.
		mShapeList.Clear();
		
		mButton.SetActive( false );
	}
	
	/**
	 * @breif 援軍要請
	 */
	public void Create( PN_Battle tOwner, ZUIView tParent )
	{
		float uiScale = tOwner.uiScale;
		
		// Kept for OnClick and ShowUnitIcon, which both call into the battle.
		this.owner = tOwner;
		
		// UI表示
		ZUIButton button = tParent.AddView<ZUIButton>( "Reinforcement" );
		button.SetTexture( PN_Resources.Load( "Textures/_Scene_30_Game/Help/base", typeof(Texture2D) ) as Texture2D );
		button.AlignmentLeftTop();
		button.AnchorLeftTop();
		button.SetScale( uiScale );
		button.SetDepth( -1f );
		button.SetCenter( 0f, 0f );
		button.SetLocation( 340f*uiScale, 5f*uiScale );
		button.SetOnClickDelegate( OnClick );
		button.SetColliderPadding( 20f, 20f, 0f, 0f );
		mButton = button;
			
			ZUIImage image = button.AddView<ZUIImage>( "ReinforceFrame" );
			image.SetTexture( PN_Resources.Load( "Textures/_Scene_30_Game/Help/frame", typeof(Texture2D) ) as Texture2D );
			image.AlignmentCenter();
			image.AnchorCenter();
			image.SetDepth( -20f );
	
		//援軍－Help
		mHelpAppry = false;
	}
	
	public void OnClick( ZUIPointer p )
	{
		// Only pointer state 1 summons. The button is then hidden, so help can be requested once
		// until Show runs again.
		if( p.state == 1 )
		{
			owner.SummonHelpArmy();
			mHelpAppry = true;
			
			if( mButton != null )
			{
				mButton.SetActive( false );
			}
		}
	}
}

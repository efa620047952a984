/*
 * Shows an animation from the owner's mBallonAnim above a unit: a farm-scene UI monster or a
 * battle unit. The animation stays attached to the unit while it plays. Each Create overload
 * builds a 96×96 root view and a scaled figure view, then plays the animation at the given index:
 * twice in the farm version, once in the battle version. Action moves the root to the unit's
 * GetBallonPosition each call and returns false once the animation stops. Destroy removes both
 * views.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

public class PN_Ballon {
	ZUIView	rootView;
	ZUIView	figureView;
	PN_Battle			mOwner;
	PN_UnitMovable		mUnit;

	// ホームの場合の設定
	PN_Scene_0100_MyFarm	mMyFarmOwner;
	PN_UI_UnitMonster		mUiUnit;
	/******************************************************************************************************/
	public void Create( PN_Scene_0100_MyFarm tOwner , ZUIView tBG , PN_UI_UnitMonster tUnit , int type , float x , float y , float depth ) {
		
		// Only mMyFarmOwner and mUiUnit are set here; mUnit stays null, which is how Action knows
		// to follow mUiUnit.
		mMyFarmOwner	= tOwner;
		mUiUnit			= tUnit;
		
		rootView		= tBG.AddView<ZUIView>("Ballon");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetSize( 96 , 96 );
		rootView.SetCenter( 0.5f , 1 );
		rootView.SetScale( 1f , 1f , 1f );
		rootView.SetLocation( x , y );
		rootView.depth	= depth;
		
		figureView				= rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		figureView.SetSize ( 96 , 96 );
		figureView.SetCenter ( 0.5f , 1 );
		// Size buckets: up to 2 gives 0.7, up to 4 gives 1.0 and up to 5 gives 1.3; sizes above 5
		// get no SetScale call here.
		if( mUiUnit.monsterData.monsterSize <= 2 ) {
			figureView.SetScale( 0.7f , 0.7f , 0.1f );
		}else if( mUiUnit.monsterData.monsterSize <= 4 ) {
			figureView.SetScale( 1.0f , 1.0f , 0.1f );
		}
		else if( mUiUnit.monsterData.monsterSize <= 5 ) {
			figureView.SetScale( 1.3f , 1.3f , 0.1f );
		}
		figureView.SetLocation ( 0f , 0f );
		figureView.depth		= 0;

		SsSprite tSprite				= figureView.gameObject.AddComponent<SsSprite>();
		// type must be a valid index into the owner's mBallonAnim.
		SsAnimation tAnimation			= mMyFarmOwner.mBallonAnim[ type ];
		tSprite.Animation				= tAnimation;
		tSprite.PlayAtStart			= false;
		tSprite.PlayCount				= 2;
		tSprite.Play();
	}

	public void Create( PN_Battle tOwner , ZUIView tBG , PN_UnitMovable tUnit , int type , float x , float y , float depth ) {
		
		mOwner		= tOwner;
		mUnit		= tUnit;

		rootView		= tBG.AddView<ZUIView>("Ballon");
		rootView.AlignmentCenterTop();
		rootView.AnchorCenter();
		rootView.SetSize( 96 , 96 );
		rootView.SetCenter( 0.5f , 1 );
		rootView.SetScale( 1f , 1f , 1f );
		rootView.SetLocation( x , y );
		rootView.depth	= depth;
		
		figureView				= rootView.AddView<ZUIView>("Figure");
		figureView.AlignmentCenter();
		figureView.AnchorCenter();
		figureView.SetSize ( 96 , 96 );
		figureView.SetCenter ( 0.5f , 1 );
		if( mUnit is PN_UnitMonster ) {
			PN_UnitMonster	tMonster	= (PN_UnitMonster)mUnit;
			if( tMonster.monster.monsterSize <= 2 ) {
				figureView.SetScale( 0.7f , 0.7f , 0.1f );
			}else if( tMonster.monster.monsterSize <= 4 ) {
				figureView.SetScale( 1.0f , 1.0f , 0.1f );
			}
			else if( tMonster.monster.monsterSize <= 5 ) {
				figureView.SetScale( 1.3f , 1.3f , 0.1f );
			}
		}
		else {
			// Any unit other than a PN_UnitMonster gets the largest scale, 1.3.
			figureView.SetScale( 1.3f , 1.3f , 0.1f );
		}
		figureView.SetLocation ( 0f , 0f );
		figureView.depth		= 0;

		SsSprite tSprite				= figureView.gameObject.AddComponent<SsSprite>();
		SsAnimation tAnimation			= mOwner.mBallonAnim[ type ];
		tSprite.Animation				= tAnimation;
		tSprite.PlayAtStart			= false;
		tSprite.PlayCount				= 1;
		tSprite.Play();
	}
	
	
	/******************************************************************************************************/
	public bool IsPlayAnimation() {
		// Reports false when the figure has no SsSprite, so Action then returns false too.
		SsSprite tSprite = figureView.gameObject.GetComponent<SsSprite>();
		if( tSprite == null ) {
			return false;
		}
		return tSprite.IsPlaying();
	}
	
	
	/******************************************************************************************************/
	public bool Action() {
		
		if( IsPlayAnimation() == false ) {
			return false;
		}
		// Creating through the battle overload sets mUnit; otherwise the farm mUiUnit is followed.
		if( mUnit != null ) {
			rootView.SetLocation( mUnit.GetBallonPosition( true ).x , mUnit.GetBallonPosition( true ).y );
		}
		else {
			rootView.SetLocation( mUiUnit.GetBallonPosition( true ).x , mUiUnit.GetBallonPosition( true ).y );
		}
		return	true;
	}
	

	/******************************************************************************************************/
	// バルーンを削除
	public void Destroy(){
		
		// rootView is set to null afterwards, so a second call does nothing.
		if( rootView != null ){
			
			SsSprite tSprite = figureView.gameObject.GetComponent<SsSprite>();
			GameObject.Destroy(tSprite.gameObject);
			tSprite = null;
			
			GameObject.Destroy ( rootView.gameObject );
			rootView = null;
		}
	}
}

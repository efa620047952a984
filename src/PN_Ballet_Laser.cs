/*
 * Fires a horizontal laser from the player fortress cannon that paralyzes and damages enemy
 * monsters within a fixed x distance for a set number of Action calls. Action drives an int-backed
 * state. In __READY, the first call builds the effect via makeBallet and moves to __ATTACK. Each
 * __ATTACK call counts down mAttackTime, keeps the fortress sprite in a loop section and calls
 * Attack. __END waits for the fortress animation, then returns false. DelegateKeyframeCallback can
 * also end the attack from sprite user data, and CreateLaser and CreateLaserSprite build an angled
 * strip of tiles.
 */
using System;
using System.Linq.Expressions;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

/// <summary>
/// レーザー
/// 横一直線のレーザー
/// </summary>
public class PN_Ballet_Laser : PN_Ballet {
	
	enum state {
		__NON,
		__READY,
		__ATTACK,
		__END,
	}

	// デバッグ総数
	const int 		debNum			= 10;

	// レーザーサイズ系
	const float		mSizeW			= 126;
	const float		mSizeH			= 64;

	const int		mDebMonsterNum	= 3;

	// アニメーション再生オブジェクト
	SsAnimation		mBulletEffectAnim;
	
	// 攻撃時間
	float			mAttackTime;

	SsSprite		mFortressSprite = null;

	/// <summary>
	/// Starts in __READY, so the first Action call builds the effect.
	/// </summary>
	int mState			= (int)state.__READY;

	/******************************************************************************************************/
	public override void makeBallet()
	{
		// 攻撃設定時間を変更
		mAttackTime		= this.parameterF2 * 30;
		
		// ディレクトリ名
		string tBaseDir = "Sprites/FortressSkill";
		
		// ファイル名の作成(.png)
		string tPngFileName = tBaseDir + "/" + "@" + string.Format( "{0:D4}" , 5 ) + "b" ;

		// スキルSEを鳴らす
		PN_P_FortressData	tFortressData	= PN_P_FortressData.current;
		PN_SoundADX.PlaySE( tFortressData.skillAttackSe );
		
		// ssaアニメーションファイルを読み込み
		mBulletEffectAnim		= PN_Resources.Load( tPngFileName ,  "Animations/thunderbolt2_ssa" , typeof( SsAnimation ) ) as SsAnimation;
		
		rootView.AlignmentCenterTop();
		rootView.AnchorCenterTop();
		rootView.SetCenter( 0.5f , 1f );
		rootView.SetSize ( 1f ,1f );
		rootView.SetLocation ( 0f , 0f );
		
		// レーザービームを作成する
		MakeEffect( mPlayerFortress.GetCannonX() , mPlayerFortress.GetCannonY() );
		
		// 攻撃アニメーターを取る
		mFortressSprite		= mPlayerFortress.GetSprite();
	}

	
	/******************************************************************************************************/
	// 弾道アニメーション作成（レーザー型）メイン
	public void MakeEffect( float laserX , float laserY )
	{
		ZUIView tCylinder = rootView.AddView<ZUIView>("Translate");
		tCylinder.AlignmentCenterTop();
		tCylinder.AnchorCenter();
		tCylinder.SetSize(1f,1f);
		tCylinder.SetCenter(0.5f,0.5f);
		tCylinder.SetLocation( laserX , laserY );
		tCylinder.SetScale( 1f , 1f , 0.01f );
		tCylinder.depth		= 0;
		
		ZUIView tSpriteView = tCylinder.AddView<ZUIView>("Figure");
		tSpriteView.AlignmentCenterTop();
		tSpriteView.AnchorCenterTop();
		tSpriteView.SetCenter(0.5f,1f);
		tSpriteView.SetSize(256,256);
		tSpriteView.SetLocation(0f,0f);
		
		mSpriteObj		= tSpriteView.gameObject.AddComponent<SsSprite>();
		
		// アニメーション再生
		PlayAnimation( tSpriteView , mBulletEffectAnim , 0 , mOwner.gameSpeed );
	}
	
	
	// 指定したビューでアニメーションを再生
	public void PlayAnimation(ZUIView spriteView , SsAnimation tAnimation , int tLoop , float tSpeed ){
		
		// Does nothing when the view has no SsSprite, which is why MakeEffect adds one first.
		// Random.Range with ints excludes EndFrame, so playback starts at a random frame from 0 to
		// EndFrame − 1.
		SsSprite tSprite = spriteView.gameObject.GetComponent<SsSprite>();
		if( tSprite != null ){
			tSprite.Animation = null;
			tSprite.hFlip = true;
			tSprite.Animation = tAnimation;
			tSprite.Speed = tSpeed;
			tSprite.PlayAtStart = false;
			tSprite.PlayCount = tLoop;
			tSprite.AnimFrame = UnityEngine.Random.Range ( 0 , tSprite.Animation.EndFrame ) ;
			tSprite.Play();
		}
	}	


	/******************************************************************************************************/
	// キーフレームのコールバック
	public void DelegateKeyframeCallback( SsPart part , SsAttrValueInterface value ) {
		// Acts only in __ATTACK and ends on the string "shot_end" or the number 2. Unlike the
		// timer path, it does not set the fortress sprite to frames 55–90.
		SsUserDataKeyValue tValue = (SsUserDataKeyValue)value;
		if( mState == (int)state.__ATTACK ) {
			if( tValue.String == "shot_end" || tValue.Num == 2 ) {
				mState	= (int)state.__END;
				if( rootView != null ) {
					rootView.SetActive( false );
				}
			}
		}
	}
	

	public override bool Action()
	{
		switch ( mState ) {
			case (int)state.__NON :
				break;
			case (int)state.__READY :
				makeBallet();
				mState		= (int)state.__ATTACK;
				break;
			case (int)state.__ATTACK :
				mAttackTime--;
				if( mAttackTime < 0 ) {
					mState	= (int)state.__END;
					if( rootView != null ) {
						rootView.SetActive( false );
					}
					// On the timer ending, the fortress sprite plays frames 55–90 once; __END then
					// waits for the fortress animation to stop.
					mFortressSprite.AnimFrame	= 55;
					mFortressSprite.SetStartEndFrame( 55 , 90 );
					mFortressSprite.PlayCount	= 1;
					mFortressSprite.Play();
				}
				else {
					// While attacking, reaching frame 38 restarts the 19–38 section, so the
					// fortress stays in that range until the countdown ends.
					if( mFortressSprite.AnimFrame >= 38 ) {
						mFortressSprite.SetStartEndFrame( 19 , 38 );
						mFortressSprite.PlayCount	= 0;
						mFortressSprite.Play();
					}
					Attack();
				}
				break;
			case (int)state.__END :
				if( mPlayerFortress.IsPlayAnimation() == false ) {
					mPlayerFortress.PlayAnimation( 0 , 0 , false );
					return false;
				}
				break;
		}
		return true;
	}


	/// <summary>
	/// Runs on every __ATTACK call, so damage is applied each call to every enemy in range; it
	/// stops early once the laser sprite finishes.
	/// </summary>
	void Attack() {
		if( mSpriteObj == null ) {
			return ;
		}
		if( mSpriteObj.IsAnimationFinished() ) {
			return ;
		}
		
		float	tAttackPower	= this.parameterF1;
        // The cast applies before the multiply, so parameterF3 = 1.5 gives 1 × 30 = 30, not 45.
        int     tParaSec        = (int)this.parameterF3 * 30 ;
		
		for( int i = 0 ; i < mOwner.mUnitList.Count ; i ++ ) {
			// 敵だけ処理
			if( mOwner.mUnitList[i].site == (int)GameSys.Game.site._PLAYER ) continue;
			// 城は処理しない
			if( mOwner.mUnitList[i] as PN_UnitFortress != null ) continue;
			PN_UnitMonster			tMonster = mOwner.mUnitList[i] as PN_UnitMonster;
			// 死亡していたら処理しない
			if( tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_DEATH ) continue;
			// 出撃待機中は処理しない
			if( tMonster.mUnitState == (int)GameSys.Unit.unitState.__STATE_APPEAR ) continue;
			
			// 自分のX座標をみて
			float	fromX	= this.mPlayerFortress.GetCollisionCenterX();
			float	toX		= tMonster.GetCollisionCenter().x ;

			// Only an upper bound is used, so every enemy whose center is less than 430 right of
			// the fortress center is hit, including ones to its left.
			float	distanceX		= toX - fromX;

			if( distanceX < 430 ) {
				// 行動停止
				if( tMonster.mUnitState != (int)GameSys.Unit.unitState.__STATE_PARALYZED ) {
					tMonster.ReceiveParalyzed( tParaSec );
				}
				// ダメージを与える
				tMonster.ReceiveDamageByCannon( mPlayerFortress , tAttackPower , 0 , false , 3 );
			}
		}
	}



	/******************************************************************************************************/
	protected void CreateLaser( float sourceX , float sourceY , float targetX , float targetY, float laserX , float laserY )
	{
		//移動先と踏み台の相対位置座標の差を取る
		float kX = targetX - sourceX;
		float kY = targetY - sourceY;
		
		//レーザー作成
		float radian = Mathf.Atan2( kY , kX );
		// Example: a difference of (300, 400) gives a length of 500 and about 53.13 degrees, which
		// CreateLaserSprite receives negated.
		float angle = radian * Mathf.Rad2Deg;
		float line = Mathf.Sqrt(Mathf.Pow(kX,2) + Mathf.Pow(kY,2));
		
		// 射程が３０以下なら生成しない
		if( line < 30 ){
			return;
		}
		
		// レーザーの生成
		CreateLaserSprite ( -angle , line , laserX, laserY );
		
	}
	protected void CreateLaserSprite ( float angle , float line , float laserX , float laserY) {
		
		//平行移動 回転用
		ZUIView tTranslate = rootView.AddView<ZUIView>("Translate");
		tTranslate.AlignmentLeftCenter();
		tTranslate.AnchorLeftCenter();
		tTranslate.SetSize( line , mSizeH );
		tTranslate.SetCenter( 0, 0.5f );
		tTranslate.SetLocation( laserX , laserY );
		tTranslate.SetScale(1f, 1f, 0.01f);
		tTranslate.SetRotation( angle );
		tTranslate.depth	 = 0f;
		
		//反復用ループ
		int i = 0;
		// i is declared outside the loop so the remainder tile can reuse it. For length 500, three
		// full 126-wide tiles go at 0, 126 and 252, and the last tile sits at 378 with width 500 −
		// 378 = 122.
		for (; i < (int)(line / mSizeW); i++) {
			ZUIView tFigure = tTranslate.AddView<ZUIView>("Figure");
			tFigure.AlignmentLeftCenter();
			tFigure.AnchorLeftCenter();
			tFigure.SetCenter(0.5f , 0.5f );
			tFigure.SetScale(1f, 1f, 0.1f);
			tFigure.SetSize(mSizeW,mSizeH);
			tFigure.SetLocation( mSizeW*i , 0f );
			tFigure.gameObject.AddComponent<SsSprite>();
		}
		
		ZUIView tFigure2 = tTranslate.AddView<ZUIView>("Figure");
		tFigure2.AlignmentLeftCenter();
		tFigure2.AnchorLeftCenter();
		tFigure2.SetCenter(0.5f , 0.5f );
		tFigure2.SetScale(1f, 1f, 0.1f);
		tFigure2.SetSize(line - (mSizeW*i),mSizeH);
		tFigure2.SetLocation( mSizeW*i , 0f );
		tFigure2.gameObject.AddComponent<SsSprite>();
	}
}

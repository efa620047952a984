/*
 * Runs the automatic monster fusion result screen. IE_AutCombine is the entry coroutine. It shows
 * a price window, or returns early when PN_Work has nothing to show. Otherwise it fades a mask,
 * builds a new PN_UI_AutoCombine and calls its OnFixedUpdate once per frame until IsFinish, then
 * cuts the screen out, destroys it and calls the callback. OnFixedUpdate is a step machine that
 * starts one coroutine per stage and idles while isCorutin is set; the stages are the fusion
 * sprite animation, evolution or limit-break windows, per-monster detail panes and then window
 * out. Each stage reads the shared list PN_Work.combineAniamtion.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 自動合成UI.
/// 
/// SSLIB用
/// 
/// </summary>
public class PN_UI_AutoCombine : PN_UI_TDCombineBase
{
	// PN_UI_CommonBgの_BG_TYPEと同じ並びにすること
	public enum __BG_TYPE : int
	{
		__ROOM = 0,
		__OUTSIDE,
	};

	//////////////////////////////////////////////////
	// Private Variable
	//////////////////////////////////////////////////
	private const int	MSTEP_END			= 900;										// 終了ステップ
	private const int	MSTEP_WINDIO_OUT	= 800;										// ウィンドウアウトステップ

	protected ZUIView    mMonsterIconRoot;											// Monster Icon のルートデータ
    private PN_Battle_ResultSkipButton mSkipButton;									// スキップボタン
	/// <summary>
	/// Stage of OnFixedUpdate: 0 is the fusion animation, 20 the evolution windows, 50 the detail
	/// panes, MSTEP_END waits for window out, and 999 means finished, which IsFinish reads.
	/// </summary>
	private int			mStep;														// 動作状態
	private int 		mTime;														// 経過時間
	private	bool		mEffectExit;												// ボタンに触ったか
	private	int			mSpeed = 1;													// 演出の速度

	private SsAnimation mCombineAnimation;
	private ZUIView mConbineSSAView = null;
	private SsSprite mCombineSprite;
	

	public delegate bool OnFinishDelegateToPush();								// 終了関数
	private OnFinishDelegateToPush    mCallBack;									// 終了後実行関数
	
	/// <summary>
	/// Current angle and radius of the circling icons in RoundEffect; both change on every call.
	/// </summary>
	private float mDeg		= 90;													// 演出回転角度
	private float mDistance	= 200;		                    						// 演出の外周距離
	private const float mDegMax			= 540;										// 演出回転角度 最大値
	private const float mDistanceMax	= 200;		                    			// 演出の外周距離 最大値
	
	private bool isExpEffectSound = false;
	private ADXAudioSource ExpSeSource = null;

	/// <summary>
	/// Set while a stage coroutine runs so OnFixedUpdate does not start another one. Each coroutine
	/// clears it when done, after mStep already names the next stage.
	/// </summary>
	protected bool isCorutin			= false;										// 演出中のコルーチン

	//////////////////////////////////////////////////
	// Init and Update methods
	//////////////////////////////////////////////////
	//----------------------------------------------------------------------
	// 素材モンスター用のモンスターアイコンを表示
	//----------------------------------------------------------------------
	public virtual void CreateMonsterIcon(ZUIView tParent) {
		// Icons are spaced 120 apart and centred on 0: for 3 entries startX is -120, giving -120,
		// 0 and 120.
		int tCombineMonsterCount = PN_Work.combineAniamtion.Count;
		// Only the source list is cleared here, although SetMonsterIcon also appends to
		// mDestIconList and mProgressBarList.
		mSrcIconList.Clear();
		float startX = -(tCombineMonsterCount-1) * 60.0f;
		for (int i = 0; i < tCombineMonsterCount; i++) {
			ZUIImage view = SetMonsterIcon(tParent, i);
			view.SetLocation(startX + 120.0f * i, 0);
		}
	}

	//----------------------------------------------------------------------
	// 素材モンスター用の合成アニメーション用にマテリアル変更
	//----------------------------------------------------------------------
	private void SetSSAMaterial(ZUIView tParetn)
	{
		int tCombineMonsterCount = PN_Work.combineAniamtion.Count;
		// The sprite animation is chosen by entry count, with one animation per count.
		string name = "autoconposit_m" + tCombineMonsterCount + "_ssa";
		mCombineAnimation = PN_Resources.Load("Animation/AutoComosit", name, typeof(SsAnimation)) as SsAnimation;
		// Without a matching animation no sprite view is made, and IE_FusionAnimation goes
		// straight to the white flash.
		if(mCombineAnimation == null) {
			return;
		}
		mConbineSSAView = tParetn.AddView<ZUIView>("ssa root");
		mConbineSSAView.AlignmentCenter();
		mConbineSSAView.AnchorCenter();
		mConbineSSAView.SetSize(tParetn.GetSize());
		mCombineSprite = mConbineSSAView.AddComponent<SsSprite>();
		mCombineSprite.Animation = mCombineAnimation;
		// Plays once and does not start on its own; Play is called at the end, after every part
		// has its texture and the sound hook is attached.
		mCombineSprite.PlayCount = 1;
		mCombineSprite.PlayAtStart = false;
		
		for (int i = 0; i < tCombineMonsterCount; i++) {
			PN_CombineAnimation ca		= PN_Work.combineAniamtion[i];
			string tBaseName = "base" + (i + 1);
			// モンスター素材画像指定
			Texture2D tMonsterTexture = PN_MonsterSprite.LoadFullIconTexture(ca.afterMonsterId);
			// Each entry's resulting monster texture goes on its base part and on the part that
			// combinePartName names for this entry count and slot.
			SetSSAPartTexture(mCombineSprite, tBaseName, tMonsterTexture);
			SetSSAPartTexture(mCombineSprite, combinePartName[tCombineMonsterCount-1, i], tMonsterTexture);

			//合成するモンスターのテクスチャを貼り付ける
			for (int j = 0; j < 6; j++) {		// 素材最大6体
				string tMonsterName = "mt" + (i + 1) + "_" + (j+1);
				// Material slots beyond materialCount are hidden and made fully transparent; at
				// most six slots per entry are handled.
				if(j >= ca.materialCount) {
					SsPart tPart = mCombineSprite.GetPart(tMonsterName);
					if(tPart != null) {
						tPart.ForceAlpha(0);
						tPart.ForceShow(false);
					}
					continue;
				}
				Texture2D tMaterialTexture	= PN_MonsterSprite.LoadFullIconTexture(ca.materialList[j]);
				SetSSAPartTexture(mCombineSprite, tMonsterName, tMaterialTexture);
			}
		}
		// Keyframe user data on the sound part with String SE and a non-negative Num plays that
		// number as a sound effect, keeping sounds in step with the animation frames.
		System.Action<SsPart, SsAttrValueInterface> tOnUserData = delegate(SsPart part, SsAttrValueInterface value)
		{
	        // 正しいキーデータをさしているか
	        SsUserDataKeyValue keyValue = (SsUserDataKeyValue)value;
	        if (0 <= keyValue.Num && "SE" == keyValue.String) {
	            int se = keyValue.Num;
	            PN_SoundADX.PlaySE( se );
	        }
		};
		SsPart userPart = mCombineSprite.GetPart ("sound");
		
		userPart.OnUserDataKey += new SsPart.KeyframeCallback(tOnUserData.Invoke);
		mCombineSprite.Play ();
	}
	
	//----------------------------------------------------------------------
	// 各要素を生成する
	//----------------------------------------------------------------------
	public virtual void Create(ZUIView tParent, float tDepth, ZUIAtlas tAtlas, int tBgType)
	{
		// The title, icon root and fusion sprite all attach to mBackImage, while the skip button
		// attaches to mRoot.
		SetAtlas(tAtlas);
		// 共通背景の生成
		CreateCommonBg(tParent, tDepth, tBgType);

		// タイトルイメージを設定
		SetTitleImage(mBackImage, PN_Resources.Load("Textures/_Scene_30_Game", "text_outo", typeof(Texture2D)) as Texture2D );

        // モンスターアイコン用ビュー生成
		mMonsterIconRoot = mBackImage.AddView<ZUIView>("monster icon root");
		mMonsterIconRoot.AlignmentCenter();
		mMonsterIconRoot.AnchorCenter();
		mMonsterIconRoot.SetSize(mBackImage.GetSize());
		SetSSAMaterial (mBackImage);

		mSkipButton		= mRoot.AddView<PN_Battle_ResultSkipButton>("SkipButton");			// スキップボタン
		mSkipButton.Initialize();
		
		// Step 0 makes the first OnFixedUpdate start the fusion animation.
		mStep = 0;
	}
	
	bool FirstWait()
	{
		// mTime rises by 2 per call, so without a press this stage ends on the 23rd call (46 >=
		// 45).
		mTime++;

		mTime++;

		mEffectExit = false;
	
		// A press ends the wait at once; mEffectExit is recomputed on each call.
		if(mRoot.interaction.isPress) {
			mEffectExit = true;
		}

		if(mEffectExit || mTime >= 45) {
			mStep = 1;
			mTime = 0;
			// 素材モンスターを初期化
			SetSrcMonsterIconToPrefab();
			return true;
		}
		return false;
	}


	// ----------------------------------------------------------------------
    // 回転させながら、中心に集まっていく
    // ----------------------------------------------------------------------
	void RoundEffect()
	{
		// The angle step grows as the radius shrinks: 540 / 200 = 2.7 degrees at the start and 5.4
		// at radius 100, so the icons spin faster as they close in.
		float dirMove = mDegMax / mDistance;
		// Degrees are converted to radians. With mDeg 90 and radius 200 the icon sits at (0, 200),
		// matching the Y of 200 that SetMonsterIcon gives it.
		float tPosX = Mathf.Sin(mDeg * 0.017453292f) * mDistance;
		float tPosY = Mathf.Cos(mDeg * 0.017453292f) * mDistance;
		// Scale falls with the radius, from 1 at 200 to 0 at the centre.
		float tScale = mDistance / mDistanceMax;
		foreach (ZUIImage iconView in mSrcIconList) {
			if ( iconView != null ){
				// X takes the cosine value and Y the sine value.
				iconView.SetLocation(tPosY, tPosX);
				iconView.SetScale(tScale);
				iconView.SetRotation(mDeg);
			}
		}
	
		mDeg -= dirMove;
		// The radius drops 4 per call. From 200 it reaches 0 after 50 calls and goes negative on
		// the 51st, which ends the stage and stops the sparkle sound and particle.
		mDistance -= 4;
		if (mDistance < 0) {
			mStep = 2;
			StopKirakiraSE();										// キラキラ音停止
			DestroyKirakiraParticle();								// キラキラパーティクル破棄
		}
	}

	// ----------------------------------------------------------------------
    // 素材モンスターアイコンは中央に寄せた後に
    // 合成モンスターアイコンに吸い込まれていくように消滅
	// 合成先モンスターアイコンにEXP加算演出
    // ----------------------------------------------------------------------
	void ExpEffect()
	{
		// チェック用のデータ
		bool tSetting	= true;											// 元になるフラグ
		bool tIsFinished= true;											// 合成先モンスターに対するEXP加算が終わったか

		// 演出の速度を上げておく
		for (int i = 0; i < mSpeed; i++)
		{
			for (int j = 0; j < PN_Work.combineAniamtion.Count; j++) {
				// 合成情報
				PN_CombineAnimation ca		= PN_Work.combineAniamtion[j];				
				// Each pass advances the bar by addExpStep and subtracts addExpStep * 100,
				// truncated, from addExp. With a step of 0.25 and 60 left, addExp goes 60, 35, 10,
				// -15, so the count takes three passes.
				if ( ca.addExp > 0 ) {
					ca.workExpState += ca.addExpStep;
					// Crossing 1.0 wraps the bar, plays a level-up on this entry's destination
					// icon and counts it in isLevelUp.
					if ( ca.workExpState > 1.0f ) {
						ca.workExpState -= 1.0f;
						SetLevelUpAnimaton(mDestIconList[j]);
						ca.isLevelUp++;
					}
					else
					{
						// レベルアップしていないときの処理
					}
					mProgressBarList[j].SetState(ca.workExpState);
					float tAddExpStep	= ca.addExpStep * 100.0f;
					ca.addExp			-= (int)tAddExpStep;
					tIsFinished			= false;
					// The rolling sound starts only once and is kept in ExpSeSource so it can be
					// stopped when all entries are done.
					if ( isExpEffectSound == false ) {
						ExpSeSource		= PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Count_roll);			// EXP加算音を出す
						isExpEffectSound	= true;
					}
				}
				else
				{
					// Entries with no EXP left show their final state.
					mProgressBarList[j].SetState(ca.stopExpState);
				}
				tIsFinished				&= tSetting;
			}
		}
		// 全部演出完了したとき
		if ( tIsFinished ) {
			if ( ExpSeSource != null) {
				ExpSeSource.Stop();
			}
			ExpSeSource		= null;
			mStep = 3;
		}
	}
	
	/// <summary>
	/// 素材モンスターが演出で動いた後の位置復元
	/// </summary>
	private IEnumerator IconMoveOut()
	{
		isCorutin = true;
		yield return null;
		
		// Slides the icon root 200 to the left of where it is and fades it out over 0.3 seconds,
		// then hands over to step 20.
		ZUIMotion tMotion							= ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.location.enabled					= true;
		tMotion.location.start                     = new Vector2(0,	0);
		tMotion.location.end                       = new Vector2(-200,	0);
		tMotion.location.duration					= 0.3f;
		tMotion.location.curve						= ZUICurve.EaseIn;
		tMotion.location.place						= ZUIPlace.RelativeAndReplace;
		
		tMotion.alpha.enabled = true;
		tMotion.alpha.start                        = 1;
		tMotion.alpha.end                          = 0;
		tMotion.alpha.curve						= ZUICurve.EaseIn;
		tMotion.alpha.place						= ZUIPlace.AbsoluteAndReplace;
		tMotion.alpha.duration				= 0.3f;
		mMonsterIconRoot.transition.Play(tMotion);
		while ( mMonsterIconRoot.transition.isPlaying)
		{
			yield return null;
		}
		
		isCorutin = false;
		mStep = 20;
	}
	
    // ----------------------------------------------------------------------
	// 合成修飾
	// 合成先モンスターの詳細
	// 成功時は成功修飾も表示する
    // ----------------------------------------------------------------------
	private IEnumerator ResultMonsterDetail()
	{
		isCorutin = true;
		yield return null;
		// Entries flagged IsLimitBreak or IsEvolution get no pane here; every other entry gets a
		// detail pane, shown one after another.
		foreach(PN_CombineAnimation tCa in PN_Work.combineAniamtion) {
			// 超レアクリア or 進化の場合
			if ( tCa.IsLimitBreak || tCa.IsEvolution ) {
				// ここではスキップ
			} else if ( tCa != null ) {
				// A greatSuccess above 0 adds the success animation and a Next button that the
				// player must press.
				bool isSuccessDisp = tCa.greatSuccess > 0;

				// 吹きだし
				PN_UI_MonsterDetailsPane tpane = new PN_UI_MonsterDetailsPane();
				tpane.CreateTEResultDetal(mRoot, tCa.GetBeforePNPMonster(), tCa.GetAfterPNPMonster());
				tpane.WindowIn();
				tpane.stateiconRoot.alpha = 1.0f;
				tpane.StartExpAnim();
				
				yield return null;
				while(!tpane.isFinish(isSuccessDisp)) {
					yield return null;
				}

				// 成功修飾
				if ( isSuccessDisp ) {
					tpane.StartSuccessSSA(tCa.greatSuccess, new Vector2(-200, mDistanceMax), -60);
					while(!tpane.isFinishSuccessSSA()) {
						yield return null;
					}
					if ( mSkipButton != null) {
	    				mSkipButton.HideAnimation();
					}
					PN_Battle_ResultNextButton	tButton		= mRoot.AddView<PN_Battle_ResultNextButton>();			// 次へ
					tButton.Initialize();
					
					//転職シナリオへのFirstStepTutorialのため
					PN_OneOffTutorialManager.Instance.OpenOneOffTutorialWindow( OneOffTutorialOpenTiming.AUTO_FUSION );
					
					// Waits for the player, with no timeout.
					while(!tButton.isClicked) {
						yield return null;
					}

					tpane.destroySuccessSSA();
					tpane.WindowOut();

					// Leaves time for the pane's window-out before the next entry.
					yield return new WaitForSeconds(0.5f);
				}
			}
		}
		yield return null;
		isCorutin = false;
		// After the last pane the screen starts closing; OnFixedUpdate then waits for that window
		// animation before reporting finished.
		mStep = MSTEP_END;
		WindowOut();
	}

	private IEnumerator EvolutionAndLimitBreakDetail()
	{
		isCorutin = true;
		// Set at once, so when this coroutine clears isCorutin the next OnFixedUpdate starts
		// ResultMonsterDetail.
		mStep = 50;

		foreach(PN_CombineAnimation tCa in PN_Work.combineAniamtion) {
			bool isEvolution = tCa.IsEvolution;
			if ( tCa.limitBreakCount > 0 || isEvolution ) {
				PN_UI_MonsterEvoltionAndLimitBreak	EvolWindow			= new PN_UI_MonsterEvoltionAndLimitBreak();
				// tSkip is true if the skip button was already pressed or there is no skip button,
				// and it is passed to the window.
				bool tSkip = false;
				if ( mSkipButton != null ) {
					tSkip = mSkipButton.isClicked;
					mSkipButton.HideAnimation();
				} else {
					tSkip = true;
				}
				EvolWindow.Create(mRoot, -1.0f, null, tCa.GetAfterPNPMonster(), tCa.GetBeforePNPMonster(), mAtlas, true, tCa.IsLimitBreak, isEvolution, tCa.greatSuccess, tSkip);
				// Runs the window's own loop as a nested coroutine on mRoot and resumes only when
				// that loop completes.
				yield return mRoot.StartCoroutine( EvolWindow.Loop() );
				yield return null;
				EvolWindow.Destroy();
			}
		}
		yield return null;
		isCorutin = false;
	}


	/// <summary>
	/// 合成アニメーションの再生とアニメーションの終了待ち
	/// </summary>
	private IEnumerator IE_FusionAnimation()
	{
		bool isSkip = false;
		isCorutin = true;
		// Loops only while a fusion animation is loaded. The first press jumps to 10 frames before
		// the end, and later presses are ignored.
		while(mCombineAnimation != null) {
			if ( mRoot.interaction.isPress && isSkip == false ) {
				isSkip = true;
				mCombineSprite.AnimFrame = mCombineSprite.EndFrame - 10;
			}
			
			yield return null;
			
			if ( mCombineSprite.IsAnimationFinished() ) {
				break;
			}
		}

		// A full-screen white flash covers the removal of the sprite view, then fades out over 0.3
		// seconds.
		ZUIImage tWhiteImage	= mBackImage.AddView<ZUIImage>("white image");
		tWhiteImage.SetSize(mBackImage.GetSize());
		tWhiteImage.AlignmentCenter();
		tWhiteImage.AnchorCenter();
		tWhiteImage.SetDepth(-20);
		tWhiteImage.SetColor(0xffffffff);
		yield return null;
		
		if ( mConbineSSAView != null ) {
			mConbineSSAView.Destroy();
		}
		
		ZUIMotion	tMotion			= ScriptableObject.CreateInstance<ZUIMotion>();
		tMotion.alpha.enabled 		= true;
		tMotion.alpha.start                 	= 1;
		tMotion.alpha.end                   	= 0;
		tMotion.alpha.curve			= ZUICurve.EaseIn;
		tMotion.alpha.place			= ZUIPlace.AbsoluteAndReplace;
		tMotion.alpha.duration		= 0.3f;
		tWhiteImage.transition.Play(tMotion);
		// Also stops waiting once the skip button is clicked, and the flash is then destroyed
		// early.
		while ( tWhiteImage.transition.isPlaying && mSkipButton.isClicked == false ) {
			yield return null;
		}
		tWhiteImage.Destroy();
		
		isCorutin = false;
		mStep = 20;
	}
	
	//----------------------------------------------------------------------
	// 動作
	//----------------------------------------------------------------------
	public void OnFixedUpdate()
	{
		// Nothing else runs while a stage coroutine is active, so each case starts its coroutine
		// only once.
		if(isCorutin ) {
			return;
		}
		switch(mStep) {
		case 0:
			//------ 合成アニメーション開始 ------
			mRoot.StartCoroutine(IE_FusionAnimation());
			break;
		case 1:
			//------ 合成アニメーション終わり -----
			mStep = 20;
			break;
		case 2:
			//------ エフェクト演出終わり ------

			//------ 合成結果表示 ------

			mStep = 20;
			break;
		case 3:
			// 時間待ち
			mStep = 20;
			break;
		case 20:
			// 超レアクリア or 進化のwindow展開

			mRoot.StartCoroutine(EvolutionAndLimitBreakDetail());
			break;

		case 50:
			// 吹きだし
			mRoot.StartCoroutine(ResultMonsterDetail());
			break;
			
		case MSTEP_END:
			// Finishing needs both this step and the window-out animation that ResultMonsterDetail
			// started to be over.
			if ( IsWindowAnimation() == false ) {
				mStep = 999;
			}
			break;
		}
	}
	
	///<summary>
	///ウィンドウが終了したか
	///</summary>
	public override bool IsFinish() {
		if (mStep == 999) {
			return true;
		}
		return false;
	}
	
	protected ZUIImage SetMonsterIcon(ZUIView tParent, int tMonsterCombineIndex)
	{
		// Transparent holder, 90 by 275, returned so CreateMonsterIcon can place it.
		ZUIImage mDestIconRoot					= tParent.AddView<ZUIImage>("DestMonsterIconRoot");
		mDestIconRoot.SetSize(90, 275);
		mDestIconRoot.AlignmentCenter();
		mDestIconRoot.AnchorCenterTop();
		mDestIconRoot.SetColor(0x00000000);
		PN_CombineAnimation ca		= PN_Work.combineAniamtion[tMonsterCombineIndex];
		
		// The pre-fusion icon texture is used for both the destination icon and its source icon.
		Texture2D tMonsterIconTexture = PN_MonsterSprite.LoadIconTexture( ca.beforeMonsterId );
		
		// 合成先モンスターアイコン
		ZUIImage mDestIcon						= mDestIconRoot.AddView<ZUIImage>("DestIcon");
		mDestIcon.SetTexture(tMonsterIconTexture);
		mDestIcon.AlignmentCenterTop();
		mDestIcon.AnchorCenter();
		// ExpEffect reads mDestIconList[j] and mProgressBarList[j] for combine entry j, so these
		// lists must be filled in entry order.
		mDestIconList.Add(mDestIcon);

		ZUIProgressBar mProgressBar					= mDestIcon.AddView<ZUIProgressBar>("Gauge",		"H");
		mProgressBar.AlignmentCenterBottom();
		mProgressBar.AnchorCenterTop();
		mProgressBar.SetLocation(0, 10);
		mProgressBar.SetSize(103, 19);
		mProgressBar.frame.SetAtlas(mAtlas,	"bar_base");
		mProgressBar.thumb.SetAtlas(mAtlas,	"bar_G");
		mProgressBar.thumb.SetBorder(6, 6, 0, 0);
		mProgressBar.SetThumbPadding(4, 6, 4, 4);
		mProgressBar.ratio.visible			= false;
		mProgressBar.SetDepth(-15f);
		// The bar starts at the entry's starting EXP state, and ExpEffect moves it from there.
		mProgressBar.SetState(ca.startExpState);
		mProgressBarList.Add(mProgressBar);
		
		// 合成素材モンスターアイコン
		int idx = 0;
		
		ZUIImage mSrcIcon							= mDestIcon.AddView<ZUIImage>("SrcIcon");
		mSrcIcon.SetTexture(tMonsterIconTexture);
		mSrcIcon.AlignmentCenter();
		mSrcIcon.AnchorCenter();
		// The source icon starts at Y 200 (mDistanceMax), the radius and point where RoundEffect
		// begins its spiral.
		mSrcIcon.SetLocationY(mDistanceMax + idx * 20);
		
		mSrcIconList.Add(mSrcIcon);
		
		return mDestIconRoot;
	}

	
	/// <summary>
	/// An instance method that keeps the callback on this object but builds and drives a separate
	/// PN_UI_AutoCombine for the screen itself.
	/// </summary>
	public IEnumerator IE_AutCombine(ZUIView tParent, OnFinishDelegateToPush tCallBack) {
		// 設定しておく
		mCallBack	= tCallBack;
		
		// モンスター再作成フィードバック表示
	    int tPrice = PN_Work.priceByCombineResult;
		// A positive price shows only the price window and skips the fusion screen; the callback
		// still runs.
		if(tPrice > 0)
		{
			yield return PN_SceneManager.GetInstance().StartCoroutine( PN_CommonUtility.IE_ShowPriceByCombineResultWindow() );
			if(mCallBack != null) {
				mCallBack();
			}
		    yield break;	
		}
		
		// 素材がない場合は終了
		if (PN_Work.combineAniamtion.Count == 0) {
			if ( mCallBack != null ) {
				mCallBack();
			}
			yield break;
		}
		
        Texture2D	tMaskTex		= PN_Resources.Load( "Textures/_Scene_Common",	"symbol",			 typeof(Texture2D) ) as Texture2D;// symbol を使っています
		PN_UI_MaskFade		mMaskFade		= new PN_UI_MaskFade();
		// The mask closes over the current scene before the screen is built, then reopens over the
		// new screen.
		mMaskFade.CreateAndStartOut(tParent, tMaskTex, -130.0f);
		while ( mMaskFade.IsPlaying() ) {
			yield return null;
		}
		mMaskFade.Destroy();
		
		PN_UI_AutoCombine	mAutoCombine	= new PN_UI_AutoCombine();
		// Background type 1 is __OUTSIDE in the enum above, and no atlas is passed.
		mAutoCombine.Create(tParent, -55.0f, null, 1);
		mAutoCombine.rootScreen.SetCameraDepth(40.0f);
		mAutoCombine.WindowIn();

		mMaskFade.CreateAndStartIn(mAutoCombine.root, tMaskTex, -30.0f);
		while ( mMaskFade.IsPlaying() ) {
			yield return null;
		}
		mMaskFade.Destroy();
		
		// Drives the step machine once per frame from this coroutine until step 999.
		while (true) {
			if ( mAutoCombine.IsFinish() ) {
				break;
			}
			mAutoCombine.OnFixedUpdate();
			yield return null;
		} 

		// The cut-out transition runs on the finished screen before it is destroyed, and the
		// callback runs last.
		PN_UI_CutOutMask	tCutOutMask		= mAutoCombine.rootScreen.AddComponent<PN_UI_CutOutMask>();
		if(tCutOutMask != null)
		{
			tCutOutMask.Create(mAutoCombine.mRootScreen, tMaskTex, -50.0f);
			tCutOutMask.Start();
			while(tCutOutMask.IsAnimation()) {
				yield return null;
			}
		}
		MonoBehaviour.Destroy(tCutOutMask);		

		mAutoCombine.Destroy();
		if ( mCallBack != null ) {
			mCallBack();
		}
		yield break;
	}
}

/*
 * Runs the win-result sequence of a battle as a chain of per-frame state steps, and builds the
 * boards, gauges, reward grid and character images those steps show. Each State07ResultWin_*
 * method is called repeatedly while its state is current. It moves on through SetNextScene or
 * ChangeInputWaitScene once a transition stops playing, a flag is set or the frame counter mTime
 * reaches a time limit. The steps share fields such as mOtasukeBoard, mMissionBoard, mEffectChara,
 * mFadeCurtain and mTreasureBoardW, so a builder has to run before the step that reads what it
 * stores.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
	バトルクラス.

	データのロード、表示などを行います.
*/
public partial class PN_Battle
{
	// もろもろ
	private void MissionNextIn_Delegat_FinisheNextPanelIn(ZUITransition t) {
		// Finish delegate that pushes every mission detail panel 318 units left in a linear slide.
		// The duration is divided by gameSpeed, so doubling gameSpeed halves the slide time.
		foreach(PN_QuestDetail.QD_MissionDetailPanel panel in mMissionDetailPanel) {
			ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>() ;
			motion.delay = 0.0f ;
			
			motion.location.enabled = true ;
			motion.location.repeat  = 0 ;
			motion.location.start = new Vector2(0.0f, 0.0f) ;
			motion.location.end   = new Vector2(-318.0f, 0.0f) ;
			
			motion.location.duration = PN_Battle.mNextMissionSrideTime / gameSpeed ;
			motion.location.place    = ZUIPlace.RelativeAndReplace ;
			motion.location.curve    = ZUICurve.Linear ;

			panel.root.transition.Play(motion) ;
			// Clears each panel's finish callback, so this slide ends without a further call.
			panel.root.transition.SetOnFinishDelegate(null) ;
		}
		
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide) ;
	}
	
	// ミッションを横にスライドさせるやつ
	private void State07ResultWin_MissionNextEffect() {
		// mTime goes up by one on each call, so the step's timing depends on how often it is
		// called. Once GetTimeRate(0.2f) reaches 0.2, the state waits for input before MODULE_OUT.
		mTime ++ ;
		float time = GetTimeRate(0.2f) ;
		if (time >= 0.2f) {
			ChangeInputWaitScene(RESULTWIN_STATE.MODULE_OUT);
		}
	}

	// ミッションが縦飛びだす
	private void State07ResultWin_MissionOut() {
		// Direction 1 slides the board from 0 to minus (half the plane width plus the board
		// width). The scene moves to COMBINE_CHECK at once, without waiting for the slide to end.
		ZUIMotion motion = GetSrideInMotion(1, mMissionBoard.GetSize().x) ;
		motion.location.place = ZUIPlace.RelativeAndReplace ;
		mMissionBoard.transition.Play(motion);
		
		SetNextScene(RESULTWIN_STATE.COMBINE_CHECK) ;
	}

	// おたすけ部分
	private void State07ResultWin_OtasukeIn() {
		if (IsSkip) {
			// Skipping jumps the transition to its end, so the isPlaying check below passes on
			// this same call.
			mOtasukeBoard.transition.SkipToLast() ;
		}

		if (mOtasukeBoard.transition.isPlaying == false) {
			// Runs only once the board has stopped moving: the ribbon goes 20 units below the
			// board's centre and the character is pinned to the bottom-left with an offset of (10,
			// -10).
			MakeRibonAnim("parts_ribon_engun_ssa", mOtasukeBoard, -20.0f);
			if (mEffectChara != null) {
				mEffectChara.AlignmentLeftBottom();
				mEffectChara.AnchorLeftBottom();
				mEffectChara.SetLocation(5.0f*2, -5.0f*2);
			}

			if (mMissionBoard != null) {
				// The mission board is destroyed only after the otasuke board has finished
				// arriving.
				mMissionBoard.DestroyImmediate();
			}
			
			SetNextScene(RESULTWIN_STATE.OTASUKE_LOOP) ;
		}
	}
	
	private void State07ResultWin_OtasukeLoop() {
		// Waits for the flag set by ResultWin_OnClickNextButton, then slides the otasuke board out
		// the same way as the mission board.
		if (mResultWin_OtasukeFinish == true) {
			ZUIMotion motion = GetSrideInMotion(1) ;
			motion.location.place = ZUIPlace.RelativeAndReplace ;
			mOtasukeBoard.transition.Play(motion);

			SetNextScene(RESULTWIN_STATE.OTASUKE_OUT) ;
		}
	}

	// おたすけ部分ボタンクリック判定
	private void ResultWin_OnClickNextButton(ZUIPointer p) {
		// Only a pointer state of Always counts as a press. The button is then hidden.
		if (p.state == (int)ZUIClickType.Always) {
			mResultWin_OtasukeFinish = true ;
			if (mOtasukeNextButton != null) {
				mOtasukeNextButton.SetActive(false) ;
			}
		}
	}

	// おたすけ部分フリック退場
	private void State07ResultWin_OtasukeOut() {
		// Starts at true, so a missing otasuke board does not hold the sequence here.
		bool finish = true;
		if (mOtasukeBoard != null) {
			finish = !mOtasukeBoard.transition.isPlaying;
		}

		if (finish == true) {
			// The exp gauges are hidden before the fortress sequence begins.
			this.SetVisibleExpProgressBar(false) ;
			SetNextScene(RESULTWIN_STATE.FORTRESS_GETRIDE) ;
		}
	}

	//　要塞に吸い込まれる敵さん
	private void State07ResultWin_FortressGetRide()
	{
		// Turns frames into seconds, held at 0.5. For example, if frameRate were 30 and mTime 9,
		// time is 0.3, p is 0.6, each unit is 60% of the way to the fortress at scale 0.4, and a
		// is 102 degrees.
		mTime++;
		float time = mTime / frameRate;
		if (time > 0.5f) {
			time = 0.5f;
		}
		
		// Marks deck slots already moved on this call, so only the first unit found for each deck
		// index is animated. The deck index must fall in 0 to 7.
		bool[] idMap = new bool[8];
		
		float p = time * 2.0f ;
		p = ZUIEasing.GetCurve(p, ZUICurve.Linear) ;
		
		float a   = time * 340.0f ;
		// Vertical arc: a runs from 0 to 170 degrees over the half second, so units rise up to
		// __MARGIN above baseLine and come back down to about 0.17 of it.
		float y   = Mathf.Sin(a * Mathf.Deg2Rad) * PN_Battle.__MARGIN ;
		// Target x is mFortressDistance to the left of the boss position.
		float fx  = GetBossPosition().x - PN_Battle.mFortressDistance;
		
		
		for (int n = 0; n < mUnitList.Count; n++) {
			if (mUnitList[n] is PN_UnitMonster) {
				PN_UnitMonster monster = mUnitList[n] as PN_UnitMonster;
				if (monster.site == 0 && monster.helper == false) {
					int index = GetPlayerDeckMonsterIndex(monster.monster.id);
					if (index == -1) {
						continue;
					}

					if (idMap[index] == false) {
						// The deployment sound plays only on the first frame, once for each
						// distinct deck slot, and fades out over 0.2 s.
						if (mTime == 1) {
							ADXAudioSource source = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Unit_deployment);
							PN_SoundADX.StopSEFade(source, 0.2f);
						}
						
						// Linear blend from the unit's s_position toward fx, while the scale
						// shrinks from 1 to 0.
						float tx = (fx - monster.s_position) * p + monster.s_position;
						monster.SetPosition(tx, monster.baseLine + y);
						monster.SetScale(1.0f - p);
						idMap[index] = true;

						if (time >= 0.5f) {
							monster.SetHidden(true);
						}
					}
				}
			}
		}
		
		// At 0.5 s the units have been hidden above, the fortress animation starts and the running
		// sound fades out over 1.7 s.
		if (time >= 0.5f) {
			ownFortress.PlayAnimation(2, 0, false);

			SetNextScene(RESULTWIN_STATE.FORTRESS_OUT);

			ADXAudioSource source = PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Base_running2);
			PN_SoundADX.StopSEFade(source, 1.7f);
		}
	}
	
	//　要塞帰宅中
	private void State07ResultWin_FortressOut()
	{
		// oldTime is read before EngageFortress and time after it, so the curtain branch fires
		// only on the call where the value moves across mRewardItemTextureScale seconds.
		float oldTime = mTime / frameRate;

		EngageFortress();
		float finishTime = 1.1f;
		
		float time = mTime / frameRate;
		
		if (time >= mRewardItemTextureScale && oldTime < mRewardItemTextureScale) {
			if (mFadeCurtain != null) {
				// Any earlier curtain is destroyed before a new 0.5 s fade-out curtain is made on
				// mRoot.
				mFadeCurtain.Destroy();
			}
			
			mFadeCurtain = PN_FadeCurtain.CreateInstance(mRoot, PN_FadeCurtain.Type.Out, 0.5f) ;
		} else if (time >= finishTime) {
			SetNextScene(RESULTWIN_STATE.GRIDEFFECT_IN);
		}
	}

	
	// グリッドエフェクト演出終わるまーー
	private void State07ResultWin_GridEffectIn() {
		// Waits for the curtain made in State07ResultWin_FortressOut to stop playing, then
		// finishes.
		if (!mFadeCurtain.IsPlaying()) {
			SetNextScene(RESULTWIN_STATE.FINISH);
		}
	}

	// 勝利レポートだとか、要塞やられた時に勝利演出だとかに出るGUI消すやつ
	private void SetVisibleExpProgressBar(bool tVisible) {
		// A null dictionary or a null image entry is skipped rather than treated as an error.
		if (this.mExpGuargeDict != null) {
			foreach(ZUIImage image in this.mExpGuargeDict.Values) {
				if (image != null) {
					image.SetActive(tVisible) ;
				}
			}
		}
	}

	// よくもろもろのスライドやる。
	//  tDir  0: 右から左に、以外：左から右に
	//  tSize スライドするオブジェクトのサイズ
	private ZUIMotion GetSrideInMotion(int tDir, float tSize)
	{
		// Builds a horizontal EaseOutExpo slide lasting 0.3 / gameSpeed. For example, with a plane
		// 640 wide and tSize 350, direction 0 slides from x 670 to 0 and any other direction
		// slides from 0 to -670.
		ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>() ;
		
		motion.location.enabled = true ;
		motion.location.repeat  = 0 ;
		
		if (tDir == 0) {
			motion.location.start = new Vector2(mPlane.GetSize().x*0.5f + tSize, 0.0f) ;
			motion.location.end   = new Vector2(0.0f, 0.0f) ;
			motion.location.curve = ZUICurve.EaseOutExpo ;
		} else {
			motion.location.start = new Vector2(0.0f, 0.0f) ;
			motion.location.end   = new Vector2(-(mPlane.GetSize().x*0.5f + tSize), 0.0f) ;
			motion.location.curve = ZUICurve.EaseOutExpo ;
		}
		
		motion.location.duration = 0.3f / gameSpeed ;
		
		// The slide sound plays when the motion is built, not when it is played, so calling this
		// without playing the motion still makes the sound.
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_slide) ;
		
		return motion ;
	}

	/// <summary>
	/// Uses mTreasureBoardW. That value is 350 after CreateBoard, or the plane width times
	/// mRewardItemTextureScale after CreateBoard2, whichever ran last.
	/// </summary>
	private ZUIMotion GetSrideInMotion(int tDir) {
		return this.GetSrideInMotion(tDir, mTreasureBoardW) ;
	}


	// おたから系のアドレスから種類を割り出す。
	private int GetImageToTreasureType(string name) {
		// Splits the name on '_' and '@' and checks the parts in order. The first part exactly
		// equal to "Box" gives 0 and the first equal to "Egg" gives 1. For example "item_Egg@2"
		// gives 1. Empty parts are skipped, and no match gives -1.
		char[] sp = new char[]{'_','@'} ;
		string[] ss = name.Split(sp) ;
		foreach(string s in ss) {
			if (System.String.IsNullOrEmpty(s) == false) {
				if (s.Equals("Box")) {
					Debug.Log("GetImageToTreasureType : BOX : " + name) ;
					return 0 ;
				} else if (s.Equals("Egg")) {
					Debug.Log("GetImageToTreasureType : EGG : " + name) ;
					return 1 ;
				}
			}
		}
		return -1 ;
	}

	
	// 共通ゲージの設置(勝利演出で使われる)
	private ZUIProgressBar CreateMonsterExpGauge(ZUIView tParent, float tPercent, int tNo) {
		// Adds a horizontal progress bar named "Gauge_" plus tNo, 103 by 22 units, placed 170
		// units from the parent's bottom centre, and filled by SetState(tPercent).
		ZUIProgressBar bar = tParent.AddView<ZUIProgressBar>("Gauge_" + tNo.ToString(), "H");
		bar.AlignmentCenterBottom() ;	// 親のビュー、ここでは綴じ親ビューの相対位置でセットする
		bar.AnchorCenterTop() ; 		// アンカー値で描画中心を設定する
		bar.SetLocation(0, 170.0f) ;  			// ここでズレを設定する。

		bar.SetSize(103.0f, 22.0f) ;
		bar.frame.SetTexture(mExpBarTexture);
		bar.thumb.SetTexture(mExpBarPramTexture);
		bar.frame.SetBorder(9, 9, 9, 9);
		bar.thumb.SetBorder(10, 10, 6, 6);
		bar.ratio.visible = false ;
		bar.SetDepth(PN_Battle.mUI_CharDepth + 35.0f) ;	// リボンより手前で、名前より奥

		bar.SetState(tPercent) ;

		// バーの上にレベルを出すよ
		ZUILabel lv = PN_CommonUI.CreateNormalLabel(bar, 22, string.Empty, "Level Level");
		lv.AlignmentRightCenter() ;
		lv.AnchorRightCenter();
		lv.SetLocationY(-13) ;
		lv.identity = "Level Level" ;
		lv.effectType = ZUIRenderer.ZUIEffectType.StrongOutline ;
		lv.SetDepth(PN_Battle.mUI_CharDepth + 20.0f) ;	

		// 表示はLv.とレベル表示で分ける
		ZUILabel lvLabel = PN_CommonUI.CreateNormalLabel(lv, 18, "Lv.", "Level");
		lvLabel.AlignmentLeftBottom() ;
		lvLabel.AnchorRightBottom() ;
		lvLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline ;
		lvLabel.SetDepth(PN_Battle.mUI_CharDepth + 20.0f) ;	
		lvLabel.SetColor(0xFFFFD578) ;

		return bar;
	}
	
	// 板作って書いて...うぜー
	private ZUIImage CreateBoard(ZUIView tParent, int tType, string tTexFileName) {
		// Fixed-size board from the atlas, with the texture named by tTexFileName placed 20 units
		// below its top.
		ZUIImage board = tParent.AddView<ZUIImage>("Board");
		board.AlignmentCenterTop();
		board.AnchorCenterTop();
		board.SetAtlas(mAtlas, "window_todo", true);
		board.SetDepth(PN_Battle.mUI_BoardDepth);
		board.SetLocationY(55.0f);

		// Sets the width that GetSrideInMotion(int) uses for later slides.
		mTreasureBoardW = 350.0f ;
		
		// 報酬の中身表示
		ZUIImage treasure = board.AddView<ZUIImage>("image");
		treasure.AlignmentCenterTop();
		treasure.AnchorCenterTop(); ;
		treasure.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", tTexFileName, typeof(Texture2D)) as Texture2D);
		treasure.SetLocationY(20);
		
		return board;
	}

	// ミッションやおたすけと同じ大きさの板作るよ、クエストスタートと同じ。
	private ZUIImage CreateBoard2(ZUIView tParent, int tType, string tTexFileName) {
		ZUIImage board = tParent.AddView<ZUIImage>("Board");
		board.AlignmentCenterTop();
		board.AnchorCenterTop();
		// The board takes the plane's size. Its colour depends on whether result is above zero.
		board.SetSize(mPlane.GetSize());

		if (result > 0) {
			board.SetColor(0x00000000);
		} else {
			board.SetColor(0xAA000000);
		}
		
		// Sets the slide width to the board width times mRewardItemTextureScale.
		mTreasureBoardW = board.GetSize().x * mRewardItemTextureScale;

		return board;
	}
	
	// もろもろ表示のベースを作るよ、敵味方の表示高さを一緒にする
	private void CreateCommonBoard(ZUIView tParent) {
		// The base view takes the parent's size. The second view gets no size of its own. Both use
		// the same mBoardOffset, so content placed on either lines up at the same height. Both
		// pass input on to their parent.
		mCommonBoardBaseView = tParent.AddView<ZUIView>("ExpBoardBaseView");
		mCommonBoardBaseView.AlignmentCenter();
		mCommonBoardBaseView.AnchorCenter();
		mCommonBoardBaseView.SetDepth(PN_Battle.mUI_BoardDepth);
		mCommonBoardBaseView.SetSize(tParent.size);
		mCommonBoardBaseView.interaction.throwToParent = true;
		mCommonBoardBaseView.SetLocationY(mBoardOffset);
		
		mCommonBoardView = tParent.AddView<ZUIView>("ExpBoardView");
		mCommonBoardView.AlignmentCenter();
		mCommonBoardView.AnchorCenter();
		mCommonBoardView.SetDepth(PN_Battle.mUI_BoardDepth);
		mCommonBoardView.interaction.throwToParent = true;
		mCommonBoardView.SetScale(1.0f);
		mCommonBoardView.SetLocationY(mBoardOffset);
		
		// 白飛ばしアニメとやらをここで登録
		SsAnimation mAnimation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "parts_result_frame_start_ssa", typeof(SsAnimation)) as SsAnimation;
		
		// The start animation is attached to mCommonBoardView and played once. LoopCommonBoard and
		// EndCommonBoard later swap the animation on this same sprite, so this method must run
		// before them.
		this.mCommonStartSprite = mCommonBoardView.AddComponent<SsSprite>();  
		this.mCommonStartSprite.Animation = mAnimation;
		this.mCommonStartSprite.PlayAtStart = true;
		this.mCommonStartSprite.PlayCount = 1;
		mCommonStartSprite.Play();
	}
	
	// 白飛ばしアニメ終了後にやる、各ビュー共通のエフェクトだよ
	private void LoopCommonBoard() {
		// Replaces the start animation on the shared sprite with the normal one and sets PlayCount
		// 0, where the start and end animations use 1.
		SsAnimation mAnimation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "parts_result_frame_normal_ssa", typeof(SsAnimation)) as SsAnimation;
		
		this.mCommonStartSprite.Animation = null;
		this.mCommonStartSprite.Animation = mAnimation;
		this.mCommonStartSprite.PlayAtStart = true;
		this.mCommonStartSprite.PlayCount = 0;
		mCommonStartSprite.Play();
	}

	// 共通エフェクトの消す演出だよ、フェードでいいんじゃないかなー
	private void EndCommonBoard() {
		// Puts the end animation on the same sprite and plays it once.
		SsAnimation mAnimation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "parts_result_frame_end_ssa", typeof(SsAnimation)) as SsAnimation;
		this.mCommonStartSprite.Animation = mAnimation;
		this.mCommonStartSprite.PlayAtStart = true;
		this.mCommonStartSprite.PlayCount = 1;
		mCommonStartSprite.Play();
	}

	// まずはの獲得EXP表示の場を作るよ、リボンとかも駆使して
	private void CreateBonusView(ZUIView tParent)
	{
		// 共通板設定
		CreateCommonBoard(tParent) ;
		
		// さー綺麗に表示しますよ
		string[] contents = {"item_gold", "item_exp", "icon_rapisu"} ;
		string[] labels = {"ゴールド" , "経験値", "ラピス"} ;
		// Icons are centred at x = -90 + i * 180, so entry 0 sits at -90 and entry 1 at 90. Each
		// gets a title label below it and a number view that starts at 0.
		for(int i = 0;i< 2; i++) {
			mBonusIcon[i] = mCommonBoardBaseView.AddView<ZUIImage>(contents[i]);
 			mBonusIcon[i].SetAtlas(mAtlas, contents[i], true);
			mBonusIcon[i].AlignmentCenter();
			mBonusIcon[i].AnchorCenter();
			mBonusIcon[i].SetLocation(-90.0f + i * 180, 10) ;
			mBonusIcon[i].depth = PN_Battle.mUI_CharDepth ;
			
			ZUILabel l = mBonusIcon[i].AddView<ZUILabel>("title");
			l.AlignmentCenterTop();
			l.AnchorCenterTop();
			l.SetLocation(0, 52);
			l.SetFontSize(24);
			l.SetEffectType(ZUIRenderer.ZUIEffectType.None);
			l.SetColor(0xFF390B00);
			l.SetText(labels[i]) ;
			
			mBonusNumber[i] = mBonusIcon[i].AddView<ZUINumber>("number");
			mBonusNumber[i].SetLocation(0.0f, -64 * 0.5f);
			mBonusNumber[i].AlignmentCenterBottom() ;
			mBonusNumber[i].AnchorCenterBottom();
			mBonusNumber[i].number = 0;
			mBonusNumber[i].SetComma(3);
			mBonusNumber[i].SetAtlas(mNumberAtlas);
			mBonusNumber[i].effectType = ZUIRenderer.ZUIEffectType.Outline;
			mBonusNumber[i].SetScale(1.0f);
			mBonusNumber[i].SetFontSize(21.0f * 2) ;
		}
	}
	
	// 成果確認とか、おたすけとかの背面のリボン出すやつ
	private void MakeRibonAnim(string tFileName, ZUIView tParent, float tPosY) {
		// Replaces the mRibonView reference on each call. The ribbon is centred on the parent,
		// shifted by tPosY, and its animation plays once.
		mRibonView = tParent.AddView<ZUIView>("RibonView");
		mRibonView.AlignmentCenter();
		mRibonView.AnchorCenter();
		mRibonView.depth = PN_Battle.mUI_CharDepth;
		mRibonView.SetLocation(0, tPosY);
		
		SsAnimation animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", tFileName, typeof(SsAnimation)) as SsAnimation;
		SsSprite monsterSprite = mRibonView.AddComponent<SsSprite>();  
		monsterSprite.Animation = null;
		monsterSprite.Animation = animation;
		monsterSprite.PlayAtStart = true;
		monsterSprite.PlayCount = 1;
		monsterSprite.Play();
	}
	
	// リボンのキャングのイメージ出すよー
	private void CreateCharaImage(ZUIView tParent, int tType) {
		// tType is not used. Defaults to sliding the image in and destroying any earlier one.
		CreateCharaImage(tParent, tType, true, true) ;
	}
	
	private void CreateCharaImage(ZUIView tParent, int tType, bool tMove, bool tDestroy) {
		// With tDestroy false, the old image stays alive. ChangeResultCharaImage relies on this so
		// it can fade out while the new one fades in.
		if (mEffectChara != null && tDestroy == true) {
			mEffectChara.DestroyImmediate();
			mEffectChara = null;
		}
		
		mEffectChara = tParent.AddView<ZUIImage>("EffectChara");
		mEffectChara.AlignmentCenterTop();
		mEffectChara.AnchorCenterTop();
		// The starting texture and mCharaType both follow result: BANZAI when result is above
		// zero, DORE otherwise.
		if (result > 0) {
			mEffectChara.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_2", typeof(Texture2D)) as Texture2D);
			mCharaType = CHARA_TYPE.BANZAI;
		} else {
			mEffectChara.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_3", typeof(Texture2D)) as Texture2D);
			mCharaType = CHARA_TYPE.DORE;
		}
		mEffectChara.SetDepth(PN_Battle.mUI_CharDepth) ;
		mEffectChara.SetLocation(-160*2, 82.5f*2) ;
		
		if (tMove) {
			ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>() ;
			motion.delay = 0.3f / gameSpeed ;
			
			motion.location.enabled = true ;
			motion.location.repeat  = 0 ;
			
			// Slides in from half the parent width plus __MARGIN to the left, after a delay of 0.3
			// / gameSpeed and over the same time.
			motion.location.start = new Vector2(-(tParent.GetSize().x*0.5f + __MARGIN), 0.0f) ;
			motion.location.end   = new Vector2(0.0f, 0.0f) ;
			
			motion.location.duration = 0.3f / gameSpeed ;
			motion.location.curve    = ZUICurve.EaseIn ;
			
			mEffectChara.transition.Play(motion) ;
		}
	}
	
	// いわゆる喜怒哀楽が変わるタイミング
	private void ChangeResultCharaImage(CHARA_TYPE tType) {
		// Does nothing when there is no character image or when the expression is already the
		// requested one.
		if (mEffectChara == null) {
			return ;
		}
		
		// 変更先とおんなじ表情なら書いて書き換えない
		if (mCharaType == tType) {
			return ;
		}
		
		float duration = 0.3f;
		if (mEffectCharaSubImage != null) {
			ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>() ;

			motion.alpha.enabled  = true ;
			motion.alpha.start = 1.0f;
			motion.alpha.end  = 0.0f;
			motion.alpha.duration = duration;

			// The old speech bubble fades out over 0.3 s and is destroyed by its transition when
			// done.
			mEffectCharaSubImage.transition.Play(motion) ;
			this.mEffectCharaSubImage.transition.autoDestroy = true ;
		}
		if (mEffectChara != null) {
			// The old image is renamed with "_END", faded out over 0.3 s and destroyed by its
			// transition, while a new image is created in its place below.
			mEffectChara.name = mEffectChara.name + "_END";

			ZUIMotion motion = ScriptableObject.CreateInstance<ZUIMotion>() ;

			motion.alpha.enabled = true ;
			motion.alpha.start = 1.0f ;
			motion.alpha.end = 0.0f ;
			
			motion.alpha.duration = duration;

			mEffectChara.transition.Play(motion) ;
			this.mEffectChara.transition.autoDestroy = true ;
		}

		// Makes the new image without sliding and without destroying the fading one. Its texture
		// is first chosen by result, then replaced by the switch.
		this.CreateCharaImage(mPlane, 0, false, false) ;
		
		switch(tType) {
			case CHARA_TYPE.YUBI :
				mEffectChara.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_1", typeof(Texture2D)) as Texture2D);
				// ゆ、うてよー
				mEffectCharaSubImage = mPlane.AddView<ZUIImage>("fukidasi") ;

				// The bubble is drawn one depth step behind the character, at (-205, 58), with its
				// text texture 28 units up inside it.
				mEffectCharaSubImage.SetDepth(this.mEffectChara.depth - 1.0f);
				mEffectCharaSubImage.SetAtlas(mAtlas, "base_hukidashi", true) ;
				mEffectCharaSubImage.AlignmentCenter() ;
				mEffectCharaSubImage.AnchorCenter();
				mEffectCharaSubImage.SetLocation(-102.5f*2, 29*2) ;
				
				ZUIImage fukidasiText = mEffectCharaSubImage.AddView<ZUIImage>("fukidasiText");
				fukidasiText.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "text_fukidashi2", typeof(Texture2D)) as Texture2D);
				fukidasiText.AlignmentCenter();
				fukidasiText.AnchorCenter();
				fukidasiText.SetLocation(0f, 14f*2);
				
				break;
			case CHARA_TYPE.BANZAI:
				mEffectChara.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_2", typeof(Texture2D)) as Texture2D);
				break;
			case CHARA_TYPE.DORE:
				mEffectChara.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "nav_3", typeof(Texture2D)) as Texture2D);
				break;
			case CHARA_TYPE.NAKI:
				mEffectChara.SetTexture(PN_Battle.cHeperWindow.LoadTex("nav_6"));
				break;
		}

		// The new image fades in over 0.3 s. If there is a bubble, it fades in over 0.2 s after
		// 0.1 s.
		this.mCharaType = tType ;
		ZUIMotion motion1 = ScriptableObject.CreateInstance<ZUIMotion>() ;
		motion1.alpha.enabled = true ;
		motion1.alpha.start = 0.0f ;
		motion1.alpha.end   = 1.0f ;
		
		motion1.alpha.duration = duration ;
		
		mEffectChara.transition.Play(motion1) ;
		if (this.mEffectCharaSubImage != null) {
			ZUIMotion motion2 = ScriptableObject.CreateInstance<ZUIMotion>() ;
			
			motion2.alpha.enabled = true ;
			motion2.alpha.start = 0.0f ;
			motion2.alpha.end   = 1.0f ;
			
			motion2.alpha.duration = 0.2f ;
			motion2.alpha.delay = 0.1f ;

			this.mEffectCharaSubImage.transition.Play(motion2) ;
		}
	}
	
	/////////////////////////////////////////////////////////

	// 報酬板作るよ
	private void CreateTreasureBoard(ZUIView tParent)
	{
		// The parent's depth is set to -500. Drop data is filled from the battle and campaign only
		// on a win; otherwise it is cleared.
		tParent.depth = -500.0f;
		
		if(result > 0) {
			PN_Work.tdNetReslt.SetDropData(battleDrop, PN_GameEventManager.Instance.GetDropData(eEventCategory.MonsterGetCampaign));
		} else {
			PN_Work.tdNetReslt.SetDropData(null, null) ;
		}
		
		CTDNetResult cData_tdNetResult = PN_Work.tdNetReslt;
		int tRewardMax = cData_tdNetResult.GetRewardNum();
		Debug.Log("tRewardMax = " + tRewardMax);
		
		// The lists are created before the zero-reward exit, so later code sees empty lists rather
		// than old ones.
		mTreasureBaseList = new List<ZUIView>() ;
		mTreasureViewList = new List<ZUIImage>() ;
		mTreasureLabelList = new List<ZUIImage>() ;
		
		// With no rewards, the reward board is skipped and the sequence goes straight to
		// FIRST_CLEAR_PRICE.
		if(tRewardMax == 0) {
			SetNextScene(RESULTWIN_STATE.FIRST_CLEAR_PRICE);
			return ;
		}
		
		ShowSkipButton() ;
		
		// 共通板設定
		CreateCommonBoard(tParent);
		
		int tSlot = 0;
		
		int tEggMax = PN_Work.tdNetReslt.GetRewardEggNum();
		int tBoxMax = PN_Work.tdNetReslt.GetRewardBoxNum();
		Debug.Log("tEggMax = " + tEggMax);
		Debug.Log("tBoxMax = " + tBoxMax);
		List<float> tPosxs = new List<float>();
		List<float> tPosys = new List<float>();
		// Grid slots are precomputed for eggs first, then boxes, and indexed by the shared counter
		// tSlot. For 1 to 3 items one row is used: 2 items sit at x -80 and 80, 3 items at -160, 0
		// and 160.
		int addnum = tEggMax + tBoxMax;
		if(addnum <= 3) {
			for(int j=0; j < addnum; j++) {
				tPosys.Add(0.0f);
				if(addnum == 2) {
					tPosxs.Add(-80 + 160 * j);
				} else if(addnum == 3) {
					tPosxs.Add(-160 + 160 * j);
				} else {
					tPosxs.Add(0) ;
				}
			}
		} else if(addnum == 4) {
			for(int j=0; j < addnum; j++) {
				if(j/2 == 0) {
					tPosys.Add(-80);
				} else {
					tPosys.Add(80);
				}
				tPosxs.Add(-80 + 160 * (j%2));
			}
		} else if(tEggMax == 3) {
			for(int j=0; j < addnum; j++) {
				if(j < 3) {
					tPosys.Add(-80);
					tPosxs.Add(-160 + 160 * j);
				} else {
					tPosys.Add(80);
					tPosxs.Add(-80 + 160 * (j - 3));
				}
			}
		} else if(tBoxMax == 3) {
			for(int j=0; j < addnum; j++) {
				if(j < 2) {
					tPosys.Add(-80);
					tPosxs.Add(-80 + 160 * j);
				} else {
					tPosys.Add(80);
					tPosxs.Add(-160 + 160 * (j - 2));
				}
			}
		}
		
		ZUIView rewardView = mCommonBoardBaseView.AddView<ZUIView>("Reward View");
		rewardView.AlignmentCenter();
		rewardView.AnchorCenter();
		// タイトルの横幅いっぱいに拡げるよー、いっぱいやなー
		rewardView.SetSize(__H_DISP_SIZE , 300);
		rewardView.SetLocation(0 , 0);
		this.mRewardView = rewardView ;
		
		// 報酬エフェクトでかくするのいるよー
		Texture2D itemBase = PN_Resources.LoadTexture("TextureNew/00.common/UI/header/", "user_name_back");
		
		// Eggs are laid out in this first pass and boxes in the second, so eggs take the first
		// grid slots, matching the order of the positions above.
		for(int i = 0; i < tRewardMax; i++) {
			if(PN_Work.tdNetReslt.rewardArray[i].isEgg == true) {
				ZUIView tView = rewardView.AddView<ZUIView>("ItemView_" + i);
				tView.AlignmentCenter();
				tView.AnchorCenter();
				tView.SetSize(160, 150);
				
				ZUIImage tTreasure = tView.AddView<ZUIImage>("Reward_" + i);
				tTreasure.AlignmentCenter();
				tTreasure.AnchorCenter();
				
				int tDropType = PN_Work.tdNetReslt.rewardArray[i].dropped_type;
				int tType = PN_Work.tdNetReslt.rewardArray[i].resource_type;
				
				// rewardArray gives the type data and rewardList the content and amount, both read
				// at the same index i.
				int tID = PN_Work.tdNetReslt.rewardList[i].resource_content;
				int tNum = PN_Work.tdNetReslt.rewardList[i].resource_value;
				
				tTreasure.SetAtlas(this.treasureAtlas, this.battleDrop.GetRewardAtlasName(tDropType), true) ;
				
				Debug.Log("tType = " + tType + " tContent = " + tID);
				
				tTreasure.name = "Egg_" + i;	// 量が増えると悲惨な有り様になりそう
				// The identity holds the grid slot number as text. The three lists are added to in
				// the same order, so one index refers to the same reward in each.
				tTreasure.identity = tSlot + "";
				tTreasure.SetSize(120, 120);
				tTreasure.depth = -70;
				mTreasureViewList.Add(tTreasure);
				
				ZUIImage tMask = tView.AddView<ZUIImage>("MaskImage");
				tMask.AlignmentCenterBottom();
				tMask.AnchorCenterBottom();
				tMask.texture = itemBase ;
				tMask.SetBorder(30, 30, 0, 0);
				tMask.SetSize(150, 40);
				// The name plate starts at alpha 0, so it is hidden until something raises its
				// alpha.
				tMask.alpha = 0.0f;
				tMask.depth = -80;
				
				ZUILabel tLabel = PN_CommonUI.CreateNormalLabel(tMask, 18, PN_Reward.GetItemName(tType, tID, tNum), "TitleLabel" + i);
				tLabel.AlignmentCenter() ;
				tLabel.AnchorCenter() ;
				
				tLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
				tLabel.SetLocationY(2);
				
				tLabel.SetLineWidth(128);
				tLabel.depth = -81;
				
				tView.SetLocation(tPosxs[tSlot], tPosys[tSlot]);
				tSlot++;
				mTreasureBaseList.Add(tView);
				mTreasureLabelList.Add(tMask);
			}
		}
		
		for(int i = 0; i < tRewardMax; i++) {
			if(PN_Work.tdNetReslt.rewardArray[i].isEgg == false) {
				ZUIView tView = rewardView.AddView<ZUIView>("ItemView_" + i);
				tView.AlignmentCenter();
				tView.AnchorCenter();
				tView.SetSize(160, 150);
				
				ZUIImage tTreasure = tView.AddView<ZUIImage>("Reward_" + i);
				tTreasure.AlignmentCenter();
				tTreasure.AnchorCenter();
				int tDropType = PN_Work.tdNetReslt.rewardArray[i].dropped_type;
				int tType = PN_Work.tdNetReslt.rewardArray[i].resource_type;
				
				int tID = PN_Work.tdNetReslt.rewardList[i].resource_content;
				int tNum = PN_Work.tdNetReslt.rewardList[i].resource_value;

				tTreasure.SetAtlas(this.treasureAtlas, this.battleDrop.GetRewardAtlasName(tDropType), true) ;
				
				// 量が増えると悲惨な有り様になりそう
				tTreasure.name = "Box_" + i;
				tTreasure.identity = tSlot + "" ;
				tTreasure.SetSize(120, 120);
				tTreasure.depth = -70 ;
				mTreasureViewList.Add(tTreasure);
				
				ZUIImage tMask = tView.AddView<ZUIImage>("MaskImage");
				tMask.AlignmentCenterBottom();
				tMask.AnchorCenterBottom();
				tMask.texture = itemBase ;
				tMask.SetBorder(30, 30, 0, 0);
				tMask.SetSize(150, 40);
				tMask.alpha = 0.0f;
				tMask.depth = -80;
				
				ZUILabel tLabel = PN_CommonUI.CreateNormalLabel(tMask, 18, PN_Reward.GetItemName(tType, tID, tNum), "TitleLabel" + i);
				tLabel.AlignmentCenter();
				tLabel.AnchorCenter();
				
				tLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
				tLabel.SetLocationY(2);
				
				tLabel.SetLineWidth(128);
				tLabel.depth = -82;
				
				tView.SetLocation(tPosxs[tSlot], tPosys[tSlot]);
				tSlot++;
				mTreasureBaseList.Add(tView);
				mTreasureLabelList.Add(tMask);
			}
		}
		
		// ここで報酬の表示開始
		this.mRoot.StartCoroutine(IE_RewardIconMove()) ;
	}


	// マルチタワーディフェンスの合成データを作っちゃう
	private void Combine() {
		// 合成結果
		Stack<PN_NetFusionResultData> tFusionInfos = this.netTDEndData.GetFusionInfos();
		
		// Clears the shared animation list before filling it, so earlier data does not carry over.
		PN_Work.combineAniamtion.Clear();
		
		// Enumerating a Stack goes from the last item pushed to the first, so the animations are
		// added in that order.
		foreach (PN_NetFusionResultData tFusionInfo in tFusionInfos) {
			CTDNetResult.cFusionResultData tFusionResultData = new CTDNetResult.cFusionResultData();
			tFusionResultData.SetData(tFusionInfo);

			PN_CombineAnimation tCombineAnimation = new PN_CombineAnimation();

			tCombineAnimation.SetToFusionData(tFusionResultData);
			PN_Work.combineAniamtion.Add(tCombineAnimation);
		}
		
		// Runs after the whole list is built.
		PN_Work.CheckCombineAnimationByPriceMonster();
	}

	private ZUIImage CreateOtasukeWindow(ZUIView tParent, ref ZUIButton rButton, PN_Battle.PN_HelpInfo tInfo) {
		ZUIImage root = tParent.AddView<ZUIImage>("otasukeWindow");
		root.SetSize(360, 90);
		root.SetColor(0x00000000);
		root.AlignmentCenterTop();
		root.AnchorCenterTop();
		root.SetLocationX(50);
		
		// ユニットの画像
		PN_UI_UnitIcon unitIcon = new PN_UI_UnitIcon();
		// The unit icon sits at (-6, 0) in a 360 by 90 window, at scale mRewardItemTextureScale.
		unitIcon.Create(root, -6.0f, 0.0f, 0, PN_Battle.mRewardItemTextureScale, tInfo.monsterId);
		
		
		// 名前
		ZUILabel nameLabel = root.AddView<ZUILabel>("name");
		nameLabel.AlignmentLeftCenter();
		nameLabel.AnchorLeftCenter();
		nameLabel.SetFontSize(22);
		nameLabel.SetLocation(51 * 2, 0);
		nameLabel.effectType = ZUIRenderer.ZUIEffectType.Outline ;
		nameLabel.text = tInfo.userName;
		
		// ナイスボタン
		ZUIButton liveButton = root.AddView<ZUIButton>(LIKE_BTN_NAME);
		liveButton.AlignmentRightCenter();
		liveButton.AnchorRightCenter();
		liveButton.SetAtlas(mAtlas, "btn_quest_like");
		liveButton.SetSize(38.5f * 2, 32 * 2);
		liveButton.SetOnClickDelegate(OnClickLikeBtn);
		// The button carries the helper's user id as its identity and calls OnClickLikeBtn when
		// clicked.
		liveButton.identity = tInfo.userId.ToString();
		
		ZUILabel naisuLabel = liveButton.AddLabel("ナイス");
		naisuLabel.SetFontSize(18);
		// The collider is scaled by 2 across and 1.2 down. The button is handed back through
		// rButton as well as being a child of the returned window.
		liveButton.SetColliderScale(2.0f, 1.2f);
		
		rButton = liveButton;
		
		return root;
	}
}

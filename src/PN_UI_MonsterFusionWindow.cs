/*
 * Plays the fusion result sequence. Create builds the root with a hidden background, the old
 * monster's icon, a hidden fusion details pane and a white curtain, and loads the sprite
 * animations. WindowIn fades the curtain in and starts Loop on the root. Loop waits out each
 * transition, reveals the scene behind the curtain and fades the curtain away (IsWhiteOutEnd
 * reports this), then shows the success banner. If the monster id changed, it plays the evolution
 * effect and swaps the icon. It then shows the details, runs the evolution tutorials and the exp
 * bar, and finally sets the flag that Update returns.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_MonsterFusionWindow
{
	// BGタイプ
	public enum __BG_TYPE {
		__ROOM,			// 牧場の中
		__OUTSIDE,		// 基地の外
	}
	private ZUIView mRoot;
	private ZUIImage mBackImage;
	private ZUIImage mWhiteFadeImage;
	private ZUIImage mMonsterIcon;

	private ZUIImage mNewTextImage;


	private ZUIAtlas mAtlas;
	private PN_UI_MonsterFusionDetailsPane mDetailPane;

	private bool		isFinish;

	// 白フェードが終了したのか
	private bool		isWhiteOut;
	/// <summary>
	/// Copied from success_type. 0 shows no banner, 1 plays the success banner and 2 plays the
	/// great success banner.
	/// </summary>
	private int			isGreatSuccess;

	/// <summary>
	/// Before and after records from the save data. Comparing their monster ids decides whether the
	/// evolution effect runs.
	/// </summary>
	private PN_NetPlayerMonsterData tPlayerMonster;
	private PN_NetPlayerMonsterData tPlayerMonsterOld;

	// アニメーション
	private SsAnimation		mEvoltionSsa;
	private SsAnimation		mCircleLight;
	private SsAnimation		mLineLight;
	private SsAnimation		mGreatSucces;
	private SsAnimation		mSucces;

	public PN_UI_MonsterFusionWindow()
	{
	}

	public void Create( ZUIView tParent, float tDepth, PN_NetSaveFuseData tSaveResource, int tLevel, ZUIAtlas tAtlas, int tBgType)
	{
		// 背景アクションタイプ
		isGreatSuccess	= tSaveResource.success_type;
		tPlayerMonsterOld	= tSaveResource.base_player_monster_before_fusion;
		tPlayerMonster		= tSaveResource.base_player_monster_after_fusion;

		mAtlas			= tAtlas;

		mRoot		= tParent.AddView<ZUIView>("PN_UI_MonsterFusionWindow");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize( tParent.GetSize() );
		mRoot.SetDepth( tDepth );

		//-----------------------------------------
		// 背景画像
		//-----------------------------------------
		mBackImage = mRoot.AddView<ZUIImage>("backimage");
		// 牧場で囲った場合
		if (tBgType == (int)__BG_TYPE.__ROOM) {
			mBackImage.SetTexture(PN_Resources.Load("Textures/_Scene_Common","gacya_bg",typeof(Texture2D)) as Texture2D);
		} else { // 外のとき
			mBackImage.SetTexture(PN_Resources.Load("TextureNew/06.monster/UI/","bg_monster_get",typeof(Texture2D)) as Texture2D);
		}
		mBackImage.AlignmentCenter();
		mBackImage.AnchorCenter();
		mBackImage.SetSize(1136,640);
		// Hidden until Loop sets alpha 1, which happens once the curtain is fully opaque.
		mBackImage.SetAlpha(0);
		mBackImage.SetDepth(10);

		//-----------------------------------------
		// モンスターアイコン
		//-----------------------------------------
		mMonsterIcon		= mRoot.AddView<ZUIImage>("Monster icon");
		// 進化前はゴミデータがあるっぽいので
		mMonsterIcon.SetTexture(PN_MonsterSprite.LoadFullIconTexture( tPlayerMonsterOld.monster_id));
		mMonsterIcon.AlignmentCenter();
		mMonsterIcon.AnchorCenter();
		mMonsterIcon.SetScale(PN_UI_MonsterFusionDetailsPane.ICON_SCALE);
		mMonsterIcon.SetAlpha(0);

		//-----------------------------------------
		// ステータス情報
		//-----------------------------------------
		mDetailPane = new PN_UI_MonsterFusionDetailsPane();
		mDetailPane.CreateFusionDetal( mRoot, mMonsterIcon, tPlayerMonster, tPlayerMonsterOld, tLevel );
		// The pane stays invisible until Loop reaches the status step.
		mDetailPane.root.SetAlpha( 0.0f );

		//-----------------------------------------
		// 白い幕
		//-----------------------------------------
		mWhiteFadeImage = mRoot.AddView<ZUIImage>("white fade");
		mWhiteFadeImage.AlignmentCenter();
		mWhiteFadeImage.AnchorCenter();
		mWhiteFadeImage.SetSize( tParent.GetSize() );
		mWhiteFadeImage.SetColor(0xFFFFFFFF);
		// The curtain is placed at 30 below the window depth and sized to the parent.
		mWhiteFadeImage.SetDepth( tDepth - 30 );

		isFinish 			= false;
		isWhiteOut 			= false;

		// アニメーションの作成
		mCircleLight = PN_Resources.Load("Sprites/light/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
		mLineLight	 = PN_Resources.Load("Sprites/light/", "Animations/light_02", typeof(SsAnimation)) as SsAnimation;
		mEvoltionSsa = PN_Resources.Load("Animation/Direction/Text", "text_txt_monster_shinka_ssa", typeof(SsAnimation)) as SsAnimation;
		mGreatSucces = PN_Resources.Load("Animation/Direction/Text", "text_txt_daiseikou_ssa", typeof(SsAnimation)) as SsAnimation;
		mSucces      = PN_Resources.Load("Animation/Direction/Text", "text_txt_seikou_ssa", typeof(SsAnimation)) as SsAnimation;
	}

	/// <summary>
	/// Call this after Create. The delay only postpones the curtain fade-in, and Loop waits for
	/// that fade to end.
	/// </summary>
	public void WindowIn( float tDelay )
	{
		WindowMotionAlpha( mWhiteFadeImage, 0.0f, 1.0f, tDelay );
		mRoot.StartCoroutine( Loop() );
	}

	//--------------------------------------------------
	//ボーダーイン用
	//--------------------------------------------------
	private void WindowMotionAlpha( ZUIView tDest, float tA0, float tA1, float tDelay )
	{
		ZUIMotion mIn_tMotion 			= ScriptableObject.CreateInstance<ZUIMotion>();
		mIn_tMotion.alpha.enabled		= true;
		mIn_tMotion.alpha.delay			= tDelay;
		// The duration is fixed, so each fade ends about delay + 0.3 s after it starts. Loop
		// detects the end by polling transition.isPlaying.
		mIn_tMotion.alpha.duration		= 0.3f;
		mIn_tMotion.alpha.start			= tA0;
		mIn_tMotion.alpha.end			= tA1;
		mIn_tMotion.alpha.place			= ZUIPlace.AbsoluteAndReplace;
		tDest.transition.Play(mIn_tMotion);
	}

	//--------------------------------------------------
	//画像を移動させる
	//--------------------------------------------------
	private void MoveMonsterIcon( ZUIImage tDest )
	{
		// アイコンが移動する
		ZUIMotion mIn_tMotion 			= ScriptableObject.CreateInstance<ZUIMotion>();
		mIn_tMotion.location.enabled	= true;
		mIn_tMotion.location.start		= Vector2.zero;
		mIn_tMotion.location.end		= mDetailPane.stateIcon.GetLocation();
		mIn_tMotion.location.duration	= 0.2f;
		mIn_tMotion.location.place		= ZUIPlace.RelativeAndReplace;
		tDest.transition.Play( mIn_tMotion );
	}

	private IEnumerator Loop()
	{
		// 白いのフェードの終了を待つ
		while( mWhiteFadeImage.transition.isPlaying ) {
			yield return null;
		}

		// One extra frame after the curtain is fully opaque, before the scene behind it is
		// revealed.
		yield return null;
		mBackImage.SetAlpha(1);
		mMonsterIcon.SetAlpha(1);

		// 白いのを消す
		WindowMotionAlpha( mWhiteFadeImage, 1, 0, 0.3f );
		// ステータスも同時に出す
		mDetailPane.stateiconRoot.alpha = 1.0f;
		while( mWhiteFadeImage.transition.isPlaying ) {
			yield return null;
		}

		// From here on, IsWhiteOutEnd returns true.
		isWhiteOut = true;

		// ちょっと待つよ
		yield return new WaitForSeconds( 0.2f );

		// ガチャ成功演出
		if (isGreatSuccess != 0)
		{
			// The banner is a child of the background, 150 up from its centre. It plays once and
			// is set to destroy itself, and the loop below waits until it stops playing.
			SsSprite tGSssp = AddSsSpriteView( mBackImage, -20.15f, new Vector2(0, 150));
			if (isGreatSuccess == 2)
			{
				tGSssp.Animation = mGreatSucces;
			}
			else if (isGreatSuccess == 1)
			{
				tGSssp.Animation = mSucces;
			}
			tGSssp.PlayCount    = 1;
			tGSssp.DestroyAtEnd = true;
			tGSssp.Play();

			while (tGSssp.IsPlaying())
			{
				yield return null;
			}
		}

		// This is stored in the shared utility whether or not the monster evolved.
		PN_CommonUtility.mFusionBaseMonsterId = tPlayerMonster.monster_id;

		//アイコンが変化するか
		bool tEvolution = (tPlayerMonsterOld.monster_id != tPlayerMonster.monster_id);
		// アイコンが変化する場合
		if( tEvolution == true )
		{
			//----------------------------------------------------------
			// モンスターライトを配置
			//----------------------------------------------------------
			SsSprite tCircleLightssp = AddSsSpriteView( mMonsterIcon, 0.15f, Vector2.zero);
			tCircleLightssp.Animation = mCircleLight;
			tCircleLightssp.Play();

			SsSprite tLineLightssp = AddSsSpriteView( mMonsterIcon, 0.10f, Vector2.zero);
			tLineLightssp.Animation = mLineLight;
			tLineLightssp.Play();

			// The icon is given the Interpolation operation and a white color. Over one second the
			// lerp value runs 0 to 1 while alpha drops from 1 to 0.2.
			mMonsterIcon.SetOperation( ZUIRenderer.ZUIOperation.Interpolation );
			mMonsterIcon.SetColor(0xFFFFFFFF);
			ZUIMotion tMotion  = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.delay     = 0.0f;
			tMotion.duration  = 1.0f;
			tMotion.repeat    = 0;
			tMotion.lerp.enabled = true;
			tMotion.lerp.start   = 0.0f;
			tMotion.lerp.end     = 1.0f;
			tMotion.alpha.enabled  = true;
			tMotion.alpha.start    = 1.0f;
			tMotion.alpha.end      = 0.2f;
			tMotion.alpha.duration = 1.0f;
			tMotion.alpha.place    = ZUIPlace.AbsoluteAndReplace;
			mMonsterIcon.transition.Play( tMotion );

			// 点滅が終わるまで待つ
			while( mMonsterIcon.transition.isPlaying ) {
				yield return null;
			}
			yield return new WaitForSeconds( 0.1f );

			ZUIParticle tParticle = mMonsterIcon.AddView<ZUIParticle>();
			tParticle.AlignmentCenter();
			tParticle.AnchorCenter();
			tParticle.SetDepth( 0.5f );

			GameObject tPrefab = Resources.Load("Textures/_Scene_02_Campaign/QuestDetail/mission_particle", typeof(GameObject)) as GameObject;
			tParticle.SetParticleObject(tPrefab);


			PN_UI_AutoDestroy tAutoDestroy = tParticle.gameObject.AddComponent<PN_UI_AutoDestroy>();
			tAutoDestroy.time = 1.3f;

			// The operation switches back to Multiplication and the new monster's texture goes in.
			// The fade starts at 0.2, the alpha the previous motion ended on, so there is no
			// visible jump.
			mMonsterIcon.SetOperation( ZUIRenderer.ZUIOperation.Multiplication );
			mMonsterIcon.SetTexture(PN_MonsterSprite.LoadFullIconTexture( tPlayerMonster.monster_id));
			tMotion  = ScriptableObject.CreateInstance<ZUIMotion>();
			tMotion.alpha.enabled  = true;
			tMotion.alpha.start    = 0.2f;
			tMotion.alpha.end      = 1.0f;
			tMotion.alpha.duration = 1.0f;
			tMotion.alpha.place    = ZUIPlace.AbsoluteAndReplace;
			mMonsterIcon.transition.Play( tMotion );

			while( mMonsterIcon.transition.isPlaying ) {
				yield return null;
			}

			// 進化時のボイス再生
			PN_SoundADX.PlayCV((int)PN_SoundADX.CV.Evolution);

			// 進化のテキストの再生
			SsSprite tEvolTextssp = AddSsSpriteView( mMonsterIcon, -10.15f, new Vector2(0, 100));
			tEvolTextssp.Animation = mEvoltionSsa;
			// The evolution text has no DestroyAtEnd, so it stays on the icon until the cleanup
			// below.
			tEvolTextssp.PlayCount = 1;
			tEvolTextssp.Play();

			while (tEvolTextssp.IsPlaying())
			{
				yield return null;
			}
			yield return new WaitForSeconds( 0.2f );

			// アニメーションの終了
			if (tCircleLightssp != null)
			{
				Object.Destroy( tCircleLightssp.gameObject );
			}
			if (tLineLightssp != null)
			{
				Object.Destroy( tLineLightssp.gameObject );
			}
			if (tEvolTextssp != null)
			{
				Object.Destroy( tEvolTextssp.gameObject );
			}
		}

		//----------------------------------------
		// ステータス情報
		//----------------------------------------
		mDetailPane.root.SetAlpha( 1.0f );

		// ステータス周りは最後に表示
		mDetailPane.WindowInDetailAndElementIcon();


		// The large icon fades out over 0.3 s, and the loop waits for that to finish before the
		// tutorial checks.
		PN_Motion.FadeOut( mMonsterIcon, 0.0f, 0.3f);
		while( mMonsterIcon.transition.isPlaying ) {
			yield return null;
		}

		// ここでチュートリアル
		if( tEvolution == true )
		{
			// The tutorial check is started, not awaited. One frame passes before isTutorialShown
			// is polled, and the loop then waits while it stays true.
			mRoot.StartCoroutine( PN_TutorialManager.Instance.IE_CheckOneOffTutorial( eTutorialMenuType.Evolution ) );
			yield return null;
			while( PN_TutorialManager.Instance.isTutorialShown == true )
			{
				yield return null;
			}
		}

		// ここでワンタイムチュートリアル
		if( tEvolution == true )
		{
			// Unlike the check above, this window's coroutine is awaited to completion.
			yield return mRoot.StartCoroutine( PN_OneOffTutorialManager.Instance.IE_OpenOneOffTutorialWindow( OneOffTutorialOpenTiming.MONSTER_EVOLUTION ) ); 
		}

		// 経験値バー開始
		mDetailPane.StartExpAnim();

		// 最後にちょっと待機
		yield return new WaitForSeconds( 2.5f );

		isFinish = true;
	}

	//--------------------------------------------------
	//白色をフェードアウトし終えたかを調べるよ
	//--------------------------------------------------
	public bool IsWhiteOutEnd()
	{
		return isWhiteOut;
	}

	/// <summary>
	/// This only reports the flag. The whole sequence is driven by the Loop coroutine.
	/// </summary>
	public bool Update()
	{
		return isFinish;
	}

	public void Destroy()
	{
		// The null check and reset make a second Destroy call do nothing.
		if( mRoot != null )
		{
			mRoot.Destroy();
			mRoot = null;
		}
	}

	/// <summary>
	/// Adds an empty child view, centred at the given depth and offset, and returns the SsSprite
	/// attached to it. The caller sets Animation and calls Play.
	/// </summary>
	private SsSprite AddSsSpriteView( ZUIView tDest,  float tDepth, Vector2 tLocation)
	{
		ZUIView tView = tDest.AddView<ZUIView>();
		tView.SetDepth( tDepth );
		tView.AlignmentCenter();
		tView.AnchorCenter();
		tView.SetLocation( tLocation );
		return tView.gameObject.AddComponent<SsSprite>();
	}
}

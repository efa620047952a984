/*
 * Builds the shared screen for the combine views and supplies helpers that subclasses call.
 * CreateCommonBg must run first: it creates mRootScreen, mRoot and the background, and loads the
 * level-up animation that SetLevelUpAnimaton later plays. The remaining helpers build ZUIMotion
 * transitions, level-up labels, per-digit experience labels, atlas images, sparkle particles on
 * source icons and texture swaps on SpriteStudio parts. GetExpState and SetLevelUpLabel are static
 * and use no instance state. The icon, gauge, particle and label lists are filled by the helpers
 * or by subclasses, and the matching Stop and Destroy helpers clear them.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 合成益ベースクラス.
/// </summary>
public class PN_UI_TDCombineBase
{
	/// <summary>
	/// Background choice for CreateCommonBg, which receives it as an int and casts it here.
	/// </summary>
	public enum __BG_TYPE {
		__ROOM,
		__OUTSIDE,
	}

	/// <summary>
	/// Set by CreateCommonBg; rootScreen, root, IsWindowAnimation and Destroy all assume that call
	/// has run.
	/// </summary>
	protected ZUIScreen mRootScreen;
	protected ZUIView mRoot;
	protected ZUIImage mBackImage;
	protected ZUIAtlas mNumberAtlas;
	protected ZUIAtlas mAtlas;
	protected SsAnimation mLevelUpAnim;

	// 左から素材モンスター アイコン.
	protected List<ZUIImage> mDestIconList = new List<ZUIImage>();
	// 右から素材モンスター アイコン.
	protected List<ZUIImage> mSrcIconList = new List<ZUIImage>();
	// 左から素材モンスター 経験ゲージ.
	protected List<ZUIProgressBar> mProgressBarList = new List<ZUIProgressBar>();
	// きらきらパーティクルのオーディオリスト.
	protected List<ZUIAudioSource> mAudilSorce = new List<ZUIAudioSource>();
	// パーティクルコンポーネントリスト.
	protected List<ZUIParticle> mEffectParticle = new List<ZUIParticle>();
	// 左から素材モンスター 経験値が入った時のエフェクト文字.
	protected List<ZUILabel> mStringLabelList = new List<ZUILabel>();

	// 合成儀式用モンスター画像名.
	protected string[,] combinePartName = new string[,] {
		{ "base1", string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,},
		{ "base1", "base2",   string.Empty, string.Empty, string.Empty, string.Empty,},
		{ "base1", "base2",   "base4",      string.Empty, string.Empty, string.Empty,},
		{ "base1", "base2",   "base4",      "base5",      string.Empty, string.Empty,},
		{ "base1", "base2",   "base3",      "base4",      "base5",      string.Empty,},
		{ "base1", "base2",   "base3",      "base4",      "base5",      "base6",     },
	};

	public ZUIView root {
		get {return mRoot;}
	}

	public ZUIScreen rootScreen {
		get {return mRootScreen;}
	}

	/// <summary>
	/// Call before CreateCommonBg to replace the default result atlas; if mAtlas is still null
	/// there, the default is loaded.
	/// </summary>
	public void SetAtlas( ZUIAtlas tAtlas ) {
		mAtlas = tAtlas;
	}

	/// <summary>
	/// 共通部分の生成.
	/// </summary>
	protected void CreateCommonBg( ZUIView tParent, float tDepth, int tBgType ) {
		if (mAtlas == null) {
			mAtlas = PN_Resources.Load( "Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas) ) as ZUIAtlas;
		}

		//全体を覆うスクリーン.
		mRootScreen = tParent.AddView<ZUIScreen>( "CombineRootScreen" );
		mRootScreen.AlignmentCenter();
		mRootScreen.AnchorCenter();
		// The screen and the base view both take the parent's current size, so they cover the
		// whole parent.
		mRootScreen.SetSize( tParent.GetSize() );
		mRootScreen.SetDepth( tDepth );
		// With interaction enabled and throwToParent off, the full-screen view takes pointer input
		// itself instead of handing it to its parent.
		mRootScreen.interaction.throwToParent = false;
		mRootScreen.interaction.enabled = true;

		//全体を覆うベースビュー
		mRoot = mRootScreen.AddView<ZUIView>( "CombineWindowRootView" );
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize( tParent.GetSize() );

		//背景画像生成.
		mBackImage = mRoot.AddView<ZUIImage>( "backimage" );
		// Only 0 (__ROOM) selects the room texture; every other int value, including ones outside
		// the enum, gets the outside texture.
		if ((__BG_TYPE)tBgType == __BG_TYPE.__ROOM) {
			mBackImage.SetTexture( PN_Resources.Load( "Textures/_Scene_Common", "gacya_bg", typeof(Texture2D) ) as Texture2D );
		} else {
			mBackImage.SetTexture( PN_Resources.Load( "TextureNew/06.monster/UI/", "bg_monster_get", typeof(Texture2D) ) as Texture2D );
		}
		mBackImage.AlignmentCenter();
		mBackImage.AnchorCenter();
		// The background keeps a fixed 1136x640 size no matter what size the parent has, unlike
		// the two root views.
		mBackImage.SetSize( 1136, 640 );

		// レベルアップのentry.
		mLevelUpAnim = PN_Resources.Load("Animation/Direction/Text", "text_txt_levelup_ssa", typeof(SsAnimation)) as SsAnimation;
	}

	/// <summary>
	/// タイトル画像セット.
	/// </summary>
	protected virtual void SetTitleImage( ZUIView tParent, Texture2D tTex ) {
		// Anchored to the parent's top centre and placed 20 units below it.
		ZUIImage tTitle = tParent.AddView<ZUIImage>("titleimage");
		tTitle.AlignmentCenterTop();
		tTitle.AnchorCenterTop();
		tTitle.SetTexture( tTex );
		tTitle.SetLocationY(20);
	}

	/// <summary>
	/// ウインドウのアニメーション中はtrue.
	/// </summary>
	public virtual bool IsWindowAnimation() {
		// True while a transition is running on mRoot, whichever helper started it.
		return mRoot.transition.isPlaying;
	}

	/// <summary>
	/// ウインドウが完了状態.
	/// </summary>
	public virtual bool IsFinish() {
		// The base has no pending state, so it always reports done; subclasses with staged effects
		// override this.
		return true;
	}

	/// <summary>
	/// このクラスを開き終わった時に破棄する.
	/// </summary>
	public virtual void Destroy() {
		// Destroying the root screen also tears down mRoot and the background, since both were
		// added beneath it.
		mRootScreen.Destroy();
	}

	/// <summary>
	/// ウィンドウの登場演出.
	/// </summary>
	public virtual void WindowIn() {
	}

	/// <summary>
	/// ウィンドウの退場演出.
	/// </summary>
	public virtual void WindowOut() {
	}

	/// <summary>
	/// ウィンドウの登場演出.
	/// </summary>
	public virtual void WindowInMotion( ZUIView tDestView ) {
		// Scale runs from zero to full size while alpha fades from 0 to 1, both over 0.4 seconds
		// with EaseIn.
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		SetScaleMotion( ref tMotion, Vector2.zero, new Vector2( 1.0f, 1.0f ), 0.4f );
		SetAlpahMotion( ref tMotion, 0.0f,  1.0f, 0.4f );
		tDestView.transition.Play( tMotion );

		// サウンド.
		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Window_deployment);
	}

	/// <summary>
	/// ウィンドウの退場演出.
	/// </summary>
	public virtual void WindowOutMotion( ZUIView tDestView ) {
		// This is the reverse of WindowInMotion.
		ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		SetScaleMotion( ref tMotion, new Vector2( 1.0f, 1.0f ), Vector2.zero, 0.4f );
		SetAlpahMotion( ref tMotion, 1.0f,  0.0f, 0.4f );
		tDestView.transition.Play( tMotion );
		// Interaction is turned off at once, not when the motion ends, so the view ignores input
		// while it shrinks away.
		tDestView.interaction.enabled = false;
	}

	/// <summary>
	/// トランジションモーションの簡易化メソッド.
	/// </summary>
	protected void SetAlpahMotion( ref ZUIMotion tMotion, float tA0, float tA1, float tTime ) {
		// Alpha uses AbsoluteAndReplace, so start and end are actual alpha values; scale and
		// location use RelativeAndReplace.
		tMotion.alpha.enabled = true;
		tMotion.alpha.duration = tTime;
		tMotion.alpha.start = tA0;
		tMotion.alpha.end = tA1;
		tMotion.alpha.curve = ZUICurve.EaseIn;
		tMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;
	}

	/// <summary>
	/// トランジションモーションの簡易化メソッド.
	/// </summary>
	protected void SetLocationMotion( ref ZUIMotion tMotion, Vector2 tV0, Vector2 tV1, float tTime ) {
		// Unlike the alpha and scale helpers, this sets no curve, so the motion's default curve
		// applies.
		tMotion.location.enabled = true;
		tMotion.location.start = tV0;
		tMotion.location.end = tV1;
		tMotion.location.duration = tTime;
		tMotion.location.place = ZUIPlace.RelativeAndReplace;
	}

	/// <summary>
	/// トランジションモーションの簡易化メソッド.
	/// </summary>
	protected void SetScaleMotion( ref ZUIMotion tMotion, Vector2 tS0, Vector2 tS1, float tTime ) {
		// Each helper sets only its own channel, so several can be applied to one motion before it
		// is played.
		tMotion.scale.enabled = true;
		tMotion.scale.start = tS0;
		tMotion.scale.end = tS1;
		tMotion.scale.curve = ZUICurve.EaseIn;
		tMotion.scale.duration = tTime;
		tMotion.scale.place = ZUIPlace.RelativeAndReplace;
	}

	/// <summary>
	/// 合成屋に渡す素材モンスターのアイコンに光るパーティクルを加算する.
	/// </summary>
    protected void SetSrcMonsterIconToPrefab()
    {
        // The particle prefab is loaded once and shared by every icon's particle view.
        UnityEngine.GameObject gmObj = UnityEngine.Resources.Load("Textures/_Scene_30_Game/result_particle", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
        mAudilSorce.Clear();
        mEffectParticle.Clear();
        // Null slots in mSrcIconList are skipped, so mEffectParticle can hold fewer entries than
        // there are icons.
        foreach (ZUIImage icon in mSrcIconList)
        {
            if (icon != null)
            {
                ZUIParticle particle = icon.AddView<ZUIParticle>();
                particle.AlignmentCenter();
                particle.AnchorCenter();
                particle.SetDepth(0.5f);
                particle.SetParticleObject(gmObj);
                mEffectParticle.Add(particle);
            }
        }
        // Plays once per call, not once per icon, and still plays when the list is empty.
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Emphasis);
    }

	/// <summary>
	/// 使ったパーティクルオーディオを停止する.
	/// </summary>
	protected void StopKirakiraSE() {
		// The is-check repeats the loop's element type, so only null entries are skipped.
		if (mAudilSorce != null) {
			foreach ( ZUIAudioSource particle in mAudilSorce ) {
				if (particle != null && particle is ZUIAudioSource) {
					particle.Stop();
				}
			}
		}
	}

	/// <summary>
	/// 使ったパーティクルコンポーネントを破棄する.
	/// </summary>
	protected void DestroyKirakiraParticle() {
		if (mEffectParticle != null) {
			foreach ( ZUIParticle particle in mEffectParticle ) {
				if ( particle != null ) {
					// Particles are destroyed immediately, and the list is then cleared so it
					// holds no references to destroyed views.
					particle.DestroyImmediate();
				}
			}
			mEffectParticle.Clear();
		}
	}

	/// <summary>
	/// レベルアップ演出アニメーションを再生する.
	/// </summary>
	public void SetLevelUpAnimaton( ZUIView tParent ) {
		// A new root is added on every call, so overlapping level-ups each get their own sprite.
		ZUIView tAnimRoot = tParent.AddView<ZUIView>("level up ssa root");
		tAnimRoot.SetDepth( -20.0f );
		tAnimRoot.AlignmentCenterBottom();
		tAnimRoot.AnchorCenterTop();
		tAnimRoot.SetLocation( 0.0f, 50.0f );
		tAnimRoot.SetScale( 0.5f );

		// The sprite plays mLevelUpAnim once and then destroys itself through DestroyAtEnd; the
		// root view stays in place. If CreateCommonBg has not run, mLevelUpAnim is null.
		SsSprite tSsSprite = tAnimRoot.AddComponent<SsSprite>();
		tSsSprite.Animation = mLevelUpAnim;
		tSsSprite.PlayCount = 1;
		tSsSprite.DestroyAtEnd = true;
	}

	/// <summary>
	/// レベルアップラベルを生成する.
	/// </summary>
	public static void SetLevelUpLabel( ZUIView tParent, ZUIAtlas tAtlas ) {
		// Shorthand for a normal level-up label at y offset 0.
		SetLevelUpLabel( tParent, tAtlas, 0.0f, false );
	}
	public static void SetLevelUpLabel( ZUIView tParent, ZUIAtlas tAtlas, float tY, bool tMax ) {
		// Any existing view named "LevelUpLabel" is removed first, so repeated calls leave only
		// one label on the parent.
		if (tParent == null) {return;}

		// 既にある場合は消す.
		ZUIImage tLabel = tParent.FindView( "LevelUpLabel" ) as ZUIImage;
		if( tLabel != null ) { tLabel.DestroyImmediate(); }

		// レベルアップラベルを生成.
		ZUIImage tLevelLabel = tParent.AddView<ZUIImage>("LevelUpLabel");
		// tMax picks the "lvmax" sprite over "lvup" from the given atlas.
		if ( tMax ) {
			tLevelLabel.SetAtlas(  tAtlas, "lvmax", true );
		} else {
			tLevelLabel.SetAtlas(  tAtlas, "lvup", true );
		}
		tLevelLabel.SetDepth( -40.0f );
		tLevelLabel.AlignmentCenter();
		tLevelLabel.AnchorCenterBottom();
		tLevelLabel.SetLocationY( tY );
		// @E Entry消す時の識別子.
		tLevelLabel.identity = "LevelUpLabel";

		// 登場演出.
		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		// 上に移動.
		tOpenMotion.location.enabled = true;
		tOpenMotion.location.start = new Vector2( 0.0f, 0.0f );
		// The label moves relatively from 0 to -100 in y, which the code treats as upward, while
		// it scales from 0.3 to 1 and fades in, all in 0.3 seconds.
		tOpenMotion.location.end = new Vector2( 0.0f, -100.0f );
		tOpenMotion.location.duration = 0.3f;
		tOpenMotion.location.curve = ZUICurve.EaseIn;
		tOpenMotion.location.place = ZUIPlace.RelativeAndReplace;
		// 拡大( 0.3 → 1.0 ).
		tOpenMotion.scale.enabled = true;
		tOpenMotion.scale.start = new Vector2( 0.3f, 0.3f );
		tOpenMotion.scale.end = new Vector2( 1.0f, 1.0f );
		tOpenMotion.scale.duration = 0.3f;
		tOpenMotion.scale.curve = ZUICurve.EaseIn;
		tOpenMotion.scale.place = ZUIPlace.RelativeAndReplace;
		// 不透明化.
		tOpenMotion.alpha.enabled = true;
		tOpenMotion.alpha.start = 0.0f;
		tOpenMotion.alpha.end = 1.0f;
		tOpenMotion.alpha.curve = ZUICurve.EaseIn;
		tOpenMotion.alpha.duration = 0.3f;
		// 動作開始.
		tLevelLabel.transition.Play( tOpenMotion );

		// サウンド.
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Level_up );
	}

	/// <summary>
	/// 経験値のゲージ表示用の現在値を取得する.
	/// </summary>
	public static float GetExpState( PN_P_MonsterData tMonster, ref int tLevelNow ) {
		const int mInitDecrement = 0;

		// Walks up the levels, taking each level's requirement away from the total experience
		// until the remainder runs out.
		int tIncrement = tMonster.GetExperience();
		int tBeforeStateNow;
		// The loop starts at level 1 and subtracts the requirement for level 2 first.
		int tDecrement = mInitDecrement + 1;
		while ( true ) {
			// 現在値.
			tBeforeStateNow = tIncrement;
			// 減算.
			tIncrement -= tMonster.GetNextExperience( tDecrement + 1 );

			// Example: exp 150, next(2)=100, next(3)=200. The first pass leaves 50, so the level
			// becomes 2. The second pass gives 50-200 ≤ 0, so tLevelNow=2 and the method returns
			// 50/200 = 0.25. When exp exactly equals next(2), the level stays 1 and the ratio is
			// 1.0.
			if ( tIncrement <= 0 ) {
				tLevelNow = tDecrement;
				return (float)tBeforeStateNow / (float)tMonster.GetNextExperience(tDecrement+1);
			}
			++tDecrement;
		}
	}

	/// <summary>
	/// ウィンドウを作成する.
	/// </summary>
	protected ZUIView CreateParamWindow( ZUIView tParent, PN_CombineAnimation tAnimation, float tX, float tY, float tW, float tH ) {
		// The wood frame is created at the given rectangle and then re-anchored to the parent's
		// bottom centre, 15 units from the bottom.
		PN_UI_WoodFrameWindow tWindow = new PN_UI_WoodFrameWindow( tParent, -1.0f, tX, tY, tW, tH );
		// x:中央、y:下
		tWindow.window.AlignmentCenterBottom();
		tWindow.window.AnchorCenterBottom();
		tWindow.window.SetLocation(0f, -15f);
		tWindow.window.interaction.enabled = false;

		// 情報を格納.
		string[] tParamValue = new string[] {
			"LV： " + tAnimation.beforeLevel + " -> " + tAnimation.afterLevel,
			"生命力：　20 -> 40",
			"フレアソウル：　50 -> 45",
			"CT： 120f -> 99f",
		};

		// 構築.
		for (int i=0; i<4; ++i) {
			ZUILabel tLabel = tWindow.window.AddView<ZUILabel>();
			tLabel.text = tParamValue[i];
			tLabel.AlignmentCenterTop();
			tLabel.AnchorCenterTop();
			tLabel.SetFontSize( 24.0f );
			tLabel.effectType = ZUIRenderer.ZUIEffectType.Outline;
			// Only the LV line comes from tAnimation. The loop count of 4 matches the array. Lines
			// sit at y 10, 40, 70 and 100 from the window's top.
			tLabel.SetLocation( 0, (float)( 10 + 30*i ) );
		}

		// ウインドウを返す.
		return tWindow.window;
	}

	/// <summary>
	/// トランジションモーションの簡易化メソッド.
	/// </summary>
	protected ZUIMotion CreateScaleMotion() {
		//拡大の動き
		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		// Returns an unplayed 0.4-second scale-up plus fade-in; the caller sets a delay and
		// registers or plays it.
		tOpenMotion.scale.enabled = true;
		tOpenMotion.scale.delay = 0.0f;
		tOpenMotion.scale.duration = 0.4f;
		tOpenMotion.scale.start = new Vector2(0.0f,0.0f);
		tOpenMotion.scale.end = new Vector2(1.0f,1.0f);
		tOpenMotion.scale.curve = ZUICurve.EaseIn;
		tOpenMotion.scale.place = ZUIPlace.AbsoluteAndReplace;

		tOpenMotion.alpha.enabled = true;
		tOpenMotion.alpha.start = 0.0f;
		tOpenMotion.alpha.end = 1.0f;
		tOpenMotion.alpha.curve = ZUICurve.EaseIn;
		tOpenMotion.alpha.duration = 0.4f;

		return tOpenMotion;
	}

	/// <summary>
	/// 経験値による数字にエフェクトをかけて表示.
	/// int to string して、もとのclaseでは数字になるので新規で o.<
	/// </summary>
	public void CreateEffectString( ZUIView tParent, string tString, float tFontSize ) {
		// 初期化.
		mStringLabelList.Clear();

		// 各桁の文字を生成、格納.
		ZUIView tView = tParent;
		// Each character becomes its own label. Clearing the list first only stops tracking labels
		// from earlier calls; it does not destroy them.
		for (int i=0; i<tString.Length; ++i) {
			ZUILabel tLabel = tView.AddView<ZUILabel>();
			// 生成オブジェ毎に条件分岐.
			if ( i == 0) {
				tLabel.AlignmentLeftCenter();
				tLabel.AnchorLeftCenter();
			} else {
				tLabel.AlignmentRightCenter();
				tLabel.AnchorLeftCenter();
			}
			// ステータス設定.
			tLabel.SetFontSize( tFontSize );
			tLabel.effectType = ZUIRenderer.ZUIEffectType.Outline;
			// 文字を減らす前にインデックスずらしてスケールとりたかった.
			tLabel.text = tString.Substring( i, 1 );
			// Every later label is added as a child of the one before it, so each character is
			// placed relative to its neighbour rather than to tParent.
			tView = tLabel;
			// アニメーションセット.
			ZUIMotion tOpenMotion = CreateScaleMotion();
			// The staggered delays make the characters appear one after another: for "123" the
			// delays are 0, 0.2 and 0.4 seconds.
			tOpenMotion.delay = i * 0.2f;
			// The motion is only registered under "in" and is not played here, so the caller must
			// play "in" on each label.
			tLabel.transition.Add( "in", tOpenMotion );

			// 格納(アニメ終わったら消したいので、消す際はガバガバ消しますが．．．)
			mStringLabelList.Add( tLabel );
		}
	}

	/// <summary>
	/// アトラスから数字画像を生成して、アルファ値を調整して、あとスケール一瞬だけ拡大.
	/// </summary>
	protected ZUIImage CreateAtlasForTextImage( ZUIView tParent, string tAtlasName, Vector2 tPos, float tDepth, float tScale ) {
		// Returns null when no atlas has been set or loaded, so callers must check the result.
		if (mAtlas == null) {return null;}

		ZUIImage tLabelImage = tParent.AddView<ZUIImage>( "AtlasTextImage_"+tAtlasName );
		tLabelImage.SetAtlas( mAtlas, tAtlasName, true );
		tLabelImage.SetLocation( tPos );
		tLabelImage.AlignmentCenter();
		tLabelImage.AnchorCenter();
		tLabelImage.SetDepth( tDepth );
		tLabelImage.SetScale( tScale );

		ZUIMotion tOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
		//拡大の動き
		tOpenMotion.scale.enabled = true;
		tOpenMotion.scale.delay = 0.0f;
		tOpenMotion.scale.duration = 0.8f;
		tOpenMotion.scale.start = new Vector2(0.0f,0.0f);
		tOpenMotion.scale.end = new Vector2(1.0f,1.0f);
		// An elastic 0.8-second pop from zero scale; when it finishes, OnScaleInFinish plays the
		// display sound effect.
		tOpenMotion.scale.curve = ZUICurve.EaseOutElastic;
		tOpenMotion.scale.place = ZUIPlace.AbsoluteAndReplace;

		tLabelImage.transition.Play( tOpenMotion );
		tLabelImage.transition.SetOnFinishDelegate( OnScaleInFinish );

		return tLabelImage;
	}

	// 拡大処理終わったらすき☆ぱーんってしたい.
	private void OnScaleInFinish( ZUITransition t ) {
		PN_SoundADX.PlaySE( (int)PN_SoundADX.SE.Display );
	}

	/// <summary>
	/// ssaパーツのテクスチャを変更する.
	/// </summary>
	protected bool SetSSAPartTexture(SsSprite tSsp, string tPartName, Texture2D tTex) {
		// Returns false when the sprite is null, the part name is empty or the part is not found.
		if (tSsp != null && !string.IsNullOrEmpty(tPartName)) {
			bool tUpdate = false;
			var tSsPart = tSsp.GetPart( tPartName );
			if (tSsPart != null) {
				// テクスチャを変更.
				if (tTex != null && tSsPart._material != null) {
					tSsPart._material.mainTexture = tTex;
					tUpdate = true;
				}
				// Part表示フラグの解除.
				if (!tUpdate) {
					// When no texture could be applied, because tTex or the part's material is
					// null, the part is hidden.
					tSsPart.ForceShow(false);
				}
				// True means the part exists, whether its texture was replaced or it was hidden.
				return true;
			}
		}
		return false;
	}
}

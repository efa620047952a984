/*
 * Builds and drives the battle screen's bottom-right button for raising the flare soul level, but
 * only once the tutorial status has reached UnlockConsumeFlareSoul. Create loads two particle
 * prefabs and two atlases, then builds the button with its soul icon, level label, cost number,
 * max image and an SSA glow, and ends by calling UpdateView. Refresh checks whether the player's
 * soul gauge covers the next level's cost, and from that enables or blocks input, starts or stops
 * the glow, and brightens or dims every part. A click runs the callback given to Create and
 * updates the labels. It then launches a particle that rises and hands off to a radiation
 * particle, which removes itself. IE_ShowFlareLevel slides the button in from off screen.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_FlareSoulLevel
{
    /// <summary>
    /// Callback type stored by Create; OnClick invokes it with no arguments before UpdateView, so
    /// the labels show whatever the callback changed.
    /// </summary>
    public delegate void OnClickDelegate();

    // 魂のパーティクルの移動量
    private const float PARTICLE_POS = -537f;

    /// <summary>
    /// Read for isTDBlockedByTutorial, uiScale and mUI_FlareSoulGauge; it must be non-null when
    /// OnClick or the particle code runs.
    /// </summary>
    public PN_Battle mOwner;

    private ZUIAtlas mLevelNumberAtlas;
    private ZUIButton mButtonView;
    private ZUIView mBackView;
    private ZUIImage mLevelLabelView;
    private ZUIImage mLevelValueView;
    private ZUINumber mPointValueView;
    private ZUIImage mPointLabelView;
    private ZUIImage mLevelMaxView;
    /// <summary>
    /// May be null; OnClick checks before invoking it.
    /// </summary>
    private OnClickDelegate mOnClickDelegate;
    /// <summary>
    /// Source of flareSoul, flareSoulLevel, IsFlareSoulLevelUp and mFlareSoulTable for UpdateView
    /// and Refresh.
    /// </summary>
    private PN_BattlePlayer mPlayer;
    private ZUIAtlas mButtonImageAtlas;
    private ZUIImage mSoulIcon;

    private ZUIView mSsaView;
    /// <summary>
    /// Holds the glow animation; SetSsaPlay starts and pauses it together with mSsaView's active
    /// state.
    /// </summary>
    private SsSprite mMaxSssprite;

    private GameObject mMoveParticle;
    private GameObject mRadiationParticle;
    /// <summary>
    /// Checked by OnClick so a click is ignored while this is true; OnFinishMoveUpFlareSoulParticle
    /// clears it.
    /// </summary>
    private bool mIsParticleStart = false;

    // 画面外の座標
    private Vector2 HIDE_POSITION = new Vector2(332f, -6f);
    // デフォルトの座標
    private Vector2 DEFAULT_POSITION = new Vector2(-8f, -6f);

    /// <summary>
    /// Only stores the owner; no view exists until Create has run, and UpdateView, Refresh and
    /// OnClick all use views that Create builds.
    /// </summary>
    public PN_UI_FlareSoulLevel(PN_Battle tOwner)
    {
        this.mOwner = tOwner;
    }

    /// <summary>
    /// チュートリアル完了しているか
    /// </summary>
    private bool IsTutorialDisplayPermited
    {
        get
        {
            // Every public entry point returns early when this is false, so all view fields stay
            // null until the tutorial reaches UnlockConsumeFlareSoul.
            return PN_TutorialManager.Instance.currentStatus >= eTutorialStatus.UnlockConsumeFlareSoul;
        }
    }

    /// <summary>
    /// 魂レベルボタン作成
    /// </summary>
    public void Create(ZUIView tParent, OnClickDelegate tOnClickDelegate, PN_BattlePlayer tPlayer)
    {
        if (!IsTutorialDisplayPermited)
        {
            return;
        }

        // 魂アップパーティクルを登録する
        mMoveParticle = Resources.Load("Textures/_Scene_30_Game/soul_up_particle", typeof(GameObject)) as GameObject;
        // Both prefabs are loaded once here and reused by every click's particle views.
        mRadiationParticle = Resources.Load("Textures/_Scene_30_Game/soul_particle", typeof(GameObject)) as GameObject;

        // デリゲートを保存
        this.mOnClickDelegate = tOnClickDelegate;

        // Kept for UpdateView and Refresh, which read the level, the soul amount and the cost
        // table from it.
        this.mPlayer = tPlayer;

        // 画像リソースを読み込み
        CreateImageResources();

        // ボタン作成
        mButtonView = tParent.AddView<ZUIButton>("Flare Soul Button");
        // Together with SetCenter(1, 1) below, the two stored positions are applied in this
        // right-bottom frame; HIDE_POSITION lies 340 units further along x than DEFAULT_POSITION.
        mButtonView.AlignmentRightBottom();
        mButtonView.AnchorCenter();
        // 解放済みなら通常位置、未解放なら画面外に設置
        if (PN_TutorialManager.Instance.tutorialUnlockStatus[(int)ePlayerTutorialCategory.FlareSoulLvUp])
        {
            // When the FlareSoulLvUp unlock flag is not yet set, the button starts at
            // HIDE_POSITION and IE_ShowFlareLevel later slides it in.
            this.mButtonView.SetLocation(DEFAULT_POSITION);
        }
        else
        {
            this.mButtonView.SetLocation(HIDE_POSITION);
        }
    
        // 原点を右下になる様に
        mButtonView.SetCenter(1f, 1f);
        mButtonView.SetAtlas(mButtonImageAtlas, "base", true);
        mButtonView.SetOnClickDelegate(OnClick);
        // Enlarges the tap area by 10 units on each side beyond the button image.
        mButtonView.SetColliderPadding(10f, 10f, 10f, 10f);

        //　Effect
        mBackView = tParent.AddView<ZUIView>("flare soul effect");
        mBackView.AlignmentRightBottom();
        mBackView.AnchorCenter();
        // This sibling view copies the button's size and always sits at DEFAULT_POSITION; the
        // click particles are added here rather than to the button.
        mBackView.SetSize(mButtonView.GetSize());
        mBackView.SetCenter(1f, 1f);
        mBackView.SetLocation(DEFAULT_POSITION);

        // 魂アイコン
        mSoulIcon = mButtonView.AddView<ZUIImage>("SoulIcon");
        mSoulIcon.SetAtlas(mButtonImageAtlas, "soul", true);
        mSoulIcon.AlignmentCenter();
        mSoulIcon.AnchorCenter();

        // 魂最大Ssa
        mSsaView = mButtonView.AddView<ZUIView>("SSAView");
        // Glow view sized like the button; it is hidden just below until Refresh finds the next
        // level affordable.
        mSsaView.SetSize(mButtonView.GetSize());
        mSsaView.AlignmentCenter();
        mSsaView.AnchorCenter();

        // アニメーション
        mMaxSssprite = mSsaView.gameObject.AddComponent<SsSprite>();
        SsAnimation tAnimation = PN_Resources.Load("Animation/UI/SoulUp", "btn_soulup_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
        // The animation is only assigned here; SetSsaPlay(true) is what starts it.
        mMaxSssprite.Animation = tAnimation;

        mSsaView.SetActive(false); // 非表示にしておく

        // LEVEL: の文字
        mLevelLabelView = mButtonView.AddView<ZUIImage>("LevelImage");
        mLevelLabelView.AlignmentCenterTop();
        mLevelLabelView.AnchorRightTop();
        mLevelLabelView.SetAtlas(mLevelNumberAtlas, "lv", true);
        // Label stays transparent until UpdateView finds that a level-up is still possible.
        mLevelLabelView.SetAlpha(0.0f);
        mLevelLabelView.SetDepth(-3);

        // LEVELの値
        mLevelValueView = mLevelLabelView.AddView<ZUIImage>("LevelNum");
        mLevelValueView.AlignmentRightBottom();
        mLevelValueView.AnchorLeftBottom();
        mLevelValueView.SetLocation(new Vector2(-2.0f, 0.0f));
        // The "0" sprite is a placeholder; UpdateView uses the level's decimal text as the sprite
        // key, so level 12 uses key "12".
        mLevelValueView.SetAtlas(mLevelNumberAtlas, "0", true);

        // 必要ポイント
        mPointValueView = mButtonView.AddView<ZUINumber>("NeedPoint");
        mPointValueView.AlignmentCenterBottom();
        mPointValueView.AnchorCenterBottom();
        mPointValueView.SetAtlas(mLevelNumberAtlas);
        // Sets the number's size from the "0" glyph of the same atlas.
        mPointValueView.SetFontSize("0"); // デフォルトサイズ
        mPointValueView.SetDepth(-3);

        // レベルMax文字
        mLevelMaxView = mButtonView.AddView<ZUIImage>();
        mLevelMaxView.AlignmentCenterBottom();
        mLevelMaxView.AnchorCenterBottom();
        mLevelMaxView.SetTexture(PN_Resources.Load("Textures/_Scene_30_Game/", "max", typeof(Texture2D)) as Texture2D);
        mLevelMaxView.SetDepth(-3);
        // Max image stays transparent until UpdateView finds the level at its maximum.
        mLevelMaxView.SetAlpha(0.0f);

        // 表示を更新する
        UpdateView();
    }

    /// <summary>
    /// 表示を更新し、ボタンを画面外から通常位置へスライドさせる
    /// </summary>
    public IEnumerator IE_ShowFlareLevel()
    {
        // Runs before the slide so that the enabled state and tint are already correct when the
        // button comes into view.
        Refresh();

        Vector2 tStart = HIDE_POSITION;
        Vector2 tEnd = DEFAULT_POSITION;
        // The slide lasts 10 frames, one per yield, whatever the frame time is.
        float tFrame = 10, tElapsedFrame = 0;
        while (true)
        {
            if (tElapsedFrame >= tFrame)
            {
                // Snaps to the exact end point, because the lerp below never reaches t = 1.
                this.mButtonView.SetLocation(DEFAULT_POSITION);
                break;
            }

            // Example: at frame 5, x = 332 + (-8 - 332) * 0.5 = 162, while y stays -6.
            this.mButtonView.SetLocation(Vector2.Lerp(tStart, tEnd, tElapsedFrame / tFrame));

            yield return null;
            tElapsedFrame += 1;
        }
    }

    /// <summary>
    /// ドラム鳴らしてる時に画面下ボタンスケール変更
    /// </summary>
    public void SetScale(float tScale)
    {
        if (this.mButtonView != null)
        {
            // Values of 1 or more are ignored, so this never enlarges the button; before Create
            // has run, the null check makes it do nothing.
            if (tScale < 1f)
            {
                this.mButtonView.SetScale(tScale);
            }
        }
    }

    /// <summary>
    /// 表示を更新する
    /// </summary>
    private void UpdateView()
    {
        if (!IsTutorialDisplayPermited)
        {
            return;
        }
        
        // レベルアップ可能かの判定
        if (this.mPlayer.IsFlareSoulLevelUp())
        {
            // レヴェルアップ出来る
            mLevelLabelView.SetAlpha(1.0f);
            // The level's decimal text is used as the atlas sprite key, as in Create.
            mLevelValueView.SetAtlas(mLevelNumberAtlas, this.mPlayer.flareSoulLevel.ToString(), true);
            mPointValueView.SetAlpha(1.0f);
            // Shows the cost of the next level: at level 3 it reads mFlareSoulTable[4].cost, so
            // the table needs an entry at level + 1 whenever IsFlareSoulLevelUp is true.
            mPointValueView.SetNumber(mPlayer.mFlareSoulTable[this.mPlayer.flareSoulLevel + 1].cost);
            mLevelMaxView.SetAlpha(0.0f);
        }
        else
        {
            // レヴェルアップ出来ない（最大)
            mLevelValueView.SetAtlas(mLevelNumberAtlas, this.mPlayer.flareSoulLevel.ToString(), true);
            // In this branch mLevelLabelView keeps the alpha it already had, and only the cost
            // number and the max image swap visibility.
            mPointValueView.SetAlpha(0.0f);
            mLevelMaxView.SetAlpha(1.0f);
        }
    }

    /// <summary>
    /// 画像作成
    /// </summary>
    private void CreateImageResources()
    {
        // Both atlases must be loaded before Create calls SetAtlas on its views.
        mLevelNumberAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "number_default", typeof(ZUIAtlas)) as ZUIAtlas;
        mButtonImageAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "icon_soul", typeof(ZUIAtlas)) as ZUIAtlas;
    }

    /// <summary>
    /// The activeSelf checks make repeated calls harmless: Play runs only when the view goes from
    /// hidden to shown, and Pause only when it goes from shown to hidden.
    /// </summary>
    private void SetSsaPlay(bool mFlag)
    {
        if (mFlag)
        {
            // 光エフェクトの表示
            if (!mSsaView.gameObject.activeSelf)
            {
                mSsaView.SetActive(true);
                mMaxSssprite.Play();
            }

        }
        else
        {
            // 光エフェクトの非表示
            if (mSsaView.gameObject.activeSelf)
            {
                mMaxSssprite.Pause();
                mSsaView.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 画面表示を更新する
    /// </summary>
    public void Refresh()
    {
        if (!IsTutorialDisplayPermited)
        {
            return;
        }
        
        // Example: flareSoul 1250 gives a gauge of 1250 / 100 = 12; with a next-level cost of 15,
        // 12 < 15, so the button is dimmed, interaction.abort is set and the glow stops.
        bool tUsable = false;
        // ユーザーのレベルが最大値まで行っていない場合
        if (mPlayer.IsFlareSoulLevelUp())
        {
            // 変換可能な魂ゲージかを計算
            int tFlareSoulGauge = (int)(mPlayer.flareSoul / 100);

            // 変換に必要な魂ゲージが変換可能な魂ゲージよりも大きい場合
            if (tFlareSoulGauge < this.mPlayer.mFlareSoulTable[mPlayer.flareSoulLevel + 1].cost)
            {
                // 変換不可
                tUsable = false;
                // interaction.abort is false only in the affordable branch; the other branches and
                // OnClick set it true.
                mButtonView.interaction.abort = true;
                SetSsaPlay(false);
            }
            else
            {
                // 変換可能
                tUsable = true;
                mButtonView.interaction.abort = false;
                SetSsaPlay(true);
            }
        }
        else
        {
            // 最大なので明るく表示する
            tUsable = true;
            // At maximum level the button is drawn at full brightness but abort stays true, and
            // the glow is left as it was.
            mButtonView.interaction.abort = true;
        }

        if (tUsable)
        {
            // 魂ゲージレベルアップ可能
            mButtonView.SetColor(0xFFffffff);
            // Opaque white ARGB, so every part is drawn with no tint.
            mLevelLabelView.SetColor(0xFFffffff);
            mLevelValueView.SetColor(0xFFffffff);
            mPointValueView.SetColor(0xFFffffff);
            mSoulIcon.SetColor(0xFFffffff);
            mLevelMaxView.SetColor(0xFFffffff);
        }
        else
        {
            // 暗くする
            mButtonView.SetColor(0XFF7F7F7F);
            // Every part gets the same half-intensity grey, so the whole button dims together.
            mLevelLabelView.SetColor(0XFF7F7F7F);
            mLevelValueView.SetColor(0XFF7F7F7F);
            mPointValueView.SetColor(0XFF7F7F7F);
            mSoulIcon.SetColor(0XFF7F7F7F);
            mLevelMaxView.SetColor(0XFF7F7F7F);
        }
    }

    /// <summary>
    /// ボタン押した時の処理
    /// </summary>
    public void OnClick(ZUIPointer p)
    {
        // While the owner is blocked by the tutorial, the click is dropped before any state
        // changes.
        if (mOwner.isTDBlockedByTutorial) return;

        // Acts only on the Always click type and only while no level-up particle is marked as
        // running.
        if (p.state == (int)ZUIClickType.Always && !mIsParticleStart)
        {
            // The glow is stopped and input is turned off here; only a later Refresh sets abort
            // back to false.
            SetSsaPlay(false);
            mButtonView.interaction.abort = true;

            if (this.mOnClickDelegate != null)
            {
                this.mOnClickDelegate();
            }
            // 表示更新
            UpdateView();
            
            // 魂レベルアップパーティクル作成
            CreateFrlareSoulLevelUpParticle();

            // The owner's gauge UI is refreshed after the callback, so it reflects any soul the
            // callback spent.
            mOwner.mUI_FlareSoulGauge.Refresh();
        }
    }

    /// <summary>
    /// 魂レベルアップパーティクル作成
    /// </summary>
    public void CreateFrlareSoulLevelUpParticle()
    {
        // view作成
        ZUIParticle tParticle = mBackView.AddView<ZUIParticle>("soul up particle view");
        // A new particle view is added to mBackView on each call, so taps in quick succession can
        // overlap.
        tParticle.AlignmentCenter();
        tParticle.AnchorCenter();
        tParticle.SetDepth(-50);
        // パーティクルをview上に出現させる作成
        tParticle.SetParticleObject(mMoveParticle);
        // 移動モーションを実行後、ラジエーションを実行
        ZUIMotion tLocationMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tLocationMotion.location.enabled = true;
        tLocationMotion.location.start = new Vector2(0, 0);
        // The motion is relative, from 0 to PARTICLE_POS / uiScale, so with uiScale 1 the particle
        // moves 537 units down the y axis in 0.5 s with EaseIn.
        tLocationMotion.location.end = new Vector2(0, PARTICLE_POS / mOwner.uiScale);
        tLocationMotion.location.duration = 0.5f;
        tLocationMotion.location.curve = ZUICurve.EaseIn;
        tLocationMotion.location.place = ZUIPlace.RelativeAndReplace;
        tParticle.transition.Play(tLocationMotion);
        // When the motion ends, the handler below replaces this view with the radiation particle.
        tParticle.transition.SetOnFinishDelegate(OnFinishMoveUpFlareSoulParticle);
    }

    /// <summary>
    /// 魂レベルアップパーティクルの移動完了ハンドラ
    /// </summary>
    public void OnFinishMoveUpFlareSoulParticle(ZUITransition tTransition)
    {
        // If the finished transition's object has no ZUIParticle, nothing happens, and
        // mIsParticleStart is left unchanged.
        ZUIParticle tLocationParticle = tTransition.gameObject.GetComponent<ZUIParticle>();

        // view移動完了したらview消去
        if (tLocationParticle != null)
        {
            // The finish delegate is cleared before Destroy so that this handler is not reached
            // again from the same transition.
            tLocationParticle.transition.SetOnFinishDelegate(null);
            tLocationParticle.Destroy();

            // 放射パーティクル作成
            ZUIParticle tRadiationParticle = mBackView.AddView<ZUIParticle>("soul radiation particle");
            tRadiationParticle.AlignmentCenter();
            tRadiationParticle.AnchorCenter();
            // Placed at the same end point the rising motion reached, so the radiation appears
            // where the move stopped.
            tRadiationParticle.SetLocation(0, PARTICLE_POS / mOwner.uiScale);
            tRadiationParticle.SetDepth(-50);
            // パーティクル作成
            tRadiationParticle.SetParticleObject(mRadiationParticle);
            // 作成後1秒で自動で消えるスクリプトを登録
            PN_UI_AutoDestroy tUIButton = tRadiationParticle.gameObject.AddComponent<PN_UI_AutoDestroy>();
            // The auto-destroy component removes the radiation view by itself, so no reference to
            // it is kept.
            tUIButton.time = 1f;

            // パーティクル演出中フラグを解除
            mIsParticleStart = false;
        }
    }

    /// <summary>
    /// 演出時間が終わったら呼ばれるハンドラ
    /// </summary>
    private void OnAutoDestroyDelegate(ZUIView tView)
    {
        // パーティクル演出中フラグを解除
        mIsParticleStart = false;
    }
}

/*
 * Builds the special-point login bonus panel and plays its reward sequence. Create loads assets
 * through LoadTexture and lays out the frame, character, titles, SP label, tower sprite and an
 * empty gauge. IE_Animation has to be run as a coroutine after Create, because it reads the views
 * Create stores. It counts the starting SP down while particles arc from the label to the tower,
 * fills the gauge, sends gold particles toward the money display and adds the gold reward in
 * growing steps. Rewards of resource type 1 are then revealed as eggs that turn into monster
 * icons, with IE_NewMonster showing a window for new monsters. Flight velocities and particle
 * views are fields shared by IE_Animation and MakeGoldParticle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_Scene_0102_LoginBonus_Sp
{
    /// <summary>
    /// Number of frames a particle flight is planned over. The horizontal speed is the distance
    /// divided by 35, and the vertical start speed is offset so that gravity bends the path back
    /// onto the target after about 35 frames.
    /// </summary>
    private const float mParabolaTime  = 35.0f;
    private const float mParabolaEggTime  = 17.0f;
    /// <summary>
    /// Each frame the vertical speed grows by mGravity * mDt = 13 * 0.05 = 0.65. The 398.125
    /// subtracted at launch equals 0.5 * 0.65 * 35 * 35, the drop this growth produces over
    /// mParabolaTime frames.
    /// </summary>
    private const float mGravity       = 13.0f;
    private const float mGravityEgg       = 50.0f;
    private const float mDt            = 0.05f;
    private const float mDtEgg         = 0.1f;

    private const float mAngle         = -45.0f;
    /// <summary>
    /// Seconds used both for the egg white-out motion and for the new-monster window's entrance.
    /// </summary>
    private const float mWhiteOutTime  = 0.8f;

    /// <summary>
    /// Compared with resource_type on the bonus rewards. Only value 1 (_Resource) becomes an egg in
    /// IE_Animation, while gold is matched by resource_type 3 in Create.
    /// </summary>
    private enum eRewardType
    {
        _Resource = 1,
		_Gacha,
    };

    /// <summary>
    /// Host for the whole panel and the MonoBehaviour that runs the tutorial and IE_NewMonster
    /// coroutines. It is null until Create has run.
    /// </summary>
    public ZUIView      mSpRoot;        // Spボーナスルート(生成後参照OK)
    private ZUIImage    mFrameImage;    // フレーム
    private ZUIView     mAnimParentView;// アニメ親View
    private ZUIView     mAnimBaseView;  // アニメ土台View
    private ZUILabel    mSPLabel;       // SP表示ラベル
    private ZUIImage    mGaugeImage;    // ゲージ画像
    /// <summary>
    /// Pixel height of the gauge texture. The fill is cropped from it rather than stretched.
    /// </summary>
    private float       mGaugeHeight;   // ゲージMAXサイズ(縦)
    private SsSprite    mAnimView;      // アニメView
    /// <summary>
    /// Base folder for the panel's textures and the particle prefabs loaded in LoadTexture.
    /// </summary>
    private string      mPath           = "Textures/_Scene_01_MyPage/LoginBonus";
	private GameObject  mMoveParticle;
    private GameObject  mGoldParticle;
    private PN_NetMyPageData mPageData;

    /// <summary>
    /// Holds the value of the last reward with resource_type 3 and stays 0 when there is none, in
    /// which case the gold count-up adds nothing.
    /// </summary>
    private int         mRewardGold;    //ゴールドボーナスの総量
    /// <summary>
    /// Gauge fill heights in pixels at the three SP thresholds in mGaugeNum. The fill is linear
    /// between them and from 0 below the first.
    /// </summary>
    private float[]     mGaugePos       = new float[] {16.0f, 62.0f, 110.0f};
    /// <summary>
    /// SP thresholds copied in table order from the reward table rows with reward_type 2. Only
    /// three slots exist, so the table is expected to hold at most three such rows.
    /// </summary>
    private float[]     mGaugeNum       = new float[3];

    /// <summary>
    /// Selects the active flying-SP view: false means mPatrticleView01, true means
    /// mPatrticleView02. It flips on each landing, so the landed particle stays on screen, stopped,
    /// while the next one flies, and it is destroyed when that next one lands.
    /// </summary>
    private bool        mCurrentParticle;
    /// <summary>
    /// Same alternation as mCurrentParticle, for the gold particle views mPatrticleGoldView01 and
    /// 02.
    /// </summary>
    private bool        mCurrentGoldParticle;

    /// <summary>
    /// Per-frame velocity of the flying SP particle. mMoveY grows by 0.65 each frame to form the
    /// arc.
    /// </summary>
    private float       mMoveX;
    private float       mMoveY;

    /// <summary>
    /// Last location of the active SP particle, used for the landing distance test.
    /// </summary>
    private float       mMoveXOld;
    private float       mMoveYOld;

    /// <summary>
    /// Per-frame velocity of the gold particle, set at launch in MakeGoldParticle.
    /// </summary>
    private float       mMoveGoldX;
    private float       mMoveGoldY;

    /// <summary>
    /// Last location of the active gold particle, compared with the gold target to detect landing.
    /// </summary>
    private float       mMoveGoldXOld;
    private float       mMoveGoldYOld;

    /// <summary>
    /// Incremented once per SP particle launch.
    /// </summary>
    private int         mParticleAnimCount;
    /// <summary>
    /// SP held before the bonus. It is the starting value of the countdown, the fill target of the
    /// gauge and the key for picking the tier animation.
    /// </summary>
    private int         mBefore_social_point;
    /// <summary>
    /// Length of the whole reward array, so the egg pass in IE_Animation visits every reward and
    /// filters them itself.
    /// </summary>
    private int         mRewardCount;

    private ZUIParticle mPatrticleView01;
    private ZUIParticle mPatrticleView02;

    private ZUIParticle mPatrticleGoldView01;
    private ZUIParticle mPatrticleGoldView02;


    /// <summary>
    /// Stays false until IE_Animation has run to its last line, after the egg reveal.
    /// </summary>
    public bool isAnimationFinished = false;

    /// <summary>
    /// Light animation played behind each revealed egg.
    /// </summary>
    private SsAnimation mSSA_Light;

    private ZUIAtlas mAtlas;

    /// <summary>
    /// Only non-null while IE_NewMonster is running.
    /// </summary>
    private PN_UI_NewMonsterWindow mNewMonsterWindow;

    /// <summary>
    /// Loads the SP and gold particle prefabs, the light animation and the atlas passed to the
    /// new-monster window. Create calls it before building views, and IE_Animation and
    /// IE_NewMonster rely on these fields being set.
    /// </summary>
    public void LoadTexture()
	{
		mMoveParticle       = PN_Resources.Load(mPath + "/Animation/spbonus/", "sp3",   typeof(GameObject)) as GameObject;
		mGoldParticle       = PN_Resources.Load(mPath + "/Animation/spbonus/", "sp2",   typeof(GameObject)) as GameObject;
        mSSA_Light = PN_Resources.Load("Sprites/light/", "Animations/Idle", typeof(SsAnimation)) as SsAnimation;
        mAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
	}

    //----------------------------------------
    // 作成
    // tParent      : 親View
    // tPageData    : マイページデータ
    //----------------------------------------
    public void Create(ZUIView tParent, PN_NetMyPageData tPageData)
    {
        // Create only builds the static panel and stores the bonus data; nothing moves until
        // IE_Animation runs. If several rewards have resource_type 3, the last one's value
        // overwrites the earlier ones.
        mPageData      = tPageData;

        foreach (PN_NetSaveResourceData c in mPageData.login_bonus.sp.rewards)
        {
            if (c.resource_type == 3)
            {
                mRewardGold = c.resource_value;
            }
        }

        mRewardCount        = mPageData.login_bonus.sp.rewards.Length;
        // The label text, the countdown and the gauge target all start from this value.
        mBefore_social_point = mPageData.login_bonus.sp.before_social_point;

        // The assets must be loaded before any views are built.
        LoadTexture();
        // ルート作成
        mSpRoot = tParent.AddView<ZUIView>();
        mSpRoot.AlignmentCenter();
        mSpRoot.AnchorCenter();
        // The root takes the parent's full size. MakeGoldParticle later uses this width to place
        // the gold target.
        mSpRoot.SetSize(tParent.size);
        mSpRoot.depth = -50;

        // フレーム作成
        mFrameImage     = mSpRoot.AddView<ZUIImage>("FrameImage");
        mFrameImage.AlignmentCenter();
        mFrameImage.AnchorCenter();
        mFrameImage.SetTexture(PN_Resources.Load(mPath, "dialogbase_login_bouns", typeof(Texture2D)) as Texture2D);
        mFrameImage.SetSize(746.0f, 450.0f);
        mFrameImage.depth = -50;

        //キャラ作成
        ZUIImage mCharaImage = PN_CommonFactory.CreateCharacterImage(38, mFrameImage);
        mCharaImage.AlignmentLeftCenter();
        mCharaImage.AnchorLeftCenter();
        mCharaImage.reverseX = true;
        mCharaImage.SetLocation(-74f, 30f);

        ZUIImage titleImage = mFrameImage.AddView<ZUIImage>("TitleImage");
        titleImage.AlignmentCenterTop();
        titleImage.AnchorCenterTop();
        titleImage.SetTexture(PN_Resources.Load(mPath, "title_sp_bouns", typeof(Texture2D)) as Texture2D);
        titleImage.SetSize(402.0f, 98.0f);
        titleImage.SetLocationY(-40.0f);

        Texture2D texture = PN_Resources.Load(mPath, "text_login_bouns_08", typeof(Texture2D)) as Texture2D;
        ZUIImage syotokuImage = mFrameImage.AddView<ZUIImage>("SubTitleImage");
        syotokuImage.AlignmentCenterTop();
        syotokuImage.AnchorCenterTop();
        syotokuImage.SetTexture(texture);
        // The size is taken from the texture, so the subtitle keeps its native pixel size.
        syotokuImage.SetSize(texture.width, texture.height);
        syotokuImage.SetLocationY(124);

        // SPを表示
        mSPLabel = mFrameImage.AddView<ZUILabel>("SpLabel");
        mSPLabel.AlignmentCenterTop();
        mSPLabel.AnchorCenterTop();
        mSPLabel.SetColor( 0xFF390B00 );
        mSPLabel.SetFontSize(36.0f);
        mSPLabel.SetLocation(0, 196.0f);
        // Shows the starting SP. IE_Animation rewrites this label every frame as it counts down.
        mSPLabel.SetText(mBefore_social_point + " SP");

        // タワーアニメ親View作成
        mAnimParentView = mFrameImage.AddView<ZUIView>("AnimParent");
        mAnimParentView.AlignmentCenterTop();
        mAnimParentView.AnchorCenterTop();
        mAnimParentView.SetSize(96, 96);
        mAnimParentView.SetLocation(296, 256);
        mAnimParentView.SetDepth(-300);

        // タワーアニメ土台View作成
        mAnimBaseView = mAnimParentView.AddView<ZUIView>("AnimBase");
        mAnimBaseView.AlignmentCenterTop();
        mAnimBaseView.AnchorCenterTop();
        mAnimBaseView.SetSize(96, 96);
        mAnimBaseView.SetLocation(0, 0);
        mAnimBaseView.SetDepth(-20);

        // タワーにアニメを再生するComponent追加
        SsAnimation tAnim = PN_Resources.Load("Animation/SpBonus",  "spmachine_s1_ssa", typeof(SsAnimation)) as SsAnimation;
        mAnimView = mAnimBaseView.gameObject.AddComponent<SsSprite>();
        mAnimView.Animation     = tAnim;
        mAnimView.PlayCount     = 0;
        mAnimView.Play();

        // Gaugeを作成
        Texture2D mTexture      = PN_Resources.Load(mPath, "gage",         typeof(Texture2D)) as Texture2D;
        // Stored before the image is sized so that later fills can crop against the full texture
        // height.
        mGaugeHeight            = (float)mTexture.height;

        mGaugeImage             = mAnimParentView.AddView<ZUIImage>("GaugeImage");
        mGaugeImage.AlignmentCenterBottom();
        mGaugeImage.AnchorCenterBottom();
        mGaugeImage.SetTexture(mTexture);
        // The gauge starts with zero height. The region below has height 0 to match, so nothing
        // shows until the fill starts.
        mGaugeImage.SetSize((float)mTexture.width,0.0f);
        mGaugeImage.SetLocation(-50.0f,23.0f);
        mGaugeImage.SetDepth(-10);
        mGaugeImage.SetRegion(0.0f,mGaugeHeight,mGaugeImage.size.x,0.0f);

        
    }

    /*
        @brief      ゴールドパーティクルの作成
    */
    private void MakeGoldParticle(ref bool tStartGoldFlg, ref bool tFirstGoldFlg, float spNum)
    {
        // Advances the gold particle by one frame. IE_Animation calls it each frame once the first
        // SP particle has landed. tStartGoldFlg marks a flight in progress, and tFirstGoldFlg is
        // set at the first landing, which starts the gold count-up in the caller.
        Vector2 tBaseCenter = new Vector2(380, 168);
        // The target follows the root width. At a width of 1136 it is (480, -50), and a root 100
        // wider moves it to x = 580.
        Vector2 tTargetGoldCenter = new Vector2(480 + (mSpRoot.size.x - 1136.0f), -50);

        if (!tStartGoldFlg )
        {
            tStartGoldFlg = true;

            // The first gold particle always launches. Later ones launch only while SP remains in
            // the countdown.
            if (spNum > 0.0f || !tFirstGoldFlg)
            {
                if (!mCurrentGoldParticle)
                {
                    mPatrticleGoldView01 = mFrameImage.AddView<ZUIParticle>("ParticleGold");
                    mPatrticleGoldView01.AlignmentCenterTop();
                    mPatrticleGoldView01.AnchorCenterTop();
                    mPatrticleGoldView01.SetDepth(-50);
                    mPatrticleGoldView01.SetLocation(tBaseCenter);
                    mPatrticleGoldView01.SetParticleObject(mGoldParticle);

                    // Example: at a root width of 1136, dx = 100 and dy = -218. That gives
                    // mMoveGoldX ≈ 2.86 and a start mMoveGoldY of (-218 - 398.125) / 35 ≈ -17.6,
                    // which the 0.65 per-frame gain turns around.
                    float tTargetPosX = tTargetGoldCenter.x -tBaseCenter.x;
                    float tTargetPosY = tTargetGoldCenter.y - tBaseCenter.y;

                    mMoveGoldX          = tTargetPosX / mParabolaTime;
                    mMoveGoldY          = (tTargetPosY - 398.125f) / mParabolaTime;

                    // Seeds the last location so the distance test on this frame measures from the
                    // launch point.
                    mMoveGoldXOld       = mPatrticleGoldView01.location.x;
                    mMoveGoldYOld       = mPatrticleGoldView01.location.y;
                }
                else
                {
                    mPatrticleGoldView02 = mFrameImage.AddView<ZUIParticle>("ParticleGold");
                    mPatrticleGoldView02.AlignmentCenterTop();
                    mPatrticleGoldView02.AnchorCenterTop();
                    mPatrticleGoldView02.SetDepth(-100);
                    mPatrticleGoldView02.SetLocation(tBaseCenter);
                    mPatrticleGoldView02.SetParticleObject(mGoldParticle);

                    float tTargetPosX = tTargetGoldCenter.x - tBaseCenter.x;
                    float tTargetPosY = tTargetGoldCenter.y - tBaseCenter.y;

                    mMoveGoldX          = tTargetPosX / mParabolaTime;
                    mMoveGoldY          = (tTargetPosY - 398.125f) / mParabolaTime;

                    mMoveGoldXOld       = mPatrticleGoldView02.location.x;
                    mMoveGoldYOld       = mPatrticleGoldView02.location.y;
                }
            }
        }

        // Gravity is added only while a gold view exists, so the velocity does not drift between
        // flights.
        if(mPatrticleGoldView01 != null || mPatrticleGoldView02 != null)
        {
            mMoveGoldY          += mGravity * mDt;  
        }

        if (!mCurrentGoldParticle)
        {
            if (mPatrticleGoldView01 != null)
            {
                mPatrticleGoldView01.Move( mMoveGoldX , mMoveGoldY);
                mMoveGoldXOld       = mPatrticleGoldView01.location.x;
                mMoveGoldYOld       = mPatrticleGoldView01.location.y;
            }
        }
        else
        {
            if (mPatrticleGoldView02 != null)
            {
                mPatrticleGoldView02.Move( mMoveGoldX , mMoveGoldY);
                mMoveGoldXOld       = mPatrticleGoldView02.location.x;
                mMoveGoldYOld       = mPatrticleGoldView02.location.y;
            }
        }

        // Distance from the gold target to the last known location of the active gold particle.
        float tDicX         = tTargetGoldCenter.x - mMoveGoldXOld;
        float tDicY         = tTargetGoldCenter.y - mMoveGoldYOld;

        float tLength       = Mathf.Sqrt( tDicX * tDicX + tDicY * tDicY );

        // A landing counts within 20 units. Summing the discrete gain gives 0.65 * (1 + ... + 35)
        // = 409.5 rather than 398.125, so a flight ends about 11.4 units off vertically, which is
        // still inside this radius.
        if (Mathf.Abs(tLength) < 20.0f)
        {
            tFirstGoldFlg = true;
            if (!mCurrentGoldParticle)
            {
                if (mPatrticleGoldView01 != null)
                {
                    mMoveGoldX      = 0.0f;
                    mMoveGoldY      = 0.0f;

                    ParticleSystem tParticle;
                    tParticle       = mPatrticleGoldView01.GetParticleSystem();
                    // Emission stops but the view is kept until the next landing. The older view,
                    // if any, is removed now.
                    tParticle.Stop();

                    if (mPatrticleGoldView02 != null)
                    {
                        mPatrticleGoldView02.SetActive(false);
                        mPatrticleGoldView02.Destroy();
                        mPatrticleGoldView02 = null;
                    }
                }
                // Once SP has run out, the landed particle is removed as well. This lets both gold
                // views become null, which is part of IE_Animation's exit condition.
                if (spNum <= 0)
                {
                    if (mPatrticleGoldView01 != null)
                    {
                        mPatrticleGoldView01.SetActive(false);
                        mPatrticleGoldView01.Destroy();
                        mPatrticleGoldView01 = null;
                    }
                }
            }
            else
            {
                if (mPatrticleGoldView02 != null)
                {
                    mMoveGoldX      = 0.0f;
                    mMoveGoldY      = 0.0f;

                    ParticleSystem tParticle;
                    tParticle       = mPatrticleGoldView02.GetParticleSystem();
                    tParticle.Stop();

                    if (mPatrticleGoldView01 != null)
                    {
                        mPatrticleGoldView01.SetActive(false);
                        mPatrticleGoldView01.Destroy();
                        mPatrticleGoldView01 = null;
                    }
                }
                if (spNum <= 0)
                {
                    if (mPatrticleGoldView02 != null)
                    {
                        mPatrticleGoldView02.SetActive(false);
                        mPatrticleGoldView02.Destroy();
                        mPatrticleGoldView02 = null;
                    }
                }

            }
            // Swaps to the other view slot and reopens the launch gate for the next frame.
            mCurrentGoldParticle = !mCurrentGoldParticle;
            tStartGoldFlg       = false;
        }
        if (tFirstGoldFlg)
        {
        }
    }

    //----------------------------------------
    // アニメーション
    //----------------------------------------
    public IEnumerator IE_Animation()
    {
        // Plays the one-off SP bonus tutorial first. After one frame, it waits for as long as any
        // tutorial is shown before the countdown begins.
        yield return mSpRoot.StartCoroutine(PN_TutorialManager.Instance.IE_CheckOneOffTutorial(eTutorialMenuType.SPBonus));

        yield return null;
        while (PN_TutorialManager.Instance.isTutorialShown)
        {
            yield return null;
        }

        yield return new WaitForSeconds(0.6f);
    

        // With the label at (0, 196) and the target at (350, 220), each SP particle travels 350
        // right and 24 down the frame.
        Vector2 tBaseCenter       = mSPLabel.GetLocation();       //スプライトの配置座標
        Vector2 tTargetCenter       = new Vector2(350, 220);        //最終着地点の座標

        // spNum is the displayed countdown. addNum is the gold granted so far, and addNumWork is
        // the part already passed to the money display.
        int     spNum               = mBefore_social_point;
        int     addNum              = 0;
        int     addNumWork          = 0;

        int     tGaugeNum           = 0;
        // Frame countdown between count-up sounds.
        int     tSound              = 30;       //次回呼び出し時間
        int     tSpToGold           = 20;       //SPをゴールドに変換には何SP必要かの総量

        bool    tStartFlg           = false;    //パーティクル判定
        bool    tStartGoldFlg       = false;    //メインパーティクル判定
        bool    tFirstFlg           = false;    //最初の三角
        bool    tFirstGoldFlg       = false;    //メインパーティクル最初の三角
        SsAnimation tAnim1          = PN_Resources.Load("Animation/SpBonus",  "spmachine_s2_ssa", typeof(SsAnimation)) as SsAnimation;
        SsAnimation tAnim2          = PN_Resources.Load("Animation/SpBonus",  "spmachine_s3_ssa", typeof(SsAnimation)) as SsAnimation;
        SsAnimation tAnim3          = null;

        int tRewardCount = 0;
        // Reads the reward table. Rows of type 2 give the gauge thresholds, and a row of type 1
        // overrides tSpToGold.
        foreach (PN_M_LoginbounusSocialPointRewardTable tReward in PN_M_LoginbounusSocialPointRewardTable.list)
        {
            switch (tReward.reward_type)
            {
                case 2:
                    mGaugeNum[tRewardCount] = tReward.social_point;
                    tRewardCount++;
                    break;
                case 1:
                    // 計算を明確にするためにSPをゴールド変換に必要なSP数をもらう
                    tSpToGold = tReward.social_point;
                    break;
            }
        }

        int     tFinishGoldNum      = PN_Player.playerMoney + mRewardGold;

        // Picks the highest tier whose threshold does not exceed the starting SP. Below the first
        // threshold, tAnim3 stays null.
        if (mGaugeNum[2] <= mBefore_social_point)
        {
            tAnim3          = PN_Resources.Load("Animation/SpBonus",  "spmachine_s4_3_ssa", typeof(SsAnimation)) as SsAnimation;
        }
        else if (mGaugeNum[1] <= mBefore_social_point)
        {
            tAnim3          = PN_Resources.Load("Animation/SpBonus",  "spmachine_s4_2_ssa", typeof(SsAnimation)) as SsAnimation;
        }
        else if (mGaugeNum[0] <= mBefore_social_point)
        {
            tAnim3          = PN_Resources.Load("Animation/SpBonus",  "spmachine_s4_1_ssa", typeof(SsAnimation)) as SsAnimation;
        }
        
        // The s2 animation plays once. The loop below switches to s3 when it stops.
        mAnimView.Animation     = tAnim1;
        mAnimView.PlayCount     = 1;
        mAnimView.Play();

        // After these two sounds tSound is 60. Decrementing once per qualifying frame, the next
        // sound plays 61 frames later and the following ones every 31 frames.
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Score_count_up);
        PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Score_count_up);
        tSound += 30;

        // All three step sizes start at 1 and grow by * 1.03 + 0.2 per frame: 1, 1.23, 1.47, 1.71,
        // 1.96, 2.22. Cast to int, they give steps 1, 1, 1, 1, 1, 2, so the counting speeds up
        // over time.
        float tTimeDel = 1;
        float tTimeGaugeAdd = 1;
        float tTimeGoldAdd = 1;
        
        while (true)
        {
            // Reassigns the animation whenever the sprite is not playing, which first happens when
            // the one-shot s2 ends.
            if (!mAnimView.IsPlaying())
            {
                mAnimView.Animation     = tAnim2;
                mAnimView.PlayCount     = 0;
                mAnimView.Play();
            }

            // tTimeDelだけずつ減少（だんだん速度を速くするため）
            // 一定値まで下がったら正しい値に
            if (tTimeDel < spNum)
            {
                spNum -= (int)tTimeDel;
            }
            else
            {
                // Clamping the step to the remaining SP lands spNum exactly on 0. From then on
                // this branch resets tTimeDel to 0 every frame.
                tTimeDel = spNum;
                spNum -= (int)tTimeDel;
            }

            // The count-up sound keeps playing only while the shown SP is above the first
            // threshold.
            if (spNum > mGaugeNum[0])
            {
                if (tSound < 0)
                {
                    //SEを鳴らす(施設効果音一時置き)
                    PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Score_count_up);
                    tSound += 30;
                }
                else
                {
                    tSound--;
                }
            }
            
            if (spNum <= 0)
            {
                spNum = 0;
                mSPLabel.SetText(spNum + " SP");
            }
            else
            {
                mSPLabel.SetText(spNum + " SP");
            }

            // The first SP particle always launches, even with 0 SP. Later ones launch only while
            // spNum > 0, and never while one is already in flight.
            if ((spNum > 0 || !tFirstFlg) && !tStartFlg)
            {
                tStartFlg       = true;
                mParticleAnimCount++;

                if (!mCurrentParticle)
                {
                    mPatrticleView01    = mFrameImage.AddView<ZUIParticle>();
                    mPatrticleView01.AlignmentCenterTop();
                    mPatrticleView01.AnchorCenterTop();
                    mPatrticleView01.SetDepth(-50);
                    mPatrticleView01.SetLocation(tBaseCenter);
                    mPatrticleView01.SetParticleObject(mMoveParticle);


                    // Example: dx = 350 and dy = 24 give mMoveX = 10 and a start mMoveY ≈ -10.69.
                    // After 35 frames with the 0.65 gain, the vertical travel is -374.1 + 409.5 =
                    // 35.4, about 11.4 past the target and within the 20-unit landing radius.
                    float tTargetPosX   = tTargetCenter.x -tBaseCenter.x;
                    float tTargetPosY   = tTargetCenter.y - tBaseCenter.y;

                    mMoveX              = tTargetPosX / mParabolaTime;
                    mMoveY              = (tTargetPosY - 398.125f) / mParabolaTime;
                    
                    mMoveXOld           = mPatrticleView01.location.x;
                    mMoveYOld           = mPatrticleView01.location.y;
                }
                else
                {
                    mPatrticleView02    = mFrameImage.AddView<ZUIParticle>();
                    mPatrticleView02.AlignmentCenterTop();
                    mPatrticleView02.AnchorCenterTop();
                    mPatrticleView02.SetDepth(-100);
                    mPatrticleView02.SetLocation(tBaseCenter);
                    mPatrticleView02.SetParticleObject(mMoveParticle);

                    float tTargetPosX = tTargetCenter.x -tBaseCenter.x;
                    float tTargetPosY = tTargetCenter.y - tBaseCenter.y;

                    mMoveX              = tTargetPosX / mParabolaTime;
                    mMoveY              = (tTargetPosY - 398.125f) / mParabolaTime;
                    
                    mMoveXOld           = mPatrticleView02.location.x;
                    mMoveYOld           = mPatrticleView02.location.y;
                }
            }

            // Applied every frame, which bends the flight into an arc that falls back onto the
            // target.
            mMoveY          += mGravity * mDt;                

            if (!mCurrentParticle)
            {
                if (mPatrticleView01 != null)
                {
                    mPatrticleView01.Move( mMoveX , mMoveY);
                    mMoveXOld       = mPatrticleView01.location.x;
                    mMoveYOld       = mPatrticleView01.location.y;
                }
            }
            else
            {
                if (mPatrticleView02 != null)
                {
                    mPatrticleView02.Move( mMoveX , mMoveY);
                    mMoveXOld       = mPatrticleView02.location.x;
                    mMoveYOld       = mPatrticleView02.location.y;
                }
            }

            // Distance from the landing point to the last known particle location.
            float tDicX         = tTargetCenter.x - mMoveXOld;
            float tDicY         = tTargetCenter.y - mMoveYOld;


            float tLength       = Mathf.Sqrt( tDicX * tDicX + tDicY * tDicY );

            if (Mathf.Abs(tLength) < 20.0f)
            {
                // The first landing starts the gauge fill, the gold particles and the gold
                // count-up below.
                tFirstFlg = true;
                if (!mCurrentParticle)
                {
                    if (mPatrticleView01 != null)
                    {
                        ParticleSystem tParticle;
                        tParticle           = mPatrticleView01.GetParticleSystem();
                        tParticle.Stop();

                        if (mPatrticleView02 != null)
                        {
                            mPatrticleView02.SetActive(false);
                            mPatrticleView02.Destroy();
                            mPatrticleView02 = null;
                        }
                    }
                }
                else
                {
                    if (mPatrticleView02 != null)
                    {
                        ParticleSystem  tParticle;
                        tParticle           = mPatrticleView02.GetParticleSystem();
                        tParticle.Stop();

                        if (mPatrticleView01 != null)
                        {
                            mPatrticleView01.SetActive(false);
                            mPatrticleView01.Destroy();
                            mPatrticleView01 = null;
                        }
                    }
                }
                // Swaps to the other view slot and allows the next launch.
                mCurrentParticle = !mCurrentParticle;
                tStartFlg = false;
            }
            if (tFirstFlg)
            {
                //ここでゲージ処理を入れる
                if ((int)tTimeGaugeAdd + tGaugeNum < mBefore_social_point)
                {
                    tGaugeNum += (int)tTimeGaugeAdd;
                }
                else
                {
                    // tTimeGaugeAddが「(int)」で減算するために正しい値を返さないことが多いので強制値修正
                    tTimeGaugeAdd = mBefore_social_point - tGaugeNum;
                    tGaugeNum += (int)tTimeGaugeAdd;
                }

                // Piecewise mapping of SP to pixels. With example thresholds 100, 300 and 500 and
                // a gauge value of 200, the middle branch gives 16 + (62 - 16) / (300 - 100) * 100
                // = 39.
                if (mGaugeNum[0] > tGaugeNum)
                {
                    float tGauge     = mGaugePos[0] /mGaugeNum[0] * tGaugeNum;
                    mGaugeImage.SetSizeY(tGauge);
                    mGaugeImage.SetRegion(0.0f,mGaugeHeight-tGauge,mGaugeImage.size.x,tGauge);
                }
                else if(mGaugeNum[1] > tGaugeNum)
                {
                    float tDefaultPos = mGaugePos[0], tGaugeCap = mGaugePos[1] - mGaugePos[0];
                    float tGaugeDiv = mGaugeNum[1] - mGaugeNum[0], tGaugeNum2 = tGaugeNum - mGaugeNum[0];
                    float tGauge = tDefaultPos + tGaugeCap / tGaugeDiv * tGaugeNum2;

                    mGaugeImage.SetSizeY(tGauge);
                    mGaugeImage.SetRegion(0.0f,mGaugeHeight-tGauge,mGaugeImage.size.x,tGauge);

                }
                else
                {
                    // This branch also handles values at or above the third threshold, where the
                    // line continues past 110 pixels.
                    float tDefaultPos = mGaugePos[1], tGaugeCap = mGaugePos[2] - mGaugePos[1];
                    float tGaugeDiv = mGaugeNum[2] - mGaugeNum[1], tGaugeNum3 = tGaugeNum - mGaugeNum[1];
                    float tGauge = tDefaultPos + tGaugeCap / tGaugeDiv * tGaugeNum3;

                    mGaugeImage.SetSizeY(tGauge);
                    mGaugeImage.SetRegion(0.0f,mGaugeHeight-tGauge,mGaugeImage.size.x,tGauge);
                }

                // Gold particles start only after the first SP landing, because this whole block
                // waits for tFirstFlg.
                MakeGoldParticle(ref tStartGoldFlg, ref tFirstGoldFlg,spNum);

                if (tFirstGoldFlg)
                {
                    // tTimeGoldAddが「(int)」で減算するために正しい値を返さないことが多いので強制値修正
                    if ((int)tTimeGoldAdd + addNum < mRewardGold)
                    {
                        addNum += (int)tTimeGoldAdd;
                    }
                    else
                    {
                        tTimeGoldAdd = mRewardGold - addNum;
                        addNum += (int)tTimeGoldAdd;
                    }
                    // ゴールド更新
            		PN_Scene_0100_MyFarm.GetInstance().mMoney.AddMoney( addNum - addNumWork );
            		addNumWork = addNum;
                    tTimeGoldAdd = (tTimeGoldAdd * 1.03f) + 0.2f;
                }

                // The loop ends only when the gauge has reached the starting SP, both gold views
                // have been removed and the full gold amount has been added.
                if (mBefore_social_point <= tGaugeNum && mPatrticleGoldView01 == null && mPatrticleGoldView02 == null)
                {
                    if (addNumWork == mRewardGold)
                    {
                        // 一応一致させる
                        PN_Scene_0100_MyFarm.GetInstance().mMoney.SetMoney(mRewardGold);
                        PN_Scene_0100_MyFarm.GetInstance().mMoney.SetOffsetMoney(0);
                        // 演出が十分に見えるために待機
                        yield return new WaitForSeconds(0.5f);
                        break;
                    }
                }
                // The gauge step grows only after the first landing, while the countdown step
                // below grows from the first frame.
                tTimeGaugeAdd       = (tTimeGaugeAdd*1.03f) + 0.2f;
            }
            tTimeDel = (tTimeDel*1.03f) + 0.2f;
            
            yield return null;
        }

        // Removes any SP or gold particle views that are still alive before the egg phase.
        if(mPatrticleView01 != null)
        {
            mPatrticleView01.SetActive(false);
            mPatrticleView01.Destroy();
        }
        if(mPatrticleView02 != null)
        {
            mPatrticleView02.SetActive(false);
            mPatrticleView02.Destroy();
        }
        if(mPatrticleGoldView01 != null)
        {
            mPatrticleGoldView01.SetActive(false);
            mPatrticleGoldView01.Destroy();
        }
        if(mPatrticleGoldView02 != null)
        {
            mPatrticleGoldView02.SetActive(false);
            mPatrticleGoldView02.Destroy();
        }

        

        // Only rewards of resource type 1 become eggs. The Debug.Log calls print each reward type
        // and the egg count.
        int tEggCount = 0;
        foreach (PN_NetSaveResourceData tData in mPageData.login_bonus.sp.rewards)
        {
            Debug.Log("tData = " + tData.resource_type);
            if (tData.resource_type != (int)eRewardType._Resource)
            {
                continue;
            }
            tEggCount++;
        }
        Debug.Log("tEggCount = " + tEggCount);
        // Position buffers for at most three eggs, matching the parts egg1 to egg3.
        float[] tEggPosX = new float[3];
        float[] tEggPosY = new float[3];
        // With no eggs, the method skips straight to setting isAnimationFinished.
        if (tEggCount > 0)
        {
            mAnimView.Animation     = tAnim3;
            mAnimView.PlayCount     = 1;
            mAnimView.Play();


            // Puts the egg texture on the animation parts egg1 to eggN, so the tier animation
            // shows the eggs popping out.
            Texture2D tEggTexture = PN_Resources.Load("Sprites/99_Common/egg", "egg_01",   typeof(Texture2D)) as Texture2D;
            
            for (int tEgg=0; tEgg< tEggCount; tEgg++)
            {
                SsPart part01 = mAnimView.GetPart("egg" + (tEgg + 1));

                if (part01 != null)
                {
                    Material tMaterial01    = part01.GetMaterial();
                    tMaterial01.SetTexture( "_MainTex", tEggTexture );
                }
            }

            List<ZUIImage> tEggList        = new List<ZUIImage>();
            List<PN_NetSaveResourceData> tRewordList        = new List<PN_NetSaveResourceData>();
            while (true)
            {
                // Samples each egg part's position every frame. Zero coordinates are skipped, so a
                // frame that reports 0 does not overwrite the last real position.
                for (int tEgg=0; tEgg< tEggCount; tEgg++)
                {
                    SsPart part01 = mAnimView.GetPart("egg" + (tEgg + 1));

                    if (part01 != null)
                    {
                        Transform tTransform    = part01.CreateTransform();

                        if (tTransform.localPosition.x != 0.0f)
                        {
                            tEggPosX[tEgg]      = tTransform.localPosition.x;
                        }
                        if (tTransform.localPosition.y != 0.0f)
                        {
                            tEggPosY[tEgg]      = tTransform.localPosition.y;
                        }
                    }
                }

                // When the tier animation ends, the parts get the dummy texture, and the ZUIImage
                // eggs created below take their places.
                if (!mAnimView.IsPlaying())
                {
                    for (int tEgg=0; tEgg< tEggCount; tEgg++)
                    {
                        SsPart part01 = mAnimView.GetPart("egg" + (tEgg + 1));
                        Material tMaterial01    = part01.GetMaterial();
                        Texture2D tTexture      = PN_Resources.LoadTexture("Sprites/99_Common/", "dummy");
                        tMaterial01.SetTexture( "_MainTex", tTexture );
                    }
                    break;
                }
                yield return null;
            }


            int tCount = 0;
            for (int i=0; i<mRewardCount; i++)
            {
                PN_NetSaveResourceData tData = mPageData.login_bonus.sp.rewards[i];
                if (tData.resource_type != (int)eRewardType._Resource )
                {
                    continue;
                }

                // An egg image is created only when its part exists, but the reward is added to
                // tRewordList either way. Index i below therefore pairs image and reward correctly
                // only while every part is found.
                SsPart part01 = mAnimView.GetPart("egg" + (tCount + 1));

                if (part01 != null)
                {
                    ZUIImage tEggImage  = mFrameImage.AddView<ZUIImage>("EggImage");
                    tEggImage.AlignmentCenter();
                    tEggImage.AnchorCenter();
                    tEggImage.SetCenter(0.5f,0.5f);
                    // The animation-local position is offset by the tower parent's location and
                    // moved 54 units lower on y.
                    tEggImage.SetLocation(tEggPosX[tCount] + mAnimParentView.location.x, tEggPosY[tCount] + mAnimParentView.location.y - 54);
                    tEggImage.SetTexture(tEggTexture);
                    tEggImage.SetDepth(-4);
                    tEggImage.SetScale(0.6f);
                    tEggList.Add(tEggImage);
                }

                tRewordList.Add(mPageData.login_bonus.sp.rewards[i]);
                tCount++;
            }

            for (int i=0; i<tEggList.Count; i++)
            {
                ZUIImage tEggImage = tEggList[i];

                // Interpolation toward white, driven by a 0 to 1 lerp over 0.8 s after a 0.1 s
                // delay, flashes the egg to white.
                tEggImage.SetOperation( ZUIRenderer.ZUIOperation.Interpolation );
                tEggImage.SetColor( uint.MaxValue );
                {
                    ZUIMotion  tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                    tMotion.delay       = mDtEgg;
                    tMotion.duration    = mWhiteOutTime;
                    tMotion.repeat      = 0;
                    tMotion.lerp.enabled    = true;
                    tMotion.lerp.start      = 0.0f;
                    tMotion.lerp.end        = 1.0f;
                    tEggImage.transition.Play( tMotion );
                }


                // Light animation on a 200x200 child view drawn behind the egg during the flash.
                ZUIView tResultSSAView  = tEggImage.AddView<ZUIView>("EffectSSAView");
                tResultSSAView.AlignmentCenter();
                tResultSSAView.AnchorCenter();
                tResultSSAView.SetSize(200.0f, 200.0f);
                tResultSSAView.SetDepth(0.5f);
                SsSprite tSsp       = tResultSSAView.gameObject.AddComponent<SsSprite>();
                tSsp.Animation      = mSSA_Light;
                tSsp.Play();   

                yield return null;

                // For a newly obtained monster, the window is shown mid-flash, and the reveal
                // waits until it closes.
                if (tRewordList[i].save_options != null)
                {
                    if (tRewordList[i].save_options.new_get_monster_flag)
                    {
                        yield return mSpRoot.StartCoroutine(IE_NewMonster(tRewordList[i].resource_content));
                    }
                }
                

                // Waits for the white-out to end before swapping in the monster icon, so the swap
                // happens while the egg is fully white.
                while (true)
                {
                    if (tEggImage.transition.isPlaying == false) break;
                    yield return null;
                }

                tEggImage.SetTexture(PN_MonsterSprite.LoadFullIconTextureBySprite(tRewordList[i].resource_content));

                float tDelay        = 1.0f;
                float tDuration     = 0.5f;

                {
                    // Reverses the lerp from 1 to 0 over 0.5 s after 1 s, fading the white back to
                    // show the icon.
                    ZUIMotion  tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
                    tMotion.delay        = tDelay;
                    tMotion.duration     = tDuration;
                    tMotion.repeat       = 0;
                    tMotion.lerp.enabled    = true;
                    tMotion.lerp.start      = 1.0f;
                    tMotion.lerp.end        = 0.0f;
                    tMotion.lerp.place      = ZUIPlace.RelativeAndReplace;
                    tEggImage.transition.Play( tMotion );
                }
                // The light is removed as soon as the fade is scheduled. The next egg starts one
                // frame later without waiting for this fade to finish.
                tResultSSAView.Destroy();

                yield return null;
            }
        }

        // Set only after every egg has been handled, or at once when there were no eggs.
        isAnimationFinished = true;
    }

    private IEnumerator IE_NewMonster(int mMonsterID)
    {
        // Shows the new-monster window for the given id under mSpRoot, waits until it reports
        // finished, runs its white-out and destroys it once that has ended.
        mNewMonsterWindow = new PN_UI_NewMonsterWindow();
        mNewMonsterWindow.Create(mSpRoot, -50, mMonsterID, 1, mAtlas, 1);
        mNewMonsterWindow.WindowIn(mWhiteOutTime);
        while (true)
        {
            if (mNewMonsterWindow.isFinish)
            {
                // A zero-length white-out begins closing at once. The second loop then waits for
                // IsWhiteOutEnd before destroying the window.
                mNewMonsterWindow.WhiteOut(0.0f);
                break;
            }
            yield return null;
        }
        while (true)
        {
            if (mNewMonsterWindow.IsWhiteOutEnd())
            {
                mNewMonsterWindow.Destroy();
                mNewMonsterWindow = null;
                break;
            }
            yield return null;
        }
    }
}

/*
 * Plays the gacha result staging: it picks one row of five clips at random, weighted by the
 * highest rarity among the received resources, plays them in turn on one sprite, then plays an egg
 * clip whose egg textures reflect each result's rarity. IE_GachaResult moves clip to clip each
 * time the sprite stops. It then hands over to IE_GachaResult2, or to IE_GachaResult2ShortCut once
 * the skip flag is set; both lead through the monster windows, a mask fade and a switch back to
 * the gacha scene. During the egg clip, root-part keyframes call DelegateKeyframeCallback, which
 * pauses for each egg and shares mStep, mStep2 and mPause with the waiting loops. Sound effects
 * come from keyframes on a "sound" part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャ結果表示クラスです。
/// </summary>
public class PN_Scene_1001_GachaResult : PN_SceneController
{
    /// <summary>
    /// ショートカット機能
    /// </summary>
    private bool mShortCutEnable = false;

    /// <summary>
    /// 新モンスター表示ウィンドウ
    /// </summary>
    private PN_UI_NewMonsterWindow mNewMonsterWindow;

    /// <summary>
    /// 自動強化ウィンドウ
    /// </summary>
    private PN_UI_AutoCombine mAutoCombine;

    /// <summary>
    /// Clips 01 to 05 are loaded from the five columns of the chosen GachaArray row, in column
    /// order, and played one after another.
    /// </summary>
    SsAnimation mAnimation01;
    SsAnimation mAnimation02;
    SsAnimation mAnimation03;
    SsAnimation mAnimation04;
    SsAnimation mAnimation05;
    /// <summary>
    /// Egg clip: the single version for one result, the consecutive version for six results.
    /// </summary>
    SsAnimation mAnimation06;
    /// <summary>
    /// Light effect played over an egg by IE_FlashAnim.
    /// </summary>
    SsAnimation mAnimationFlash;
    /// <summary>
    /// The one sprite component that all main clips play on; its IsPlaying state is what the
    /// coroutines poll to advance.
    /// </summary>
    SsSprite    mAnimationSprite;
    /// <summary>
    /// Atlas passed to the monster window and auto-combine window when they are created.
    /// </summary>
    ZUIAtlas    mResultAtlas;

    /// <summary>
    /// Each row holds five resource-name fragments, one per clip slot, which LoadAnimation wraps as
    /// "gacha_scane" + fragment + "_ssa". Row i-1 pairs with probability-table entry i for i =
    /// 1..48, so the 48 rows must stay aligned with that table's keys.
    /// </summary>
    string[,] GachaArray = new string[,]{
                                    {"1_1","2_1","3_0","4_0_1","5_1"},
                                    {"1_1","2_1","3_0","4_0_2","5_2"},
                                    {"1_1","2_1","3_0","4_0_3","5_3"},
                                    {"1_2","2_1","3_0","4_0_1","5_1"},
                                    {"1_2","2_1","3_0","4_0_2","5_2"},
                                    {"1_2","2_1","3_0","4_0_3","5_3"},
                                    {"1_1","2_2","3_0","4_0_1","5_1"},
                                    {"1_1","2_2","3_0","4_0_2","5_2"},
                                    {"1_1","2_2","3_0","4_0_3","5_3"},
                                    {"1_2","2_2","3_0","4_0_1","5_1"},
                                    {"1_2","2_2","3_0","4_0_2","5_2"},
                                    {"1_2","2_2","3_0","4_0_3","5_3"},
                                    {"1_1","2_1","3_1","4_1_1","5_1"},
                                    {"1_1","2_1","3_1","4_1_2","5_2"},
                                    {"1_1","2_1","3_1","4_1_3","5_3"},
                                    {"1_1","2_1","3_2","4_0_1","5_1"},
                                    {"1_1","2_1","3_2","4_0_2","5_2"},
                                    {"1_1","2_1","3_2","4_0_3","5_3"},
                                    {"1_1","2_1","3_3","4_2_1","5_1"},
                                    {"1_1","2_1","3_3","4_2_2","5_2"},
                                    {"1_1","2_1","3_3","4_2_3","5_3"},
                                    {"1_2","2_1","3_1","4_1_1","5_1"},
                                    {"1_2","2_1","3_1","4_1_2","5_2"},
                                    {"1_2","2_1","3_1","4_1_3","5_3"},
                                    {"1_2","2_1","3_2","4_0_1","5_1"},
                                    {"1_2","2_1","3_2","4_0_2","5_2"},
                                    {"1_2","2_1","3_2","4_0_3","5_3"},
                                    {"1_2","2_1","3_3","4_2_1","5_1"},
                                    {"1_2","2_1","3_3","4_2_2","5_2"},
                                    {"1_2","2_1","3_3","4_2_3","5_3"},
                                    {"1_1","2_2","3_1","4_1_1","5_1"},
                                    {"1_1","2_2","3_1","4_1_2","5_2"},
                                    {"1_1","2_2","3_1","4_1_3","5_3"},
                                    {"1_1","2_2","3_2","4_0_1","5_1"},
                                    {"1_1","2_2","3_2","4_0_2","5_2"},
                                    {"1_1","2_2","3_2","4_0_3","5_3"},
                                    {"1_1","2_2","3_3","4_2_1","5_1"},
                                    {"1_1","2_2","3_3","4_2_2","5_2"},
                                    {"1_1","2_2","3_3","4_2_3","5_3"},
                                    {"1_2","2_2","3_1","4_1_1","5_1"},
                                    {"1_2","2_2","3_1","4_1_2","5_2"},
                                    {"1_2","2_2","3_1","4_1_3","5_3"},
                                    {"1_2","2_2","3_2","4_0_1","5_1"},
                                    {"1_2","2_2","3_2","4_0_2","5_2"},
                                    {"1_2","2_2","3_2","4_0_3","5_3"},
                                    {"1_2","2_2","3_3","4_2_1","5_1"},
                                    {"1_2","2_2","3_3","4_2_2","5_2"},
                                    {"1_2","2_2","3_3","4_2_3","5_3"}
    };

    /// <summary>
    /// Number of received resources; 1 and 6 choose between the single and consecutive egg flows
    /// throughout the class.
    /// </summary>
    int mEggNum;

    /// <summary>
    /// Finds the highest rarity among the results, draws a row from the probability table, and
    /// loads that row's clips plus the egg clip, flash clip and egg textures.
    /// </summary>
    private void LoadAnimation()
    {
        List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;
        // One monster data object is reused: each pass assigns masterId and then reads rarity for
        // that id.
        PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
        mEggNum = tList.Count;
        // Starts at 0, so an empty result list leaves tRare at 0 and the weight lookup takes the
        // default branch.
        int tRare = 0;
        for (int i=0;i<tList.Count;i++)
        {
            tMonsterData.masterId = tList[i].resource_content;
            if (tRare < tMonsterData.rarity)
            {
                tRare = tMonsterData.rarity;
            }
        }

        
        int tIndex1=1;
        // Roulette selection: weights are summed in row order until the running total reaches
        // tRand. Example: with row weights 0.1 and 0.2 and tRand 0.25, row 1 gives 0.1 < 0.25 and
        // row 2 gives 0.3 >= 0.25, so tIndex1 = 2. If the total never reaches tRand, tIndex1 keeps
        // its initial 1.
        float tRand = UnityEngine.Random.Range(0.0f, 1.0f);
        float tRareAll = 0.0f;
        float tRatioRare = 0.0f;
        Debug.Log("rare =" + tRare);
        for (int i = 1; i <= 48; ++i)
        {
            PN_M_GachaDirectionProbabilityTable table = PN_M_GachaDirectionProbabilityTable.hash[i];
            // Rarities 5 to 8 share the rare5 column; any value outside 3 to 8 uses rare3.
            switch (tRare)
            {
                case 3:
                    tRatioRare = table.rare3;
                    break;
                case 4:
                    tRatioRare = table.rare4;
                    break;
                case 5:
                case 6:
                case 7:
                case 8:
                    tRatioRare = table.rare5;
                    break;
                default:
                    Debug.Log("rare Low");
                    tRatioRare = table.rare3;
                    break;
            }

            tRareAll += tRatioRare;
            if (tRand <= tRareAll)
            {
                tIndex1 = i;
                break;
            }
        }

        Debug.Log("Index = " + tIndex1 + " tRand = " + tRand);

        // tIndex1 is 1-based to match the table keys, hence the -1 when indexing GachaArray rows.
        mAnimation01 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane" + GachaArray[tIndex1-1,0] + "_ssa", typeof(SsAnimation)) as SsAnimation;
        mAnimation02 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane" + GachaArray[tIndex1 - 1, 1] + "_ssa", typeof(SsAnimation)) as SsAnimation;
        mAnimation03 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane" + GachaArray[tIndex1 - 1, 2] + "_ssa", typeof(SsAnimation)) as SsAnimation;
        mAnimation04 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane" + GachaArray[tIndex1 - 1, 3] + "_ssa", typeof(SsAnimation)) as SsAnimation;
        mAnimation05 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane" + GachaArray[tIndex1 - 1, 4] + "_ssa", typeof(SsAnimation)) as SsAnimation;

        // Only counts of 1 and 6 assign mAnimation06; any other count leaves it unassigned.
        if (mEggNum == 1)
        {
            mAnimation06 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane6_" + "1" + "_ssa", typeof(SsAnimation)) as SsAnimation;
        }
        else if (mEggNum == 6)
        {
            mAnimation06 = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_scane6_renzoku_ssa", typeof(SsAnimation)) as SsAnimation;
        }
        mAnimationFlash = PN_Resources.Load("Animation/Gacha/SingleNew", "gacha_light_eff_ssa", typeof(SsAnimation)) as SsAnimation;
        // List order is relied on by the egg texture swaps: index 0 for rarity 3 and unlisted
        // rarities, index 1 for rarity 4, index 2 for rarities 5 to 8.
        mEggTextureList.Add(PN_Resources.Load("Animation/Gacha/SingleNew", "item_0002", typeof(Texture2D)) as Texture2D); //標準花コイン
        mEggTextureList.Add(PN_Resources.Load("Animation/Gacha/SingleNew", "item_0003", typeof(Texture2D)) as Texture2D); //豪華花コイン
        mEggTextureList.Add(PN_Resources.Load("Animation/Gacha/SingleNew", "item_0005", typeof(Texture2D)) as Texture2D); //モンスターコイン
    }

    /// <summary>
    /// Builds a full-screen root view with a skip button, then the animation view.
    /// </summary>
    protected override void OnAwake()
    {
		mPlayScreen = PN_SceneManager.GetPlayScreen();
        mRoot = mPlayScreen.AddView<ZUIView>();
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        mRoot.SetSize(mPlayScreen.size);

        mSkipButton = mRoot.AddView<PN_Battle_ResultSkipButton>();
        mSkipButton.Initialize();
        mSkipButton.SetOnClickDelegate(OnClickShortCutCallBack);

        MakeView();
    }

    /// <summary>
    /// Sets the flag that the running clip loop reads on its next frame; the speed stays at 1.0.
    /// </summary>
    void OnClickShortCutCallBack(ZUIPointer p)
    {
        mShortCutEnable = true;
        mSkipSpeed = 1.0f;
    }

    /// <summary>
    /// Highest egg keyframe number (1 to 9) handled so far; the multi-result waits start only when
    /// it reaches 6, and IE_Monster2/IE_Monster3 use it to pick the egg part and result.
    /// </summary>
    int mStep;
    /// <summary>
    /// Highest flash keyframe number (10 and up) handled so far, so each flash starts once.
    /// </summary>
    int mStep2;
    /// <summary>
    /// True while the sprite is paused for a per-egg reveal; the egg coroutines clear it after
    /// resuming playback.
    /// </summary>
    bool mPause;

    private float mSkipSpeed = 1.0f;
    private PN_Battle_ResultSkipButton mSkipButton;
    private List<Texture2D> mEggTextureList = new List<Texture2D>();

    /// <summary>
    /// LoadAnimation must run first, because the sprite is given mAnimation01 immediately.
    /// </summary>
    private void MakeView()
    {
        LoadAnimation();
        //アニメーションの表示
        ZUIView tAnimationView = mRoot.AddView<ZUIView>("AnimationView");
        tAnimationView.AlignmentCenter();
        tAnimationView.AnchorCenter();
        tAnimationView.SetSize(mRoot.size);
        mAnimationSprite = tAnimationView.gameObject.AddComponent<SsSprite>();

        mAnimationSprite.Animation = mAnimation01;
        SetSoundData();
        mAnimationSprite.PlayAtStart = false;
        // A single play lets IsPlaying turn false at the end of the clip, which is what the
        // coroutine polls to advance.
        mAnimationSprite.PlayCount = 1;
        mAnimationSprite.RevertAllChangedMaterial();
        mAnimationSprite.Play();

        mRoot.StartCoroutine(IE_GachaResult());

        mRoot.interaction.enabled = true;
        mRoot.interaction.throwToParent = false;
        // The coroutine's first pass only polls the sprite before yielding, so this atlas is in
        // place before any window that uses it is created.
        mResultAtlas = PN_Resources.Load("Textures/_Scene_30_Game/", "result_atlas", typeof(ZUIAtlas)) as ZUIAtlas;
    }

    protected override void OnFixedUpdate()
    {
        // A disabled skip button also switches on the shortcut path; a press on the root only
        // logs.
        if(mSkipButton.DisableBtn && !mShortCutEnable)
        {
            mShortCutEnable = true;
        }

        // ショートカット機能
        if (mRoot.interaction.isPress)
        {
            Debug.Log("skip gacha animetion");
        }
    }

    /// <summary>
    /// Four identical stages, each waiting for the current clip to stop and then starting the next
    /// clip at mSkipSpeed with materials reset and sound re-registered. The skip flag is only
    /// checked in frames where the clip is still playing. After clip 05 ends, control moves to
    /// IE_GachaResult2; that last wait does not check the skip flag.
    /// </summary>
    private IEnumerator IE_GachaResult()
    {
        while (true)
        {
            if(!mAnimationSprite.IsPlaying())
            { 
                mAnimationSprite.Animation = mAnimation02;
                mAnimationSprite.Speed = mSkipSpeed;
                mAnimationSprite.RevertAllChangedMaterial();
                SetSoundData();
                mAnimationSprite.Play();
                // Yields once after Play so the next IsPlaying check sees the new clip.
                yield return null;
                break;
            }

            // ショートカット機能
            if (mShortCutEnable)
            {
                // The shortcut coroutine takes over and this one ends at once, so the remaining
                // sequence clips are never played.
                mRoot.StartCoroutine(IE_GachaResult2ShortCut());
                yield break;
            }
            yield return null;
        }

        while (true)
        {
            if (!mAnimationSprite.IsPlaying())
            {
                mAnimationSprite.Animation = mAnimation03;
                mAnimationSprite.Speed = mSkipSpeed;
                mAnimationSprite.RevertAllChangedMaterial();
                SetSoundData();
                mAnimationSprite.Play();
                yield return null;
                break;
            }

            // ショートカット機能
            if (mShortCutEnable)
            {
                mRoot.StartCoroutine(IE_GachaResult2ShortCut());
                yield break;
            }
            yield return null;
        }

        while (true)
        {
            if (!mAnimationSprite.IsPlaying())
            {
                mAnimationSprite.Animation = mAnimation04;
                mAnimationSprite.Speed = mSkipSpeed;
                mAnimationSprite.RevertAllChangedMaterial();
                SetSoundData();
                mAnimationSprite.Play();
                yield return null;
                break;
            }
            // ショートカット機能
            if (mShortCutEnable)
            {
                mRoot.StartCoroutine(IE_GachaResult2ShortCut());
                yield break;
            }
            yield return null;
        }

        while (true)
        {
            if (!mAnimationSprite.IsPlaying())
            {
                mAnimationSprite.Animation = mAnimation05;
                mAnimationSprite.Speed = mSkipSpeed;
                mAnimationSprite.RevertAllChangedMaterial();
                SetSoundData();
                mAnimationSprite.Play();
                yield return null;
                break;
            }

            // ショートカット機能
            if (mShortCutEnable)
            {
                mRoot.StartCoroutine(IE_GachaResult2ShortCut());
                yield break;
            }

            yield return null;
        }

        while (true)
        {
            if (!mAnimationSprite.IsPlaying())
            {
                break;
            }
            yield return null;
        }

        mRoot.StartCoroutine(IE_GachaResult2());
    }

    /// <summary>
    /// Skip path. For six results it switches straight to the egg clip with textured eggs. For one
    /// result it plays no egg clip and opens the monster window immediately. The mask fade, cleanup
    /// and scene switch that follow are the same as in IE_GachaResult2.
    /// </summary>
    private IEnumerator IE_GachaResult2ShortCut()
    {
        List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;
        //卵画像の差し替え
        if (mEggNum == 6)
        {
            // Runs its body once; the break follows the single pass.
            while (true)
            {
                mAnimationSprite.Animation = mAnimation06;
                mAnimationSprite.RevertAllChangedMaterial();
                mAnimationSprite.Speed = mSkipSpeed;
                SetSoundData();
                SsPart tRoot = mAnimationSprite.GetPart("root");
                // Subscribing to the root part lets DelegateKeyframeCallback receive the egg and
                // flash keyframes of this clip.
                tRoot.OnUserDataKey += DelegateKeyframeCallback;
                for (int i = 0; i < tList.Count; i++)
                {
                    // Egg parts are named from 1 ("egg1", "egg2", ...) and follow result list
                    // order.
                    SsPart tPar01 = mAnimationSprite.GetPart("egg" + (i + 1));
                    PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
                    Material tMaterial01 = tPar01.GetMaterial();
                    tMonsterData.masterId = tList[i].resource_content;
                    Texture2D tTexture;
                    switch (tMonsterData.rarity)
                    {
                        case 3:
                            tTexture = mEggTextureList[0];
                            break;
                        case 4:
                            tTexture = mEggTextureList[1];
                            break;
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                            tTexture = mEggTextureList[2];
                            break;
                        default:
                            tTexture = mEggTextureList[0];
                            break;
                    }
                    tMaterial01.SetTexture("_MainTex", tTexture);
                }
                mAnimationSprite.Play();
                break;
            }
        }

        //通知
        bool tNew = false;

        while(true)
        { 
            if(mEggNum == 1)
            {
                // The new-monster flag defaults to false when save_options is absent.
                if(tList[0].save_options != null)
                {
                    tNew = tList[0].save_options.new_get_monster_flag;
                }
                mNewMonsterWindow = new PN_UI_NewMonsterWindow();
                mNewMonsterWindow.Create(mRoot, -50f, tList[0].resource_content, 1, mResultAtlas, 0, tNew);
                yield return mRoot.StartCoroutine(IE_MonsterSingle());
                break;
            }
            else if(mStep == 6 && !mAnimationSprite.IsPlaying() && mStep == 6 && !mPause)
            {
                yield return mRoot.StartCoroutine(IE_MonsterMulti());
                break;
            }
            yield return null;
        }

        //-------------------------------------------------
        // マスク追加

        Texture2D tMaskTex = PN_Resources.Load("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;
        PN_UI_MaskFade mMaskFade = new PN_UI_MaskFade();
        // Fades a mask over the screen; teardown starts only once the fade has finished.
        mMaskFade.CreateAndStartOut(mRoot, tMaskTex, -100.0f);

        while (mMaskFade.IsPlaying())
        {
            yield return null;
        }
        //-------------------------------------------------
        // 破棄処理
        if (mAutoCombine != null)
        { 
            mAutoCombine.Destroy();
        }
        // Destroys whichever window was last assigned, by this coroutine for one result or by the
        // keyframe callback for six.
        mNewMonsterWindow.Destroy();
        mRoot.Destroy();
        // These follow-up windows run on the scene manager, not on mRoot, which is destroyed on
        // the previous line.
        PN_SceneManager.GetInstance().StartCoroutine(PN_UI_APIReview.IE_CheckAPIReviewWindow());
        if(PN_Work.priceByCombineResult > 0)
        {
            PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_ShowPriceByCombineResultWindow());
        }
        // Only records the next scene; PN_Scene_10_Controller applies it over later fixed updates.
        PN_Scene_10_Controller.ChangeScene(PN_Scene_10_Controller.SCENE.__GACHA);
    }

    /// <summary>
    /// Normal path after the sequence clips: plays the egg clip for both counts, with every egg
    /// textured by rarity for six results, or the single part "ege_gold_1" for one.
    /// </summary>
    private IEnumerator IE_GachaResult2()
    {
        List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;
        //卵画像の差し替え
        while (true)
        {
            mAnimationSprite.Animation = mAnimation06;
            mAnimationSprite.RevertAllChangedMaterial();
            mAnimationSprite.Speed = mSkipSpeed;
            SetSoundData();
            if (mEggNum == 6)
            {
                SsPart tRoot = mAnimationSprite.GetPart("root");
                // Egg and flash keyframes on the root part drive the per-egg reveals through
                // DelegateKeyframeCallback.
                tRoot.OnUserDataKey += DelegateKeyframeCallback;
                for (int i=0;i<tList.Count;i++)
                {
                    SsPart tPar01 = mAnimationSprite.GetPart("egg" + (i+1));
                    PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
                    Material tMaterial01 = tPar01.GetMaterial();
                    tMonsterData.masterId = tList[i].resource_content;
                    Texture2D tTexture;
                    switch (tMonsterData.rarity)
                    {
                        case 3:
                            tTexture = mEggTextureList[0];
                            break;
                        case 4:
                            tTexture = mEggTextureList[1];
                            break;
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                            tTexture = mEggTextureList[2];
                            break;
                        default:
                            tTexture = mEggTextureList[0];
                            break;
                    }
                    tMaterial01.SetTexture("_MainTex", tTexture);
                }
            }
            else
            {
                SsPart tPar01 = mAnimationSprite.GetPart("ege_gold_1");
                Material tMaterial01 = tPar01.GetMaterial();
                PN_P_MonsterData tMonsterData = new PN_P_MonsterData();
                tMonsterData.masterId = tList[0].resource_content;
                Texture2D tTextureSingle;
                switch (tMonsterData.rarity)
                {
                    case 3:
                        tTextureSingle = mEggTextureList[0];
                        break;
                    case 4:
                        tTextureSingle = mEggTextureList[1];
                        break;
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                        tTextureSingle = mEggTextureList[2];
                        break;
                    default:
                        tTextureSingle = mEggTextureList[0];
                        break;
                }
                tMaterial01.SetTexture("_MainTex", tTextureSingle);
            }
            mAnimationSprite.Play();
            break;
        }

        //通知
        bool tNew = false;

        while (true)
        {
            if (mEggNum == 1)
            { 
                // For one result the window opens only after the egg clip has finished.
                if (!mAnimationSprite.IsPlaying())
                {
                    if (tList[0].save_options != null)
                    {
                        tNew = tList[0].save_options.new_get_monster_flag;
                    }
                    mNewMonsterWindow = new PN_UI_NewMonsterWindow();
                    mNewMonsterWindow.Create(mRoot, -50f, tList[0].resource_content, 1, mResultAtlas, 0, tNew);
                    yield return mRoot.StartCoroutine(IE_MonsterSingle());
                    break;
                }
            }
            else
            {
                // Same condition as in the shortcut path: egg 6 reached, clip ended, not paused.
                if (mStep == 6 && !mAnimationSprite.IsPlaying() && mStep == 6 && !mPause)
                {
                    yield return mRoot.StartCoroutine(IE_MonsterMulti());
                    break;
                }
            }
            yield return null;
        }

        //-------------------------------------------------
        // マスク追加

        Texture2D tMaskTex = PN_Resources.Load("Textures/_Scene_Common", "symbol", typeof(Texture2D)) as Texture2D;
        PN_UI_MaskFade mMaskFade = new PN_UI_MaskFade();
        mMaskFade.CreateAndStartOut(mRoot, tMaskTex, -100.0f);

        while (mMaskFade.IsPlaying())
        {
            yield return null;
        }
        //-------------------------------------------------
        // 破棄処理
        if (mAutoCombine != null)
        {
            mAutoCombine.Destroy();
        }

        mNewMonsterWindow.Destroy();
        mRoot.Destroy();
        PN_SceneManager.GetInstance().StartCoroutine(PN_UI_APIReview.IE_CheckAPIReviewWindow());
        if (PN_Work.priceByCombineResult > 0)
        {
            PN_SceneManager.GetInstance().StartCoroutine(PN_CommonUtility.IE_ShowPriceByCombineResultWindow());
        }
        
        PN_Scene_10_Controller.ChangeScene(PN_Scene_10_Controller.SCENE.__GACHA);
    }

    /// <summary>
    /// Handles root-part keyframes of the egg clip. A Num of 1 to 9 reveals egg Num: the sprite
    /// pauses, a window is shown if the monster is new, and a coroutine resumes playback. A Num of
    /// 10 or more triggers a flash on egg Num - 9. Each number is handled once, because it must
    /// exceed the stored step.
    /// </summary>
    public void DelegateKeyframeCallback(SsPart part, SsAttrValueInterface value)
    {
        // The value is cast directly, so the root part's keyframe values must be user-data key
        // values.
        SsUserDataKeyValue tData = (SsUserDataKeyValue)value;
        if (tData.Num < 10 && tData.Num > 0)
        {
            // 卵アニメ
            if (tData.Num > mStep)
            {
                List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;
                mAnimationSprite.Pause();
                mPause = true;
                //新モンスター登場が分かるエフェクトを出す。
                mNewMonsterWindow = new PN_UI_NewMonsterWindow();
                bool tNew = false;

                // Num - 1 indexes the results, so egg keyframe numbers must not exceed the result
                // count.
                if(tList[tData.Num - 1].save_options != null)
                    {
                    tNew = tList[tData.Num - 1].save_options.new_get_monster_flag;
                }

                if (tNew)
                {
                    mNewMonsterWindow.Create(mRoot, -50f, tList[tData.Num - 1].resource_content, 1, mResultAtlas, 0, tNew);
                    // Both coroutines yield before reading mStep, so the assignment below is
                    // already done when they use it.
                    mRoot.StartCoroutine(IE_MultiGachaEggNewAnim());
                }
                else
                {
                    mRoot.StartCoroutine(IE_MultiGachaEggAnim());
                }
                // Recording the step keeps this egg from being handled again and lets the
                // multi-result wait check for 6.
                mStep = tData.Num;
            }
        }
        else if (tData.Num >= 10 && tData.Num > mStep2)
        {
            //光演出
            mStep2 = tData.Num;
            // Example: Num 12 sets mStep2 to 12 and the flash is placed on "egg3".
            mRoot.StartCoroutine(IE_FlashAnim());
        }
    }

    /// <summary>
    /// Creates a temporary view at depth -100, plays the flash once on it at the egg's position,
    /// and destroys the view when the flash stops.
    /// </summary>
    private IEnumerator IE_FlashAnim()
    {
        //アニメーションの表示
        ZUIView tAnimationView = mRoot.AddView<ZUIView>("lightEffect");
        tAnimationView.AlignmentCenter();
        tAnimationView.AnchorCenter();
        tAnimationView.depth = -100;
        SsSprite tAnimationSprite = tAnimationView.gameObject.AddComponent<SsSprite>();

        tAnimationSprite.Animation = mAnimationFlash;
        tAnimationSprite.PlayAtStart = false;
        tAnimationSprite.PlayCount = 1;
        tAnimationSprite.DestroyAtEnd = true;
        tAnimationSprite.RevertAllChangedMaterial();
        tAnimationSprite.Play();

        SsPart tPar01 = mAnimationSprite.GetPart("egg" + (mStep2 - 9));
        Transform transformParent = tPar01.CreateTransform();
        // Uses the egg part's local position, with the y sign flipped for the view's coordinates.
        tAnimationView.SetLocation(transformParent.localPosition.x, -transformParent.localPosition.y);

        while (true)
        {
            if (!tAnimationSprite.IsPlaying())
            {
                break;
            }
            yield return null;
        }
        tAnimationView.DestroyImmediate();
    }

    /// <summary>
    /// Shows the new-monster window and the icon swap, then resumes the egg clip and clears the
    /// pause flag.
    /// </summary>
    private IEnumerator IE_MultiGachaEggNewAnim()
    {
        yield return mRoot.StartCoroutine(IE_Monster2());
        mAnimationSprite.Play();
        mPause = false;
    }

    /// <summary>
    /// Swaps the egg for the monster icon without a window, then resumes the egg clip and clears
    /// the pause flag.
    /// </summary>
    private IEnumerator IE_MultiGachaEggAnim()
    {
        yield return mRoot.StartCoroutine(IE_Monster3());
        mAnimationSprite.Play();
        mPause = false;
    }

    /// <summary>
    /// Single-result display. If combine animations are queued, the window fades white in and out,
    /// is destroyed, and the auto-combine window runs until it finishes. Otherwise the window
    /// slides in and, once the tutorial is finished, waits for the Next button. Both paths end with
    /// a 0.3 second wait.
    /// </summary>
    private IEnumerator IE_MonsterSingle()
    {
        // 成長中の場合は、一旦、ホワイトアウトしてから再度開く
        if (PN_Work.combineAniamtion.Count != 0)
        {
            mNewMonsterWindow.WhiteIn(0.3f);
            while (mNewMonsterWindow.IsWhiteAnimation())
            {
                yield return null;
            }

            mNewMonsterWindow.WhiteOut();
            yield return null;

            while (mNewMonsterWindow.IsWhiteAnimation())
            {
                yield return null;
            }

            yield return null;

            // 元のウィンドウを消す
            mNewMonsterWindow.Destroy();

            // 成長演出
            mAutoCombine = new PN_UI_AutoCombine();
            
            mAutoCombine.Create(mRoot, -55f, mResultAtlas, 0);
            mAutoCombine.WindowIn();
            // The auto-combine window is advanced by calling its OnFixedUpdate once per frame
            // until IsFinish is true.
            while (true)
            {
                if (mAutoCombine.IsFinish())
                {
                    break;
                }

                mAutoCombine.OnFixedUpdate();
                yield return null;
            }

            yield return null;
        }
        else
        {
            mNewMonsterWindow.WindowIn(0.4f);
            while (true)
            {
                // Update returns true when the window is done; while it is false the loop yields
                // twice, so Update is polled every second frame.
                if (!mNewMonsterWindow.Update())
                {
                    yield return null;
                }
                else
                {
                    if(mNewMonsterWindow.IsWhiteOutEnd())
                    {
                    }
                    break;
                }
                yield return null;
            }

            // チュートリアル終了後は、クリックを待つ
            ZUIView tRoot = mNewMonsterWindow.GetRootView();

            // During the tutorial no Next button is added, and the flow continues without waiting
            // for a click.
            if (PN_TutorialManager.Instance.isTutorialFinished) {
                PN_Battle_ResultNextButton tButton = tRoot.AddView<PN_Battle_ResultNextButton>();
                tButton.Initialize();

                // 次へボタンで終了待ち
                while (!tButton.isClicked)
                {
                    yield return null;
                }
            }
        }

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Multi-result tail: after 1.5 seconds, the auto-combine window runs if combine animations are
    /// queued, then 0.3 seconds more.
    /// </summary>
    private IEnumerator IE_MonsterMulti()
    {
        Debug.Log("IE_MonsterMulti");
        yield return new WaitForSeconds(1.5f);

        // 成長を始める場合、きゅっとしてドカーンする
        if (PN_Work.combineAniamtion.Count != 0)
        {
            mAutoCombine = new PN_UI_AutoCombine();
            
            mAutoCombine.Create(mRoot, -55f, mResultAtlas, 0);
            mAutoCombine.WindowIn();
            while (true)
            {
                if (mAutoCombine.IsFinish())
                {
                    break;
                }

                mAutoCombine.OnFixedUpdate();
                yield return null;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Shows the new-monster window, waits for Next, and fades white in. It then hides the current
    /// egg part, replaces its texture, places the monster's full icon at the egg's spot and
    /// destroys the window.
    /// </summary>
    private IEnumerator IE_Monster2()
    {
        mNewMonsterWindow.WindowIn(0.4f);
        while (true)
        {
            if (!mNewMonsterWindow.Update())
            {
                yield return null;
            }
            else
            {
                if (mNewMonsterWindow.IsWhiteOutEnd())
                {
                }
                break;
            }
            yield return null;
        }

        // クリックを待つ
        ZUIView tRoot = mNewMonsterWindow.GetRootView();

        PN_Battle_ResultNextButton tButton = tRoot.AddView<PN_Battle_ResultNextButton>();
        tButton.Initialize();

        // 次へボタンで終了待ち
        while (!tButton.isClicked)
        {
            yield return null;
        }

        mNewMonsterWindow.WhiteIn(0.3f);
        while (mNewMonsterWindow.IsWhiteAnimation())
        {
            yield return null;
        }

        List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;

        ZUIImage tCharImage = mRoot.AddView<ZUIImage>();
        // mStep is the current egg number (1-based), so egg part and result index stay in step.
        SsPart tPar01 = mAnimationSprite.GetPart("egg" + mStep);
        tPar01.ForceShow(false);
        Material tMaterial01 = tPar01.GetMaterial();
        tMaterial01.SetTexture("_MainTex", PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        Transform transformParent = tPar01.CreateTransform();
        tCharImage.AlignmentCenter();
        tCharImage.AnchorCenter();

        
        tCharImage.SetLocation(transformParent.localPosition.x, -transformParent.localPosition.y);


        tCharImage.SetTexture(PN_MonsterSprite.LoadFullIconTexture(tList[mStep - 1].resource_content));
        // Each icon gets its own depth from the egg number, for example -53 for egg 3.
        tCharImage.depth = -50 + -mStep;
        mNewMonsterWindow.Destroy();
        yield return null;
    }
    /// <summary>
    /// Same icon swap as IE_Monster2 but without a window; the egg part stays shown and every icon
    /// uses depth -50.
    /// </summary>
    private IEnumerator IE_Monster3()
    {
        yield return null;
        List<PN_NetSaveResourceData> tList = PN_Scene_10_Controller.GetInstance().mSaveResources;
        ZUIImage tCharImage = mRoot.AddView<ZUIImage>();
        SsPart tPar01 = mAnimationSprite.GetPart("egg" + mStep);
        Material tMaterial01 = tPar01.GetMaterial();
        tMaterial01.SetTexture("_MainTex", PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);
        Transform transformParent = tPar01.CreateTransform();
        tCharImage.AlignmentCenter();
        tCharImage.AnchorCenter();
        tCharImage.SetLocation(transformParent.localPosition.x, -transformParent.localPosition.y);
        tCharImage.SetTexture(PN_MonsterSprite.LoadFullIconTexture(tList[mStep - 1].resource_content));
        tCharImage.depth = -50;
        yield return null;
    }

    protected override void OnStart()
    {
    }

    /// <summary>
    /// Must be called after each Animation assignment, because the "sound" part belongs to the clip
    /// now set on the sprite.
    /// </summary>
    private void SetSoundData()
    {
        SsPart tPar01 = mAnimationSprite.GetPart("sound");
        tPar01.OnUserDataKey += SoundCallBack;
    }

    /// <summary>
    /// Plays the sound effect whose id is the keyframe number, only when the number is non-negative
    /// and a string is present.
    /// </summary>
    public void SoundCallBack(SsPart part, SsAttrValueInterface value)
    {
        SsUserDataKeyValue tData = (SsUserDataKeyValue)value;
        if(tData.Num >= 0 && tData.String != null)
        { 
            int tSeID = tData.Num;
            PN_SoundADX.PlaySE(tSeID);
        }
    }

}

/*
 * Builds and maintains an on-screen money counter: a root panel holding a framed background, an
 * animated coin icon, a spaced amount label and a hidden "↑" arrow. One of Create, CreateCustom or
 * CreateCustom2 builds the panel, and each returns early unless the tutorial status has reached
 * ClearFirstBattle, so mBase and mMoneyView stay null until one runs under that state. The live
 * total is PN_Player.playerMoney plus PN_Work.offsetPlayerMoney, and mPlayerMoney holds the amount
 * last shown. UpdateMoney compares the two: an increase updates the label at once, and a decrease
 * runs a coroutine that floats the difference away. The custom variants add a button over the
 * background and, given a delegate, a [+] button whose click passes 1000 to it.
 */
using System.Collections;
using UnityEngine;

public class PN_UI_Money
{
    public delegate void OnMoneyShopDelegate(int tId);


    /// <summary>
    /// Totals above this are shown as this cap with the arrow made visible, so the label never
    /// exceeds seven digits ("9 999 999" once spaced).
    /// </summary>
    private const int mCounterStop = 9999999;   //計測限界(金額)

    //Unityリソース
    private ZUIAtlas mNumberAtlas;
    private UnityEngine.Texture2D mValueBase;

    private ZUILabel mMoneyView;
    /// <summary>
    /// Child of mMoneyView, kept at alpha 0 except while GetMoneyString finds the total above
    /// mCounterStop.
    /// </summary>
    private ZUILabel mArrowView;

    private OnMoneyShopDelegate mOnMoneyShopDelegate;    //お金ショップデリゲート
    /// <summary>
    /// Root panel; stays null if no Create method passed the tutorial check, and HideAnimation and
    /// UpdateMoney dereference it.
    /// </summary>
    private ZUIView mBase;
    /// <summary>
    /// Amount the label last reflected; UpdateMoney compares it with GetMoneyNum to decide whether
    /// anything changed.
    /// </summary>
    public int mPlayerMoney = 0;

    //ゲームシーン準拠
    private bool mEnable = true;

    /// <summary>
    /// OnClick invokes through this getter, so assigning a new delegate after creation changes what
    /// the [+] button calls.
    /// </summary>
    public OnMoneyShopDelegate onMoneyShopDelegate
    {
        set { mOnMoneyShopDelegate = value; }
        get { return mOnMoneyShopDelegate; }
    }

    public ZUILabel moneyView
    {
        get { return mMoneyView; }
    }

    /// <summary>
    /// チュートリアル状態がお金の表示を許可するものか
    /// ＯＲＢ商人（デーモンＳｈｏｐ）設置イベント発生前：false、設置イベント発生者：true
    /// </summary>
    /// <value><c>true</c> if this instance is tutorial display pemit; otherwise, <c>false</c>.</value>
    public bool IsTutorialDisplayPemit
    {
        // Relies on the tutorial status enum being ordered, so every status from ClearFirstBattle onward
        // permits the panel.
        get { return PN_TutorialManager.Instance.currentStatus >= eTutorialStatus.ClearFirstBattle; }
    }

    /// <summary>
    /// お金Viewを作成します。
    /// </summary>
    private void CreateGoldLabel(ZUIView tParent)
    {
        // Right-aligned and anchored right-center on the background, so longer amounts grow
        // leftward from its right side.
        mMoneyView = tParent.AddView<ZUILabel>("MoneyNumber");
        mMoneyView.AlignmentRightCenter();
        mMoneyView.AnchorRightCenter();
        mMoneyView.SetFontSize(24);
        mMoneyView.SetLocation(-40, 2);
        mMoneyView.SetColor(0xFFFFFEE7);
        mMoneyView.SetEffectColor(0xFF390B00);
        mMoneyView.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        mMoneyView.SetShadowScale(2.0f, 2.0f);

        mArrowView = mMoneyView.AddView<ZUILabel>("ArrowNumber");
        mArrowView.AlignmentRightCenter();
        mArrowView.AnchorLeftCenter();
        mArrowView.SetFontSize(24);
        mArrowView.SetText("↑");
        mArrowView.SetColor(0xFFFFFEE7);
        mArrowView.SetEffectColor(0xFF390B00);
        mArrowView.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        mArrowView.SetShadowScale(2.0f, 2.0f);
        // Starts hidden; the GetMoneyString call below runs after the arrow exists, so it can
        // reveal it at once when the total is over the cap.
        mArrowView.alpha = 0f;

        // Label and mPlayerMoney come from the same live total, so the first UpdateMoney finds no
        // difference.
        mMoneyView.SetText(GetMoneyString());
        mPlayerMoney = GetMoneyNum();
    }


    /// <summary>
    /// Create() : UI構築（基本）
    /// </summary>
    /// <param name="tParent"></param>
    /// <param name="tDepth"></param>
    public void Create(ZUIView tParent, float tDepth)
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            // Leaves every view field null; the other public methods that touch views repeat this
            // same tutorial check, except ForceAdjustMoneyByParameter, HideAnimation and
            // SetOffsetMoney.
            return;
        }

        // Must run before the background is built because it loads mValueBase.
        CreateImageResources();

        mBase = tParent.AddView<ZUIView>("Money");
        mBase.AlignmentRightTop();
        mBase.AnchorRightTop();
        // The x offset is the 182-wide background plus 33.
        mBase.SetLocation(-(182 + 33), 20);
        mBase.SetDepth(tDepth);
        
        ZUIImage tMoneyBase = mBase.AddView<ZUIImage>("MoneyBase");
        tMoneyBase.AlignmentLeftTop();
        tMoneyBase.AnchorLeftTop();
        tMoneyBase.SetLocation(20, 0);
        tMoneyBase.SetTexture(mValueBase);
        tMoneyBase.SetBorder(14, 14, 0, 0);
        tMoneyBase.SetSize(182, 32);
        tMoneyBase.SetColor(0xFFFFFFFF);

        ZUIView tMoneyIcon = tMoneyBase.AddView<ZUIView>("MoneyIcon");
        tMoneyIcon.AlignmentLeftCenter();
        tMoneyIcon.AnchorLeftCenter();
        tMoneyIcon.SetLocation(-19, 0);
        tMoneyIcon.SetSize(38, 38);

        SsAnimation tIconAnimation = PN_Resources.Load("Animation/UI/Coin", "coin_icon_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
        SsSprite tIconSprite = tMoneyIcon.gameObject.AddComponent<SsSprite>();
        tIconSprite.Animation = null;
        tIconSprite.Animation = tIconAnimation;
        tIconSprite.PlayAtStart = true;
        tIconSprite.PlayCount = 0;
        tIconSprite.Play();

        //金額表示
        CreateGoldLabel(tMoneyBase);

        //▼裏シーン準拠
        if (mEnable == true)
        {
            // mEnable defaults to true, and CreateGoldLabel has already stored this same value, so
            // this only differs when UpdateEnable ran beforehand.
            mPlayerMoney = GetMoneyNum();
        }


        //アニメーション
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.duration = 0.4f;

        tMotion.location.enabled = true;
        // Over 0.4 s with ease-out the panel slides in from 150 to the side of its placed location
        // to that location.
        tMotion.location.SetStart(150, 0);
        tMotion.location.SetEnd(0, 0);
        tMotion.location.delay = 0;
        tMotion.location.curve = ZUICurve.EaseOut;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;

        mBase.transition.Play(tMotion);
    }

    /// <summary>
    /// CreateCustom() : UI構築（ボタン付き）
    /// </summary>
    public void CreateCustom(ZUIView tParent, float tDepth, OnMoneyShopDelegate tDelegate)
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            return;
        }

        // Stored even when null; OnClick is reached only through the [+] button, which is added
        // only for a non-null delegate.
        mOnMoneyShopDelegate = tDelegate;

        CreateImageResources();

        mBase = tParent.AddView<ZUIView>("Money");
        mBase.AlignmentRightTop();
        mBase.AnchorRightTop();
        mBase.SetLocation(-(182 + 33), 20);
        mBase.SetDepth(tDepth);
        
        ZUIImage tMoneyBase = mBase.AddView<ZUIImage>("MoneyBase");
        tMoneyBase.AlignmentLeftTop();
        tMoneyBase.AnchorLeftTop();
        tMoneyBase.SetLocation(20, 0);
        tMoneyBase.SetTexture(mValueBase);
        tMoneyBase.SetBorder(14, 14, 0, 0);
        tMoneyBase.SetSize(182, 32);
        tMoneyBase.SetColor(0xFFFFFFFF);

        ZUIView tMoneyIcon = tMoneyBase.AddView<ZUIView>("MoneyIcon");
        tMoneyIcon.AlignmentLeftCenter();
        tMoneyIcon.AnchorLeftCenter();
        tMoneyIcon.SetLocation(-19, 0);
        tMoneyIcon.SetSize(38, 38);

        SsAnimation tIconAnimation = PN_Resources.Load("Animation/UI/Coin", "coin_icon_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
        SsSprite tIconSprite = tMoneyIcon.gameObject.AddComponent<SsSprite>();
        tIconSprite.Animation = null;
        tIconSprite.Animation = tIconAnimation;
        tIconSprite.PlayAtStart = true;
        tIconSprite.PlayCount = 0;
        tIconSprite.Play();

        // A button the size of the background is laid over it, with its collider scaled to 1.3
        // times that size.
        PN_UI_HelpButton button = tMoneyBase.AddView<PN_UI_HelpButton>("pn_button");
        button.AlignmentCenter();
        button.AnchorCenter();
        button.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
        button.depth = -1;
        button.SetLocation(0, 0);
        button.SetSize(tMoneyBase.size);
        button.name = "Gold_Icon";
        button.SetColliderScale(1.3f, 1.3f);

        //金額表示
        CreateGoldLabel(tMoneyBase);

        //▼裏シーン準拠
        if (mEnable == true)
        {
            mPlayerMoney = GetMoneyNum();
        }

        //[+]のお金を購入できるボタン
        if (tDelegate != null) 
        {
            // Its identity "OrbBuy" is the value OnClick tests, and its clicks are routed to
            // OnClick.
            PN_Button tButton = tMoneyBase.AddView<PN_Button>("Orb Buy Button");
            tButton.SetIdentity("OrbBuy");
            tButton.AlignmentRightBottom();
            tButton.AnchorRightBottom();
            tButton.SetLocation(10, 5);
            tButton.SetDepth(-2f);
            tButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/plus_icon", typeof(Texture2D)) as Texture2D);
            tButton.SetOnClickDelegate(OnClick);
            tButton.se = PN_SoundADX.OK;
        }

        //アニメーション
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.duration = 0.4f;

        tMotion.location.enabled = true;
        tMotion.location.SetStart(150, 0);
        tMotion.location.SetEnd(0, 0);
        tMotion.location.delay = 0;
        tMotion.location.curve = ZUICurve.EaseOut;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;

        mBase.transition.Play(tMotion);
    }

    /// <summary>
    /// Builds the same views as CreateCustom, but places the panel at a fixed x of -420 and slides
    /// it in from 100 above instead of from the side.
    /// </summary>
    public void CreateCustom2(ZUIView tParent, float tDepth, OnMoneyShopDelegate tDelegate)
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            return;
        }

        mOnMoneyShopDelegate = tDelegate;

        CreateImageResources();

        mBase = tParent.AddView<ZUIView>("Money");
        mBase.AlignmentRightTop();
        mBase.AnchorRightTop();
        mBase.SetLocation(-420, 20);
        mBase.SetDepth(tDepth);

        ZUIImage tMoneyBase = mBase.AddView<ZUIImage>("MoneyBase");
        tMoneyBase.AlignmentLeftTop();
        tMoneyBase.AnchorLeftTop();
        tMoneyBase.SetLocation(20, 0);
        tMoneyBase.SetTexture(mValueBase);
        tMoneyBase.SetBorder(14, 14, 0, 0);
        tMoneyBase.SetSize(182, 32);
        tMoneyBase.SetColor(0xFFFFFFFF);

        ZUIView tMoneyIcon = tMoneyBase.AddView<ZUIView>("MoneyIcon");
        tMoneyIcon.AlignmentLeftCenter();
        tMoneyIcon.AnchorLeftCenter();
        tMoneyIcon.SetLocation(-19, 0);
        tMoneyIcon.SetSize(38, 38);

        SsAnimation tIconAnimation = PN_Resources.Load("Animation/UI/Coin", "coin_icon_anime_1_ssa", typeof(SsAnimation)) as SsAnimation;
        SsSprite tIconSprite = tMoneyIcon.gameObject.AddComponent<SsSprite>();
        tIconSprite.Animation = null;
        tIconSprite.Animation = tIconAnimation;
        tIconSprite.PlayAtStart = true;
        tIconSprite.PlayCount = 0;
        tIconSprite.Play();

        PN_UI_HelpButton button = tMoneyBase.AddView<PN_UI_HelpButton>("pn_button");
        button.AlignmentCenter();
        button.AnchorCenter();
        button.SetTexture(PN_Resources.Load("Sprites/99_Common/", "dummy", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
        button.depth = -1;
        button.SetLocation(0, 0);
        button.SetSize(tMoneyBase.size);
        button.name = "Gold_Icon";
        button.SetColliderScale(1.3f, 1.3f);

        //金額表示
        CreateGoldLabel(tMoneyBase);

        //▼裏シーン準拠
        if (mEnable == true)
        {
            mPlayerMoney = GetMoneyNum();
        }

        //[+]のお金を購入できるボタン
        if (tDelegate != null)
        {
            PN_Button tButton = tMoneyBase.AddView<PN_Button>("Orb Buy Button");
            tButton.SetIdentity("OrbBuy");
            tButton.AlignmentRightBottom();
            tButton.AnchorRightBottom();
            tButton.SetLocation(10, 5);
            tButton.SetDepth(-2f);
            tButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/plus_icon", typeof(Texture2D)) as Texture2D);
            tButton.SetOnClickDelegate(OnClick);
            tButton.se = PN_SoundADX.OK;
        }

        //アニメーション
        ZUIMotion tMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tMotion.duration = 0.4f;

        tMotion.location.enabled = true;
        tMotion.location.SetStart(0, -100);
        tMotion.location.SetEnd(0, 0);
        tMotion.location.delay = 0;
        tMotion.location.curve = ZUICurve.EaseOut;
        tMotion.location.place = ZUIPlace.RelativeAndReplace;

        mBase.transition.Play(tMotion);
    }

    private void OnClick(ZUIPointer p)
    {
        // Any other identity is ignored; only the [+] button created by CreateCustom or
        // CreateCustom2 carries this one.
        if (p.identity.Equals("OrbBuy"))
        {   // ボタン[+]
            // Orb購入画面へ。
            onMoneyShopDelegate(1000);
        }
    }

    /// <summary>
    /// CreateImageResources() : 画像リソース作成
    /// </summary>
    private void CreateImageResources()
    {
        //数字画像
        mNumberAtlas = ScriptableObject.CreateInstance<ZUIAtlas>();
        // A new atlas is created on every call, so each Create call replaces the previous atlas.
        mNumberAtlas.name = "Number";
        mNumberAtlas.SetTexture(PN_Resources.Load("Textures/_Scene_Common/", "UI_Orb_Money_Number", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D);
        {
            int i;
            float tWidth = 24;
            float tHeight = mNumberAtlas.texture.height;


            for (i = 0; i < 10; ++i)
            {
                // Digit frames are 24 wide and laid out 0 to 9 from the left, each trimmed by 2 on
                // both sides: digit 3 starts at 24 × 3 + 2 = 74 and is 20 wide.
                mNumberAtlas.Add(i.ToString(), tWidth * i + 2, 0, tWidth - 4, tHeight);
            }
        }

        //背景ベース
        mValueBase = PN_Resources.Load("Textures/_Scene_Common/UI_Value_Base", typeof(UnityEngine.Texture2D)) as UnityEngine.Texture2D;
    }



    /// <summary>
    /// Slides the whole panel 220 right when flg is true or 220 left otherwise, starting after
    /// delay seconds; mBase must already exist.
    /// </summary>
    public void HideAnimation(bool flg, float delay)
    {

        ZUIMotion tHelpOpenMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tHelpOpenMotion.duration = 0.4f;

        tHelpOpenMotion.location.enabled = true;
        if (flg)//お金左側表示
        {
            tHelpOpenMotion.location.SetStart(0, 0);
            tHelpOpenMotion.location.SetEnd(220, 0);
        }else {
            tHelpOpenMotion.location.SetStart(0, 0);
            tHelpOpenMotion.location.SetEnd(-220, 0);

        }
        tHelpOpenMotion.location.delay = delay;
        tHelpOpenMotion.location.curve = ZUICurve.EaseOut;
        tHelpOpenMotion.location.place = ZUIPlace.RelativeAndReplace;
        mBase.transition.Play(tHelpOpenMotion);

    }

    public void UpdateMoney()
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            return;
        }
        
        // UpdateEnable(false) freezes the counter at its last shown amount.
        if (mEnable == false)
        {
            return;
        }

        if (mPlayerMoney != GetMoneyNum())
        {
            // Only a decrease is animated; an increase takes the else branch and simply updates
            // the label.
            if (mPlayerMoney > GetMoneyNum())
            {
                // While the panel is inactive nothing is updated, so mPlayerMoney keeps the old
                // amount and a later call made while it is active retries.
                if (mBase.GetActive())
                {
                    // Unity runs the coroutine up to its first yield immediately, so the label and
                    // mPlayerMoney are updated before this call returns and the next UpdateMoney
                    // does not start a second coroutine.
                    mBase.StartCoroutine(IE_DecMoney());
                }
            }
            else
            {
                mMoneyView.text = GetMoneyString();
                mPlayerMoney = GetMoneyNum();
            }
        }
    }


    
    public void SetMoney(int tMoney)
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            return;
        }
        
        // Stores tMoney as given, while the label shows tMoney plus the offset: with tMoney 500
        // and offset 100 it reads "600".
        mPlayerMoney = tMoney;
        mMoneyView.text = GetMoneyString(tMoney);
    }

    /// <summary>
    /// Bypasses the tutorial check, the offset, the cap and the spacing and writes the plain
    /// digits, so mMoneyView must already exist.
    /// </summary>
    public void ForceAdjustMoneyByParameter(int tMoney)
    {
        mPlayerMoney = tMoney;
        mMoneyView.text = tMoney.ToString();
    }

    public void AddMoney(int tMoney)
    {
        //チュートリアル状態がお金の表示を許可するものでなければ表示しない
        if (IsTutorialDisplayPemit == false)
        {
            return;
        }
        // Accumulates onto the stored amount; GetMoneyString(int) then adds the offset for
        // display.
        mPlayerMoney += tMoney;
        mMoneyView.text = GetMoneyString(mPlayerMoney);
    }


    private IEnumerator IE_DecMoney()
    {
        // The difference label is a child of the amount label at the same right-center spot, one
        // depth step below it.
        ZUINumber tDecMoneyView = mMoneyView.AddView<ZUINumber>("DelMoneyNumber");
        tDecMoneyView.AlignmentRightCenter();
        tDecMoneyView.AnchorRightCenter();
        tDecMoneyView.SetLocation(0, 0);
        tDecMoneyView.SetAtlas(mNumberAtlas);
        // Negative here, because the caller runs only when the shown amount exceeds the live
        // total: shown 1200 and live 900 gives -300.
        tDecMoneyView.SetNumber(GetMoneyNum() - mPlayerMoney);
        tDecMoneyView.depth = mMoneyView.depth - 1;

        //∴マイナスで金額表示を即時反映させる
        mMoneyView.text = GetMoneyString();
        // Set before the first yield so that UpdateMoney sees no difference while the floating
        // number is still animating.
        mPlayerMoney = GetMoneyNum();



        //モーション
        ZUIMotion tSlideMotion = ScriptableObject.CreateInstance<ZUIMotion>();
        tSlideMotion.duration = 0.4f;

        tSlideMotion.location.enabled = true;
        tSlideMotion.location.SetStart(0, 0);
        // Over 0.4 s the number moves by (0, -30) and fades from alpha 1 to 0, both linearly.
        tSlideMotion.location.SetEnd(0, -30);
        tSlideMotion.location.delay = 0;
        tSlideMotion.location.curve = ZUICurve.Linear;
        tSlideMotion.location.place = ZUIPlace.RelativeAndReplace;

        tSlideMotion.alpha.enabled = true;
        tSlideMotion.alpha.SetStart(1.0f);
        tSlideMotion.alpha.SetEnd(0.0f);
        tSlideMotion.alpha.delay = 0;
        tSlideMotion.alpha.curve = ZUICurve.Linear;
        tSlideMotion.alpha.place = ZUIPlace.AbsoluteAndReplace;

        tDecMoneyView.transition.Add("Remove", tSlideMotion);
        tDecMoneyView.transition.Play("Remove");

        // Polls once per frame until the transition stops, then destroys the number view so
        // repeated decreases do not leave views behind.
        while (true)
        {
            if (tDecMoneyView.transition.isPlaying == false)
            {
                tDecMoneyView.Destroy();
                break;
            }
            yield return null;
        }

        yield return null;
    }


    private string GetMoneyString()
    {
        string tMoneyNumberStr;

        // Reads the live total, so the cap, floor and arrow follow the player's money plus the
        // offset rather than mPlayerMoney.
        if (GetMoneyNum() > mCounterStop)
        {
            tMoneyNumberStr = string.Empty + mCounterStop;
            if(mArrowView != null) {
                mArrowView.alpha = 1f;
            }
        }
        else if (GetMoneyNum() < 0)
        {
            tMoneyNumberStr = string.Empty + 0;
            if(mArrowView != null) {
                mArrowView.alpha = 0f;
            }
        }
        else
        {
            tMoneyNumberStr = string.Empty + GetMoneyNum();
            if(mArrowView != null) {
                mArrowView.alpha = 0f;
            }
        }

        // The unspaced string keeps the original length for the loop, while inserts go into this
        // copy.
        string tKeptStr = tMoneyNumberStr;

        //3ケタ毎に[スペース]を挿入
        for (int i = 0; i < (tMoneyNumberStr.Length - 1) / 3; ++i)
        {
            // (Length - 1) / 3 spaces are inserted, at positions taken from the original length
            // and worked right to left so earlier inserts do not shift later ones: "1234567" gets
            // a space at 4 ("1234 567") and then at 1 ("1 234 567"), while "999" gets none.
            int tPosition = tMoneyNumberStr.Length - (3 * (i + 1));
            tKeptStr = tKeptStr.Insert(tPosition, " ");
        }
        
        return tKeptStr;
    }

    private string GetMoneyString(int tMoney)
    {
        string tMoneyNumberStr;
        // Adds the offset to the given amount, so callers pass amounts without it; the clamping
        // and spacing below match GetMoneyString().
        int tAddMoney = tMoney + PN_Work.offsetPlayerMoney;

        if (tAddMoney > mCounterStop)
        {
            tMoneyNumberStr = string.Empty + mCounterStop;
            if(mArrowView != null) {
                mArrowView.alpha = 1f;
            }
        }
        else if (tAddMoney < 0)
        {
            tMoneyNumberStr = string.Empty + 0;
            if(mArrowView != null) {
                mArrowView.alpha = 0f;
            }
        }
        else
        {
            tMoneyNumberStr = string.Empty + tAddMoney;
            if(mArrowView != null) {
                mArrowView.alpha = 0f;
            }
        }

        string tKeptStr = tMoneyNumberStr;

        //3ケタ毎に[スペース]を挿入
        for (int i = 0; i < (tMoneyNumberStr.Length - 1) / 3; ++i)
        {
            // The same right-to-left spacing as GetMoneyString(): "1000000" becomes "1 000 000".
            int tPosition = tMoneyNumberStr.Length - (3 * (i + 1));
            tKeptStr = tKeptStr.Insert(tPosition, " ");
        }

        return tKeptStr;
    }
    
    private int GetMoneyNum()
    {
        // Every comparison and refresh in this class goes through this sum, so changing either
        // static value changes what UpdateMoney detects.
        return PN_Player.playerMoney + PN_Work.offsetPlayerMoney;
    }
    
    /// <summary>
    /// ▼裏画面準拠 ※ゲームシーンには必要無し
    /// </summary>
    public void UpdateEnable(bool tEnable)
    {
        // When false, UpdateMoney returns at once and the Create methods skip re-reading the
        // total.
        mEnable = tEnable;
    }

    public void SetOffsetMoney(int tOffsetMoney)
    {
        // Changes the shared static offset for every GetMoneyNum caller and refreshes the label,
        // but leaves mPlayerMoney unchanged, so the next UpdateMoney may see a difference and
        // either refresh or animate a decrease.
        PN_Work.offsetPlayerMoney = tOffsetMoney;
        mMoneyView.text = GetMoneyString();
    }

}

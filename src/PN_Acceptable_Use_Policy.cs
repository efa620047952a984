/*
 * Builds the title scene's terms-of-use dialog as a view tree under a parent view and handles its
 * clicks. Create lays out a dimmed full-size backdrop, a framed 680x420 panel, a character, a
 * speech balloon, three buttons and a two-state check box. Every button click goes to OnClicked,
 * which dispatches on the button's identity string. Starting the game needs the check box in its
 * checked state; IE_Register then sends the agreement, retries after each failure, and on success
 * calls back the owner and tears the dialog down.
 */
using UnityEngine;
using System.Collections;

public class PN_Acceptable_Use_Policy
{
    private const string commonPath = "Textures/_Scene_Common/";

    /// <summary>
    /// Root of every view this class creates; the error and transfer windows and the registration
    /// coroutine attach to it, and Destroy removes it and resets it to null.
    /// </summary>
    public ZUIView mPolicyView;
    /// <summary>
    /// Scene that receives OnPolicyAgreed once the agreement request succeeds.
    /// </summary>
    private PN_Scene_0000_Title mOwner;

    public PN_UI_WoodFrameWindow mWindowBaseDefaultImage;
    /// <summary>
    /// Centered panel holding the buttons and check box; IE_Transfer and IE_Error fade it out while
    /// their window is open and fade it back in afterwards.
    /// </summary>
    private ZUIView mMainView;
    
    //	チェックボックス切替用
    private PN_Button mEnableCheck;
    /// <summary>
    /// mEnableCheck and mDisableCheck sit at the same spot and exactly one is active at a time;
    /// OnClicked treats an active mEnableCheck as "agreed".
    /// </summary>
    private PN_Button mDisableCheck;

    /// <summary>
    /// ルートページビューの設定.
    /// </summary>
    /// <param name="tParent">親ビュー</param>
    public ZUIView Create(ZUIView tParent, PN_Scene_0000_Title tOwner)
    {
        // Passes a depth of -10 when the caller gives none.
        return Create(tParent, -10.0f, tOwner);
    }

    /// <summary>
    /// 利用規約ビューの生成.
    /// </summary>
    /// <param name="tParent">親ビュー</param>
    public ZUIView Create(ZUIView tParent, float tDepth, PN_Scene_0000_Title tOwner)
    {
        mOwner = tOwner;

        //============================================

        mPolicyView = tParent.AddView<ZUIView>("TakingView");
        // Takes the parent's full size so the mask image below, sized from this view, covers the
        // same area.
        mPolicyView.SetSize(tParent.GetSize());
        mPolicyView.AlignmentLeftTop();
        mPolicyView.AnchorLeftTop();

        //	黒幕
        ZUIImage tBGImage = mPolicyView.AddView<ZUIImage>("BGMaskImage");
        tBGImage.AlignmentCenter();
        tBGImage.AnchorCenter();
        tBGImage.depth = -11.0f;
        tBGImage.SetSize(mPolicyView.size);
        tBGImage.SetColor(0x99000000);

        mMainView = mPolicyView.AddView<ZUIView>("main");
        mMainView.depth = -12.0f;
        mMainView.SetSize(680f, 420f);
        mMainView.AlignmentCenter();
        mMainView.AnchorCenter();
        // The frame spans the whole panel, from (0, 0) to its 680x420 size.
        mWindowBaseDefaultImage = new PN_UI_WoodFrameWindow(mMainView, -10.0f, 0.0f, 0.0f, mMainView.size.x, mMainView.size.y);

        // Character placed left of the panel at x = -156 and mirrored; a zero size skips SetSize
        // in AddImageView.
        ZUIImage tEritaImage = AddImageView(mMainView, "TextureNew/00.common/UI/chara/", "chara_020401", new Vector2(-156, 0), Vector2.zero, -20);
        tEritaImage.AlignmentLeftCenter();
        tEritaImage.AnchorLeftCenter();
        tEritaImage.SetReverseX(true);

        ZUIImage tBalloonImage = AddImageView(mMainView, "TextureNew/00.common/UI/balloon/", "balloon_04", new Vector2(96, -126), Vector2.zero, -21);
        tBalloonImage.AlignmentLeftCenter();
        tBalloonImage.AnchorLeftCenter();
        tBalloonImage.SetBorder(80, 80, 0, 0);
        tBalloonImage.SetSize(500, 100);
        ZUILabel tLabel = tBalloonImage.AddLabel(PN_M_Label.Label("title_welcomeText"));
        tLabel.SetFontSize(28);
        tLabel.AlignmentCenter();
        tLabel.AnchorCenter();
        tLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Normal);
        tLabel.SetColor(0xFF390B00);
        tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);

        // All three buttons share OnClicked, which tells them apart by the identity assigned to
        // each below, so each identity must match a case there.
        PN_Button tAgreeButton = SetButton(mMainView, "TextureNew/00.common/UI/btn/", "btn_default_sss", new Vector2(-64, 160), new Vector2(150, 80), -20, OnClicked);
        tAgreeButton.SetTutorialThresold(eTutorialStatus.Start);
        ZUILabel tPolicyLabel = tAgreeButton.AddLabel(PN_M_Label.Label("common_agreement"));
        tPolicyLabel.SetFontSize(24);
        tAgreeButton.name = "policyButton";
        tAgreeButton.SetBorder(40, 40, 30, 30);
        tAgreeButton.AlignmentRightTop();
        tAgreeButton.AnchorRightTop();
        tAgreeButton.identity = "policyButton";

        PN_Button tTransferButton = SetButton(mMainView, "TextureNew/00.common/UI/btn/", "btn_default_sss", new Vector2(64, -40), new Vector2(220, 98), -20, OnClicked);
        tTransferButton.SetTutorialThresold(eTutorialStatus.Start);
        ZUILabel tTransferLabel = tTransferButton.AddLabel(PN_M_Label.Label("common_dataTransfer2"));
        tTransferLabel.SetFontSize(26);
        tTransferButton.name = "transferButton";
        tTransferButton.SetBorder(40, 40, 30, 30);
        tTransferButton.AlignmentLeftBottom();
        tTransferButton.AnchorLeftBottom();
        tTransferButton.identity = "transferButton";

        // Game-start button; whether it registers or shows an error depends on the check box state
        // at the moment of the click.
        PN_Button tAcquiesceButton = SetButton(mMainView, "TextureNew/00.common/UI/btn/", "btn_decision_sss", new Vector2(-64, -40), new Vector2(220, 98), -20, OnClicked);
        tAcquiesceButton.SetTutorialThresold(eTutorialStatus.Start);
        ZUILabel tPolicyCheckLabel = tAcquiesceButton.AddLabel(PN_M_Label.Label("common_gameStart"));
        tPolicyCheckLabel.SetFontSize(26);
        tAcquiesceButton.name = "acquiesceButton";
        tAcquiesceButton.SetBorder(40, 40, 30, 30);
        tAcquiesceButton.AlignmentRightBottom();
        tAcquiesceButton.AnchorRightBottom();
        tAcquiesceButton.identity = "acquiesceButton";

        //	チェックボックスセット
        SetUpCheckBox();

        //============================================

        return mPolicyView;
    }

    /// <summary>
    /// チェックボックス設定.
    /// </summary>
    /// <returns><c>true</c>, if up check box was set, <c>false</c> otherwise.</returns>
    private bool SetUpCheckBox()
    {
        // The two check-box states are two separate buttons with different icons, not one button
        // with a swapped texture.
        Texture2D checkTexture = PN_Resources.Load("Textures/_Scene_41_CustomizeNotifyOverlay/", "icon_custom_check", typeof(Texture2D)) as Texture2D;

        mEnableCheck = mMainView.AddView<PN_Button>();
        mEnableCheck.SetTutorialThresold(eTutorialStatus.Start);
        mEnableCheck.depth = -5f;
        // Both check buttons route to OnCheckBoxDelegete, which tells them apart by the names
        // "Enable" and "Disable" set here.
        mEnableCheck.SetOnClickDelegate(OnCheckBoxDelegete);
        mEnableCheck.SetTexture(checkTexture);
        mEnableCheck.name = "Enable";
        mEnableCheck.AlignmentLeftTop();
        mEnableCheck.AnchorLeftTop();
        mEnableCheck.depth = -20f;
        // Starts unchecked: the Enable button is hidden and the Disable one shown, so the player
        // must tap once before the game-start button proceeds.
        mEnableCheck.SetActive(false);
        mEnableCheck.DisableModify();
        float x6 = 140;
        float y6 = 160;
        mEnableCheck.SetLocation(x6, y6);

        Texture2D disableTexture = PN_Resources.Load("Textures/_Scene_41_CustomizeNotifyOverlay/", "icon_custom_input", typeof(Texture2D)) as Texture2D;

        mDisableCheck = mMainView.AddView<PN_Button>();
        mDisableCheck.SetTutorialThresold(eTutorialStatus.Start);
        mDisableCheck.depth = -5f;
        mDisableCheck.SetOnClickDelegate(OnCheckBoxDelegete);
        mDisableCheck.name = "Disable";
        mDisableCheck.SetTexture(disableTexture);
        mDisableCheck.depth = -20f;
        mDisableCheck.AlignmentLeftTop();
        mDisableCheck.AnchorLeftTop();
        mDisableCheck.SetActive(true);
        // Same location (140, 160) as mEnableCheck, so toggling the two active states looks like
        // one box changing its icon.
        mDisableCheck.SetLocation(x6, y6);
        mDisableCheck.DisableModify();

        // Holds the check-box caption; placed at (210, 170), to the right of the box at (140,
        // 160).
        ZUIImage tImage = mMainView.AddView<ZUIImage>("CheckBox");

        //	ラベル追加
        ZUILabel tConfirmPolicyLabel = tImage.AddLabel(PN_M_Label.Label("policy_check"));
        tConfirmPolicyLabel.SetFontSize(28);
        tConfirmPolicyLabel.AlignmentLeftTop();
        tConfirmPolicyLabel.AnchorLeftTop();
        tConfirmPolicyLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Normal);
        tConfirmPolicyLabel.SetColor(0xFF390B00);
        tConfirmPolicyLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);
        tConfirmPolicyLabel.SetLocation(-3, 17);
        tConfirmPolicyLabel.SetTextSpace(-3);

        tImage.AlignmentLeftTop();
        tImage.AnchorLeftTop();
        tImage.SetLocation(210, 170);
        tImage.depth = -20f;

        // Its texture comes from the common "dummy" resource; the caption label carries the text.
        tImage.SetTexture(PN_Resources.Load ("Sprites/99_Common/", "dummy", typeof(Texture2D)) as Texture2D);

        // Always returns true; Create ignores the value.
        return true;
    }

    /// <summary>
    /// Creates an image named after the texture, loads that texture from _path, and places it
    /// top-left aligned at _location; a zero _size skips SetSize entirely.
    /// </summary>
    private ZUIImage AddImageView(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth)
    {
        ZUIImage tImage = _rootView.AddView<ZUIImage>(_name);
        Texture2D tTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
        tImage.AlignmentLeftTop();
        tImage.AnchorLeftTop();
        tImage.SetTexture(tTexture);
        tImage.SetLocation(_location);
        if (_size != Vector2.zero) tImage.SetSize(_size);
        tImage.SetDepth(_depth);
        
        return tImage;
    }
    
    /// <summary>
    /// Creates a button with the given texture, click handler, size and location; callers set
    /// alignment, label and identity afterwards.
    /// </summary>
    private PN_Button SetButton(ZUIView _rootView, string _path, string _name, Vector2 _location, Vector2 _size, float _depth, ZUIInteraction.OnClickDelegate clickEvent)
    {
        Texture2D tTexture = PN_Resources.Load(_path, _name, typeof(Texture2D)) as Texture2D;
        PN_Button tButton = _rootView.AddView<PN_Button>();
        tButton.depth = _depth;
        tButton.SetTexture(tTexture);
        tButton.SetOnClickDelegate(clickEvent);
        tButton.SetSize(_size);
        tButton.SetLocation(_location);

        return tButton;
    }

    /// <summary>
    /// イメージを追加.
    /// </summary>
    /// <param name="rootView">親Image.</param>
    /// <param name="_TexturePath">テクスチャのパス.</param>
    /// <param name="_TextureName">テクスチャ名.</param>
    /// <param name="imageName">追加するImageの名前.</param>
    /// <returns>追加したImage.</returns>
    private ZUIImage addImage(ZUIView rootView, string _TexturePath, string _TextureName, string imageName)
    {
        // Uses Unity's Resources.Load with path and name joined directly, so the path needs its
        // trailing slash, e.g. "a/" + "b" gives "a/b".
        Texture2D texture = Resources.Load(_TexturePath + _TextureName) as Texture2D;
        return addImage(rootView, texture, imageName);
    }

    /// <summary>
    /// イメージの追加.
    /// </summary>
    /// <param name="rootView">親Image.</param>
    /// <param name="texture">テクスチャ.</param>
    /// <param name="imageName">追加するImageの名前.</param>
    /// <returns>追加したImage.</returns>
    private ZUIImage addImage(ZUIView rootView, Texture2D texture, string imageName)
    {
        ZUIImage returnImage = rootView.AddView<ZUIImage>(imageName);
        returnImage.SetTexture(texture);

        return returnImage;
    }

    /// <summary>
    /// クリック処理.
    /// </summary>
    /// <param name="p">Pointer情報.</param>
    private void OnClicked(ZUIPointer p)
    {
        // Only pointer events whose state equals ZUIClickType.Always are handled; any other state
        // returns without action.
        if (p.state != (int)ZUIClickType.Always)
        {
            return;
        }
        switch (p.identity)
        {
            case "acquiesceButton":

                // Checked means mEnableCheck is active; OnCheckBoxDelegete flips it.
                if (mEnableCheck.GetActive())
                {
                    // Registration runs on mPolicyView, while the error coroutine runs on
                    // mMainView.
                    mPolicyView.StartCoroutine(IE_Register());
                }
                else
                {
                    mMainView.StartCoroutine(IE_Error());
                }
                break;

            //==============================================

            //	ポリシー画面を表示
            case "policyButton":
                ShowPolicy();
                
                break;

            //==============================================

            case "transferButton":
                mMainView.StartCoroutine ( IE_Transfer() );
                break;

            default:
                break;
        }
    }

    private void ShowPolicy()
    {
        PN_SollevikTermsAPI.ShowTerms();
    }
    
    private IEnumerator IE_Register()
    {
        PN_SollevikTermsAPI tAPI = new PN_SollevikTermsAPI();
        // Agree starts the request; its outcome is read from result, which the loop below polls
        // once per frame.
        tAPI.Agree();
        
        // Unknown and Doing both mean the request is still pending; any other result ends the
        // wait.
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
        {
            yield return null;
        }
        
        if (tAPI.result == PN_SollevikResult.Succeed)
        {
            mOwner.OnPolicyAgreed();
        }
        else
        {
            // On failure an error window with code -9999 is added to mPolicyView before the retry.
            PN_UI_ErrorWindow tErrorWindow = mPolicyView.AddView <PN_UI_ErrorWindow>();
            
            tErrorWindow.Initialize(-9999, "通信に失敗しました。");
            // Polls each frame until the error window reference reads as null, that is, until the
            // window is gone.
            while (tErrorWindow != null)
                yield return null;
            
            // The retry runs on this view, which is kept alive until an attempt succeeds.
            mPolicyView.StartCoroutine(IE_Register());
            yield break;
        }

        // Reached only on success; after a failure the retry above takes over instead.
        Destroy();
    }

    /// <summary>
    /// チェックボックスのどちらを表示、非表示設定の切替
    /// </summary>
    /// <param name="p"></param>
    public void OnCheckBoxDelegete(ZUIPointer p)
    {
        // Dispatches on the clicked button's name; tapping the visible icon hides it and shows the
        // other, so the two states alternate on each tap.
        switch (p.name)
        {
            case "Enable":
                mEnableCheck.SetActive(false);
                mDisableCheck.SetActive(true);
                break;
            
            case "Disable":
                mEnableCheck.SetActive(true);
                mDisableCheck.SetActive(false);
                break;

            default:
                break;

        }

    }

    private IEnumerator IE_Transfer()
    {
        //============================================

        PN_Motion.FadeOut(mMainView, 0f, 0.2f);
        // Opens the transfer-code view over the faded panel; the loop below waits each frame until
        // its reference reads as null, then fades the panel back in over 0.2.
        PN_TransferCode tTransferWindow = mPolicyView.AddView<PN_TransferCode>("ErrorWindow");
        tTransferWindow.Initialize();
        while (tTransferWindow != null)
            yield return null;
        PN_Motion.FadeIn(mMainView, 0f, 0.2f);

        //============================================
    }

    private IEnumerator IE_Error()
    {
        //============================================

        PN_Motion.FadeOut(mMainView, 0f, 0.2f);
        //	未設定の場合はエラー
        PN_UI_ErrorWindow tErrorWindow = mPolicyView.AddView<PN_UI_ErrorWindow>("ErrorWindow");
        // Code -1006 with an empty message, shown when game start is pressed while the box is
        // unchecked.
        tErrorWindow.Initialize(-1006, string.Empty);
        while (tErrorWindow != null)
            yield return null;
        PN_Motion.FadeIn(mMainView, 0f, 0.2f);

        //============================================
    }

    /// <summary>
    /// Removes the whole tree immediately; the null check and reset make any later call do nothing.
    /// </summary>
    public void Destroy()
    {
        if (mPolicyView != null)
        {
            mPolicyView.DestroyImmediate();
            mPolicyView = null;
        }
    }

}

/*
 * Builds a full-screen dialog with two sections. The upper one issues a transfer code protected by
 * a password the user types. The lower one takes over an account from a code and password entered
 * by the user. Initialize builds the dialog frame, fills both sections and draws a separator
 * between them. It keeps the three text fields in members so later coroutines can read what was
 * typed. OnClicked tells the buttons apart by name. Issuing runs on this screen: it creates a code
 * with the password, then updates the password for that code. Takeover runs on the scene manager:
 * on success it resets tutorials and restarts at GameStart. mEnable goes false on close or after a
 * successful issue.
 */
using UnityEngine;
using System.Collections;

public class PN_UI_TransferPassCode : ZUIScreen
{
    #region Variables
    private ZUIView mErrorWindowBase;

    private ZUIImage mFadePanel;

    private ZUITextField mInviteNameBox;

    private ZUITextField mIdPasswordNameBox;

    private ZUITextField mPasswordNameBox;

    /// <summary>
    /// This is overwritten with the typed text each time issuing starts.
    /// </summary>
    public string mPassword = string.Empty;

    /// <summary>
    /// This is set from the create response in IE_InputPassword and kept even if the password
    /// update that follows fails.
    /// </summary>
    public string mTransferCode = string.Empty;

    /// <summary>
    /// It is cleared by the close button and after the issue success message closes. Nothing here
    /// removes the screen.
    /// </summary>
    public bool mEnable = true;
    #endregion

    #region public method
    private ZUIScreen mRoot { get { return this; } }

    /// <summary>
    /// Lays out the issue section between y 84 and y 210, and keeps its password field in
    /// mIdPasswordNameBox for IE_InputPassword.
    /// </summary>
    private void MakeIssueIDView(ZUIView tFrameView)
    {

        ZUILabel tIdInfoTitle = tFrameView.AddView<ZUILabel>("InfoLabel");
        tIdInfoTitle.SetFontSize(32);
        tIdInfoTitle.SetColor(0xFF390B00);
        tIdInfoTitle.SetText(PN_M_Label.Label("transfer_publishId"));
        tIdInfoTitle.SetLocation(58, 84);

        ZUILabel tIdPasswordInfoTitle = tFrameView.AddView<ZUILabel>("InfoLabel");
        tIdPasswordInfoTitle.SetFontSize(18);
        tIdPasswordInfoTitle.SetColor(0xFF390B00);
        tIdPasswordInfoTitle.SetText(PN_M_Label.Label("transfer_setPassword"));
        tIdPasswordInfoTitle.SetLocation(58, 134);
        
        ZUILabel tPassInfoTitle = tFrameView.AddView<ZUILabel>("PasswordLabel");
        tPassInfoTitle.SetFontSize(26);
        tPassInfoTitle.SetColor(0xFF390B00);
        tPassInfoTitle.SetText(PN_M_Label.Label("transfer_password"));
        tPassInfoTitle.SetLocation(58, 174);
        
        ZUIView tPasswordInputFrame = tFrameView.AddView<ZUILabel>("Password Input View");
        tPasswordInputFrame.AlignmentLeftTop();
        tPasswordInputFrame.AnchorLeftTop();
        tPasswordInputFrame.SetLocation(246, 160);
        tPasswordInputFrame.SetSize(310, 50);
        
        ZUIImage tPasswordInfoCodeFrame = tPasswordInputFrame.AddView<ZUIImage>("Password Code Frame");
        tPasswordInfoCodeFrame.AlignmentLeftCenter();
        tPasswordInfoCodeFrame.AnchorLeftCenter();
        tPasswordInfoCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tPasswordInfoCodeFrame.SetBorder(18, 18, 18, 18);
        tPasswordInfoCodeFrame.SetSize(300, 46);
        tPasswordInfoCodeFrame.SetLocation(0, 0);
        tPasswordInfoCodeFrame.SetDepth(-3.0f);
        
        // The field is kept as a member because IE_InputPassword reads its text a frame after the
        // click.
        mIdPasswordNameBox = tPasswordInfoCodeFrame.AddView<ZUITextField>("Password Code Name");
        mIdPasswordNameBox.AlignmentLeftCenter();
        mIdPasswordNameBox.AnchorLeftCenter();
        mIdPasswordNameBox.SetSize(270, 28);
        mIdPasswordNameBox.label.SetColor(0xFFFFFEE7);
        mIdPasswordNameBox.placeholder.SetColor(0xFFFFFEE7);
        mIdPasswordNameBox.SetLocation(10, 0);
        mIdPasswordNameBox.softwareKeyboardNoWait = true;
        mIdPasswordNameBox.SetDepth(-4.0f);
        // The placeholder shows the length hint from the label table. The actual 6–12 rule is
        // enforced in IE_InputPassword.
        mIdPasswordNameBox.placeholder.text = PN_M_Label.Label("transfer_passLength");
        mIdPasswordNameBox.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;

        Texture2D tNext = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
        PN_Button tOKButton = tFrameView.AddView<PN_Button>("OK");
        tOKButton.depth = -12;
        tOKButton.SetOnClickDelegate(OnClicked);
        tOKButton.AlignmentRightTop();
        tOKButton.AnchorRightTop();
        tOKButton.SetLocation(-56, 110);
        tOKButton.SetTexture(tNext);
        tOKButton.SetBorder(49, 40, 26, 26);
        tOKButton.SetSize(190, 100);
        tOKButton.SetDepth(-12);
        // OnClicked maps the name "OK" to the issue coroutine.
        tOKButton.name = "OK";
        
        // OK display text
        ZUILabel tOKTag = PN_CommonUI.CreateNormalLabel(tOKButton, 32, PN_M_Label.Label("transfer_publish"), "OK Label");
        tOKTag.AlignmentCenter();
        tOKTag.AnchorCenter();
        tOKTag.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tOKTag.SetDepth(-20);

    }
    
    /// <summary>
    /// Lays out the takeover section between y 260 and y 409, below the separators drawn at y 230.
    /// Its two text fields become mInviteNameBox and mPasswordNameBox.
    /// </summary>
    private void MakeTakeoverView(ZUIView tFrameView)
    {
        ZUILabel tCodeInfoTitle = tFrameView.AddView<ZUILabel>("InfoLabel");
        tCodeInfoTitle.SetFontSize(32);
        tCodeInfoTitle.SetColor(0xFF390B00);
        tCodeInfoTitle.SetText(PN_M_Label.Label("transfer_action"));
        tCodeInfoTitle.SetLocation(58, 260);

        ZUILabel tCodeInfo = tFrameView.AddView<ZUILabel>("PasswordLabel");
        tCodeInfo.SetFontSize(26);
        tCodeInfo.SetColor(0xFF390B00);
        tCodeInfo.SetText(PN_M_Label.Label("transfer_codeText"));
        tCodeInfo.SetLocation(58, 314);
        
        ZUILabel tPassInfo = tFrameView.AddView<ZUILabel>("PasswordLabel");
        tPassInfo.SetFontSize(26);
        tPassInfo.SetColor(0xFF390B00);
        tPassInfo.SetText(PN_M_Label.Label("transfer_password"));
        tPassInfo.SetLocation(58, 371);

        ZUIView tCodeInputFrame = tFrameView.AddView<ZUILabel>("Code Input View");
        tCodeInputFrame.AlignmentLeftTop();
        tCodeInputFrame.AnchorLeftTop();
        tCodeInputFrame.SetLocation(246, 300);
        tCodeInputFrame.SetSize(310, 50);
		
        ZUIImage tCodeInfoCodeFrame = tCodeInputFrame.AddView<ZUIImage>("Code Code Frame");
        tCodeInfoCodeFrame.AlignmentLeftCenter();
        tCodeInfoCodeFrame.AnchorLeftCenter();
        tCodeInfoCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tCodeInfoCodeFrame.SetBorder(18, 18, 18, 18);
        tCodeInfoCodeFrame.SetSize(300, 46);
        tCodeInfoCodeFrame.SetLocation(0, 0);
        tCodeInfoCodeFrame.SetDepth(-3.0f);
        
        // This holds the code entered for takeover and is read by IE_NetInheritAPI.
        mInviteNameBox = tCodeInfoCodeFrame.AddView<ZUITextField>("Code Code Name");
        mInviteNameBox.AlignmentLeftCenter();
        mInviteNameBox.AnchorLeftCenter();
        mInviteNameBox.SetSize(270, 28);
        mInviteNameBox.label.SetColor(0xFFFFFEE7);
        mInviteNameBox.placeholder.SetColor(0xFFFFFEE7);
        mInviteNameBox.SetLocation(10, 0);
        mInviteNameBox.softwareKeyboardNoWait = true;
        mInviteNameBox.SetDepth(-4.0f);
        mInviteNameBox.placeholder.text = string.Empty;
        mInviteNameBox.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;


        ZUIView tPasswordInputFrame = tFrameView.AddView<ZUILabel>("Password Input View");
        tPasswordInputFrame.AlignmentLeftTop();
        tPasswordInputFrame.AnchorLeftTop();
        tPasswordInputFrame.SetLocation(246, 359);
        tPasswordInputFrame.SetSize(310, 50);
        
        ZUIImage tPasswordInfoCodeFrame = tPasswordInputFrame.AddView<ZUIImage>("Password Code Frame");
        tPasswordInfoCodeFrame.AlignmentLeftCenter();
        tPasswordInfoCodeFrame.AnchorLeftCenter();
        tPasswordInfoCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tPasswordInfoCodeFrame.SetBorder(18, 18, 18, 18);
        tPasswordInfoCodeFrame.SetSize(300, 46);
        tPasswordInfoCodeFrame.SetLocation(0, 0);
        tPasswordInfoCodeFrame.SetDepth(-3.0f);
        
        // This password is passed to authorization exactly as typed, with no length check here.
        mPasswordNameBox = tPasswordInfoCodeFrame.AddView<ZUITextField>("Password Code Name");
        mPasswordNameBox.AlignmentLeftCenter();
        mPasswordNameBox.AnchorLeftCenter();
        mPasswordNameBox.SetSize(270, 28);
        mPasswordNameBox.label.SetColor(0xFFFFFEE7);
        mPasswordNameBox.placeholder.SetColor(0xFFFFFEE7);
        mPasswordNameBox.SetLocation(10, 0);
        mPasswordNameBox.softwareKeyboardNoWait = true;
        mPasswordNameBox.SetDepth(-4.0f);
        mPasswordNameBox.placeholder.text = string.Empty;
        mPasswordNameBox.keyboardType = ZUITextField.ZUIKeyboardType.ASCIICapable;
		
        Texture2D tNext = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
        PN_Button tOKButton = tFrameView.AddView<PN_Button>("Code OK");
        tOKButton.depth = -12;
        tOKButton.SetOnClickDelegate(OnClicked);
        tOKButton.AlignmentRightTop();
        tOKButton.AnchorRightTop();
        tOKButton.SetLocation(-56, 307);
        tOKButton.SetTexture(tNext);
        tOKButton.SetBorder(49, 40, 26, 26);
        tOKButton.SetSize(190, 100);
        tOKButton.SetDepth(-12);
        // OnClicked maps the name "Code OK" to IE_NetInheritAPI.
        tOKButton.name = "Code OK";
        
        // OK display text
        ZUILabel tOKTag = PN_CommonUI.CreateNormalLabel(tOKButton, 32, PN_M_Label.Label("transfer_titleText"), "OK Label");
        tOKTag.AlignmentCenter();
        tOKTag.AnchorCenter();
        tOKTag.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tOKTag.SetDepth(-20);
    }

    /// <summary>
    /// Must be called once after the screen is created. Both sections attach to the dialog returned
    /// by CreateDialogView.
    /// </summary>
    public void Initialize()
    {
        ZUIInputManager.abort = false;

        ZUIScreen tPlayScreen = PN_SceneManager.GetPlayScreen();

        // ベースとなる土台
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        // 親画面と同じサイズに変更
        mRoot.SetSize(tPlayScreen.GetSize());
        mRoot.colorFill = false;
        mRoot.cameraDepth = 51.0f;
        mRoot.interaction.enabled = true;
        mRoot.interaction.throwToParent = false;

        // ベース
        ZUIImage tDialogBase = PN_CommonUI.CreateDialogView(mRoot, new Vector2(800, 446), PN_M_Label.Label("common_dataTransfer"), "CloseButton", OnClicked);

        MakeIssueIDView(tDialogBase);

        // Both separators sit at y 230, between the issue rows ending near 210 and the takeover
        // rows starting at 260.
        PN_CommonUI.CreateLine(tDialogBase, 512).SetLocation(-129, 230);
        PN_CommonUI.CreateLine(tDialogBase, 252).SetLocation(250, 230);

        MakeTakeoverView(tDialogBase);
    }
    #endregion

    #region event
    /// <summary>
    /// Views with any other name fall through and do nothing.
    /// </summary>
    private void OnClicked(ZUIPointer p)
    {
        if (p.name == "CloseButton") {
            mEnable = false;
        } else if (p.name == "OK") {
            // Issuing runs as a coroutine on this screen, so it belongs to this screen's lifetime.
            mRoot.StartCoroutine(IE_InputPassword());
        } else if(p.name == "Code OK") {
            // Takeover runs on the scene manager, so it is not tied to this screen. It ends in a
            // scene change.
            PN_SceneManager.GetInstance().StartCoroutine(IE_NetInheritAPI());   
        }
    }
    /// <summary>
    /// The steps stop at the first failure, and each error window is waited on until it closes. A
    /// new code and password are only reported as saved after both the create and the update
    /// requests succeed.
    /// </summary>
    private IEnumerator IE_InputPassword()
    {
        // Waits one frame before reading the field, so the text from the returning input is read
        // afterwards.
        yield return null;

        // 入力戻ってきたのでパスワード取得

        mPassword = mIdPasswordNameBox.text;
        // サーバに保存し直す
        // password must 6 ~ 12 chracters
        if (mPassword.Length < 6 || mPassword.Length > 12) {
            // This is reached when the length is outside 6–12 inclusive. For example, 5 or 13
            // characters land here, while 6 or 12 pass.
            PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
            // The loop that follows waits until the window has been destroyed, since a destroyed
            // Unity object compares equal to null.
            tErrorWindow.Initialize(-1009, string.Empty);
            while (tErrorWindow != null) yield return null;

            yield break;
        }

        PN_SollevikInheritCodeAPI tAPI = new PN_SollevikInheritCodeAPI();
        // The code is created with the validated password, and the result is polled below.
        tAPI.CreateWithPassword(mPassword);
        // Polls each frame until the request leaves Unknown or Doing; any other non-Error result
        // falls through as success.
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing) {
            yield return null;
        }
        // A failed create stops here with mTransferCode unchanged.
        if (tAPI.result == PN_SollevikResult.Error) {
            PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1011, string.Empty);
            while (tErrorWindow != null) yield return null;
            yield break;
        }
        // data.code is read only after a non-Error result.
        mTransferCode = tAPI.data.code;
        // A fresh API object is used for the second request, so its result starts again from the
        // first state.
        tAPI = new PN_SollevikInheritCodeAPI();
        // パスワード更新
        tAPI.UpdatePassword(mTransferCode, mPassword);
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing) {
            yield return null;
        }
        // Checked after UpdatePassword once the request has finished, like the create step.
        if (tAPI.result == PN_SollevikResult.Error) {
            // Error response
            PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
            // If the update fails, the new code is already stored in mTransferCode but the success
            // message and mEnable reset are skipped.
            tErrorWindow.Initialize(9999, string.Empty);
            while (tErrorWindow != null) yield return null;
            yield break;
        }

        // 保存後にダイアログを閉じる
        PN_UI_ErrorWindow tWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
        // This success message is shown after both requests succeed, and the dialog is flagged
        // closed only after it is dismissed.
        tWindow.Initialize(-1010, string.Empty);
        while (tWindow != null) yield return null;

        mEnable = false;
    }
    
    /// <summary>
    /// Takes the code and password as they stand in the two fields when the coroutine starts, then
    /// polls authorization until it finishes.
    /// </summary>
    private IEnumerator IE_NetInheritAPI()
    {
        // 引き継ぎコードで認証を試みる
        PN_SollevikAuthorizationAPI tAuthorizationAPI = new PN_SollevikAuthorizationAPI();
        tAuthorizationAPI.AuthorizeWithCode(mInviteNameBox.text, mPasswordNameBox.text);
        while(tAuthorizationAPI.result == PN_SollevikResult.Unknown || tAuthorizationAPI.result == PN_SollevikResult.Doing) {
            yield return null;
        }
        // After polling, results other than Succeed or Error do nothing and show no window.
        if(tAuthorizationAPI.result == PN_SollevikResult.Succeed) {
            // 認証完了
            PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1008, string.Empty);
            while (tErrorWindow != null) yield return null;

            // Remove all tutorial flags
            PN_TutorialManager.Instance.Reset();

            // 再起動
            PN_SoundADX.StopAll();
            // Tutorial flags are reset and all sound is stopped before switching to GameStart,
            // which only happens after the success window has closed.
            PN_SceneManager.ChangeScene(PN_SceneManager.SCENE.GameStart);

        } else if(tAuthorizationAPI.result == PN_SollevikResult.Error) {
            // 認証失敗
            PN_UI_ErrorWindow tErrorWindow = mRoot.AddView<PN_UI_ErrorWindow>("ErrorWindow");
            // On failure the coroutine just waits for this window to close. The fields keep what
            // was typed, so the user can retry.
            tErrorWindow.Initialize(-1002, string.Empty);

            while (tErrorWindow != null) yield return null;
        }
    }
    #endregion
}

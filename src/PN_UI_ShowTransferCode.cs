/*
 * Builds a full-screen dialog that shows a transfer code and password already issued elsewhere as
 * read-only text. It also offers an "OK" button that mails both values and a close button.
 * Initialize must be called after the screen is created. It stores the two strings first, because
 * the labels it builds and the later mail body both read them. Both buttons share OnClicked, which
 * tells them apart by their GameObject names. Closing only clears mEnable, and nothing in this
 * class removes the screen, so its owner has to watch that flag.
 */
using System.Collections;
using UnityEngine;

public class PN_UI_ShowTransferCode : ZUIScreen
{
    #region Variables
    private ZUIView mErrorWindowBase;

    private ZUIImage mFadePanel;

    private ZUITextField mInviteNameBox;

    private ZUITextField mPasswordNameBox;

    private string mPassword = string.Empty;

    /// <summary>
    /// This is filled only by Initialize, then shown in the code label and concatenated into the
    /// mail body.
    /// </summary>
    private string mTransferCode = string.Empty;

    /// <summary>
    /// Only the close button sets this to false. Nothing here destroys the screen.
    /// </summary>
    public bool mEnable = true;
    #endregion

    #region public method
    /// <summary>
    /// mRoot is this same screen, so the layout code below configures the root through it.
    /// </summary>
    private ZUIScreen mRoot { get { return this; } }

    /// <summary>
    /// tPassword and tTransferCode are displayed as given, with no length or format check.
    /// </summary>
    public void Initialize(string tTransferCode, string tPassword)
    {
        mTransferCode = tTransferCode;
        mPassword = tPassword;

        ZUIInputManager.abort = false;
        // 保存後に閉じるための親画面参照
        ZUIScreen tPlayScreen = PN_SceneManager.GetPlayScreen();
        // Font
        ZUIFont tFont = PN_Resources.Load("Fonts/", "PNFont_Seura", typeof(ZUIFont)) as ZUIFont;

        // ベースとなる土台
        mRoot.AlignmentCenter();
        mRoot.AnchorCenter();
        // 親画面と同じサイズに変更
        mRoot.SetSize(tPlayScreen.GetSize());
        mRoot.colorFill = false;
        mRoot.cameraDepth = 51.0f;
        mRoot.interaction.enabled = true;
        // Interaction is turned on and not thrown to the parent, so pointer input is kept at this
        // layer instead of being handed up.
        mRoot.interaction.throwToParent = false;

        // 以降はダイアログ型の表示

        // ベース
        ZUIImage tDialogBase = mRoot.AddView<ZUIImage>("bg");
        tDialogBase.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "base2", typeof(Texture2D)) as Texture2D);
        tDialogBase.AlignmentCenter();
        tDialogBase.AnchorCenter();
        
        // タイトル
        ZUILabel tTitle = tDialogBase.AddView<ZUILabel>("title");
        tTitle.AlignmentCenterTop();
        tTitle.AnchorCenterTop();
        tTitle.SetLocationY(17);
        tTitle.SetColor(0xFFFFF6DD);
        tTitle.SetEffectColor(0xFF38220C);
        tTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tTitle.SetFontSize(34);
        tTitle.SetText(PN_M_Label.Label("show_transfer_title"));
        
        // Close Button
        PN_Button tCloseButton = tDialogBase.AddView<PN_Button>("Close btn");
        tCloseButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "btn_close", typeof(Texture2D)) as Texture2D);
        tCloseButton.AlignmentRightTop();
        tCloseButton.AnchorCenterTop();
        // This shares OnClicked with the OK button; which branch runs depends on the name set
        // below.
        tCloseButton.SetOnClickDelegate(OnClicked);
        tCloseButton.SetLocation(-40, 0);
        // OnClicked tests for this exact name, not the "Close btn" view name given to AddView.
        tCloseButton.name = "CloseButton";
        // infoテキスト
        ZUILabel tInfoTitle = tDialogBase.AddView<ZUILabel>("InfoLabel");
        tInfoTitle.SetFontSize(26);
        tInfoTitle.SetColor(0xFF390B00);
        tInfoTitle.SetText(PN_M_Label.Label("transfer_codeText"));
        tInfoTitle.SetLocation(58, 80);
        tInfoTitle.SetFont(tFont);

        // 引き継ぎコード
        ZUIView tInfoFrame = tDialogBase.AddView<ZUILabel>("Invite Input View");
        tInfoFrame.AlignmentLeftTop();
        tInfoFrame.AnchorLeftTop();
        tInfoFrame.SetLocation(58, 108);
        tInfoFrame.SetSize(500, 50);

        ZUIImage tInviteCodeFrame = tInfoFrame.AddView<ZUIImage>("Invite Code Frame");
        tInviteCodeFrame.AlignmentLeftCenter();
        tInviteCodeFrame.AnchorLeftCenter();
        tInviteCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tInviteCodeFrame.SetBorder(18, 18, 18, 18);
        tInviteCodeFrame.SetSize(490, 46);
        tInviteCodeFrame.SetLocation(0, 0);
        tInviteCodeFrame.SetDepth(-3.0f);

        ZUILabel tInviteCodeName = tInviteCodeFrame.AddView<ZUILabel>("Invite Code Name");
        tInviteCodeName.AlignmentLeftCenter();
        tInviteCodeName.AnchorLeftCenter();
        tInviteCodeName.SetSize(460, 28);
        tInviteCodeName.SetColor(0xFFFFFEE7);
        tInviteCodeName.SetLocation(10, 0);
        tInviteCodeName.SetDepth(-4.0f);
        // The code is shown as a plain label, not a text field, so it cannot be edited here.
        tInviteCodeName.text = mTransferCode;
        tInviteCodeName.SetFont(tFont);

        // パスワードInfoテキスト
        ZUILabel tInfoPass = tDialogBase.AddView<ZUILabel>("tPassLabel");
        tInfoPass.SetFontSize(26);
        tInfoPass.SetColor(0xFF390B00);
        tInfoPass.SetText(PN_M_Label.Label("transfer_password"));
        tInfoPass.SetLocation(58, 174);
        tInfoPass.SetFont(tFont);


        // パスワード
        ZUIView tInfoPassFrame = tDialogBase.AddView<ZUILabel>("Password Input View");
        tInfoPassFrame.AlignmentLeftTop();
        tInfoPassFrame.AnchorLeftTop();
        tInfoPassFrame.SetLocation(58, 200);
        tInfoPassFrame.SetSize(500, 50);
        
        ZUIImage tInfoPassCodeFrame = tInfoPassFrame.AddView<ZUIImage>("Password Code Frame");
        tInfoPassCodeFrame.AlignmentLeftCenter();
        tInfoPassCodeFrame.AnchorLeftCenter();
        tInfoPassCodeFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "text_box", typeof(Texture2D)) as Texture2D);
        tInfoPassCodeFrame.SetBorder(18, 18, 18, 18);
        tInfoPassCodeFrame.SetSize(490, 46);
        tInfoPassCodeFrame.SetLocation(0, 0);
        tInfoPassCodeFrame.SetDepth(-3.0f);
        
        ZUILabel tInfoPassCodeName = tInfoPassCodeFrame.AddView<ZUILabel>("Password Code Name");
        tInfoPassCodeName.AlignmentLeftCenter();
        tInfoPassCodeName.AnchorLeftCenter();
        tInfoPassCodeName.SetSize(460, 28);
        tInfoPassCodeName.SetLocation(10, 0);
        tInfoPassCodeName.SetDepth(-4.0f);
        // The password appears in clear text, in the same layout as the code above.
        tInfoPassCodeName.text = mPassword;
        tInfoPassCodeName.SetFont(tFont);

        // 保存メール
        Texture2D tNext = PN_Resources.Load("TextureNew/00.common/UI/btn/", "btn_decision_sss", typeof(Texture2D)) as Texture2D;
        PN_Button tOKButton = tDialogBase.AddView<PN_Button>("OK");
        // The depth is set both through the field and through SetDepth(-12) further down.
        tOKButton.depth = -12;
        tOKButton.SetOnClickDelegate(OnClicked);
        tOKButton.AlignmentRightTop();
        tOKButton.AnchorRightTop();
        tOKButton.SetLocation(-56, 176);
        tOKButton.SetTexture(tNext);
        tOKButton.SetBorder(49, 40, 26, 26);
        tOKButton.SetSize(190, 84);
        tOKButton.SetDepth(-12);
        // Naming this "OK" routes its clicks to the mail branch of OnClicked.
        tOKButton.name = "OK";

        // OK display text
        ZUILabel tOKTag = tOKButton.AddView<ZUILabel>("OK Label");
        tOKTag.AlignmentCenter();
        tOKTag.AnchorCenter();
        tOKTag.SetText(PN_M_Label.Label("show_transfer_saveMail"));
        tOKTag.SetShadowOffset(1, 1);
        tOKTag.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tOKTag.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
        tOKTag.SetColor(0xFFFFFEE7);
        tOKTag.SetEffectColor(0xFF390B00);
        tOKTag.SetDepth(-20);

        // テキストフレーム
        ZUIImage tTextFrame = tDialogBase.AddView<ZUIImage>("Text Frame");
        tTextFrame.AlignmentCenterTop();
        tTextFrame.AnchorCenterTop();
        tTextFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "info_base", typeof(Texture2D)) as Texture2D);
        tTextFrame.SetSize(704, 166);
        tTextFrame.SetBorder(30, 30, 30, 30);
        tTextFrame.SetLocationY(270);

        // スクロールビュー的な何か
        ZUIScrollView tScrollView = tTextFrame.AddView<ZUIScrollView>("Scroll View");
        tScrollView.AlignmentCenterTop();
        tScrollView.AnchorCenterTop();
        // The size is derived from the 704x166 frame, so the scroll view is 664x160 with 20 px
        // free on each side.
        tScrollView.SetSize(tTextFrame.size.x - 40, tTextFrame.size.y - 6);
        tScrollView.SetLocation(0, 3);
        // The content starts 0 tall, and its height is only fixed at the end, once the text has
        // been laid out.
        tScrollView.contentView.SetSize(tScrollView.size.x, 0);
        tScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
        tScrollView.SetClipSoftness(0, 16);

        // 説明文
        ZUILabel tInfoLabel = tScrollView.contentView.AddView<ZUILabel>("Info Text");
        tInfoLabel.AlignmentCenterTop();
        tInfoLabel.AnchorCenterTop();
        // Text wraps at 664 - 20 = 644 px inside the scroll content.
        tInfoLabel.SetLineWidth(tScrollView.size.x - 20);
        tInfoLabel.SetColor(0xFF390B00);
        tInfoLabel.SetLocation(0, 10);
        tInfoLabel.SetText(PN_M_Label.Label("show_transfer_attention"));
        tInfoLabel.SetFont(tFont);

        // This has to come after SetText so size.y reflects the wrapped text. For a 300 px label,
        // content is 310, covering the label's 10 px top offset.
        tScrollView.contentView.SetSizeY(tInfoLabel.size.y + 10);
    }
    #endregion

    #region event
    /// <summary>
    /// Clicks from views named anything other than these two are ignored.
    /// </summary>
    private void OnClicked(ZUIPointer p)
    {
        if (p.name == "CloseButton") {
            mEnable = false;
        } else if (p.name == "OK") {
			// The recipient is empty. The body is label, code, label, password, joined with no
			// separators.
			PN_CommonUtility.SendMail("", PN_M_Label.Label("show_transfer_mail_title"), PN_M_Label.Label("show_transfer_mail_code")+mTransferCode+PN_M_Label.Label("show_transfer_mail_pass")+mPassword);
        }
    }

    private IEnumerator IE_InputPassword()
    {
        yield return null;
    }
    #endregion
}

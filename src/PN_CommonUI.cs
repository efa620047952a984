/*
 * Static helpers that add preset UI pieces to a parent view and return them for further setup.
 * They cover title labels, dialog panels with an optional dimming mask and close button, three
 * button styles, several label styles, a dotted line, a rounded text frame, a sprite animation and
 * a number badge. Each helper creates its child through AddView under the given name and then
 * applies fixed textures, borders, colors and sizes. The button overloads without a title pass
 * null, which skips the label; a title label becomes a child of the button.
 */
using UnityEngine;

/// <summary>
/// 小物UI作る専用の箱
/// </summary>
public class PN_CommonUI
{
    /// <summary>
    /// タイトルのラベルを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tTitle"></param>
    /// <returns></returns>
    public static ZUILabel CreateTitleLabel(ZUIView tBaseView, string tTitle)
    {
        ZUILabel tLabel = tBaseView.AddView<ZUILabel>("title");

        tLabel.AlignmentCenterTop();
        tLabel.AnchorCenterTop();

        // Anchored to the parent's top center, the label is moved 17 units on Y from that point.
        tLabel.SetLocationY(17);
        tLabel.SetColor(0xFFFFF6DD);
        tLabel.SetEffectColor(0xFF38220C);

        tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tLabel.SetFontSize(28);
        tLabel.SetShadowScale(2, 2);

        tLabel.SetText(tTitle);

        return tLabel;
    }

    /// <summary>
    /// ダイアログの親を作る
    /// </summary>
    /// <param name="tParent"></param>
    /// <param name="tSize"></param>
    /// <param name="tTitle"></param>
    /// <param name="tBtnID"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static ZUIImage CreateDialogView(ZUIView tParent, Vector2 tSize, string tTitle, string tBtnID, ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        // Shortcut that always adds the dimming mask.
        return CreateDialogView(tParent, tSize, tTitle, tBtnID, tOnClickDelegate, true);
    }

    /// <summary>
    /// ダイアログの親を作る
    /// </summary>
    /// <param name="tParent"></param>
    /// <param name="tSize"></param>
    /// <param name="tTitle"></param>
    /// <param name="tBtnID"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <param name="tMask"></param>
    /// <returns></returns>
    public static ZUIImage CreateDialogView(ZUIView tParent, Vector2 tSize, string tTitle, string tBtnID, ZUIInteraction.OnClickDelegate tOnClickDelegate, bool tMask)
    {
        if (tMask)
        {
            //スクリーンを暗くするやつ
            ZUIScreen tPlayScreen = PN_SceneManager.GetPlayScreen();
            // The mask is added to tParent but sized from the play screen, times 1.5, so a
            // 640x1136 screen gives a 960x1704 mask.
            ZUIButton tMaskView = tParent.AddView<ZUIButton>("Dialog Mask View");

            tMaskView.AlignmentCenter();
            tMaskView.AnchorCenter();

            tMaskView.SetSize(tPlayScreen.size * 1.5f);
            tMaskView.SetColor(0x99000000);

            // The mask and the dialog use adjacent depths, -500 and -501, so their drawing order
            // depends on how ZUI compares these values.
            tMaskView.depth = -500f;
        }

        //Widgetパーツ作る
        ZUIImage tDialogView = tParent.AddView<ZUIImage>("Dialog View");
        tDialogView.AlignmentCenter();
        tDialogView.AnchorCenter();
        tDialogView.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/dialog/", "dialog"));
        tDialogView.SetBorder(120 ,120, 120, 120);
        tDialogView.SetSize(tSize);
        tDialogView.depth = -501f;

        // The title is a child of the dialog, so it follows the dialog's position and top edge.
        CreateTitleLabel(tDialogView, tTitle);

        // A null delegate means no close button is made, and tBtnID is then unused.
        if (tOnClickDelegate != null)
        {
            //×ボタン確認
            PN_Button tCloseButton = tDialogView.AddView<PN_Button>("Close btn");
            tCloseButton.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/","btn_close" ,typeof(Texture2D)) as Texture2D);
            tCloseButton.AlignmentRightTop();
            tCloseButton.AnchorCenterTop();
            tCloseButton.SetOnClickDelegate(tOnClickDelegate);
            tCloseButton.SetLocation(-10, -20);
            // tBtnID is used both as the object name and as the identity, so handlers receive the
            // id the caller chose.
            tCloseButton.name = tBtnID;
            tCloseButton.identity = tBtnID;
            tCloseButton.se = PN_SoundADX.Cancel;
            // Enlarges the collider to 1.4 times its size, widening the tap area beyond the
            // visible button.
            tCloseButton.SetColliderScale(1.4f);
        }

        return tDialogView;
    }

    #region ボタン作るやつ

    /// <summary>
    /// 標準ボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateDefaultButton(ZUIView tBaseView, string tName, ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        // Passes a null title, which skips the label.
        return CreateDefaultButton(tBaseView, tName, null, tOnClickDelegate);
    }

    /// <summary>
    /// 標準ボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tTitle"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateDefaultButton(ZUIView tBaseView, string tName,string tTitle , ZUIInteraction.OnClickDelegate tOnClickDelegate)
    { 
        Texture2D tButtonSprite = PN_Resources.Load("TextureNew/00.common/UI/btn/",
                                            "btn_default_sss",
                                            typeof(Texture2D)) as Texture2D;

        PN_Button tButton = tBaseView.AddView<PN_Button>(tName);

        tButton.SetOnClickDelegate(tOnClickDelegate);
        tButton.SetTexture(tButtonSprite);//ここから
        // Default and decision buttons use borders 40, 40, 25, 31, while the orange button uses 36
        // on every side.
        tButton.SetBorder(40, 40, 25, 31);

        if (tTitle != null)
        {
            // The label is named after the button, so a button "OK" gets a child label "OK_Title"
            // at size 24.
            CreateNormalLabel(tButton, 24, tTitle, tName + "_Title");
        }

        return tButton;
    }

    /// <summary>
    /// Orangeボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateOrangeButton(ZUIView tBaseView, string tName, ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        return CreateOrangeButton(tBaseView, tName, null, tOnClickDelegate);
    }

    /// <summary>
    /// Orangeボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tTitle"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateOrangeButton(ZUIView tBaseView, string tName,string tTitle , ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        Texture2D tSpriteBackGround = PN_Resources.Load("TextureNew/00.common/UI/btn/",
                                            "btn_orange_sss",
                                            typeof(Texture2D)) as Texture2D;

        PN_Button tButton = tBaseView.AddView<PN_Button>(tName);

        tButton.SetOnClickDelegate(tOnClickDelegate);
        tButton.SetTexture(tSpriteBackGround);
        tButton.SetBorder(36, 36, 36, 36);

        if (tTitle != null)
        {
            CreateNormalLabel(tButton, 24, tTitle, tName + "_Title");
        }

        return tButton;
    }


    /// <summary>
    /// 決定ボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateDecisionButton(ZUIView tBaseView, string tName, ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        return CreateDecisionButton(tBaseView, tName, null, tOnClickDelegate);
    }

    /// <summary>
    /// 決定ボタンを作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tName"></param>
    /// <param name="tTitle"></param>
    /// <param name="tOnClickDelegate"></param>
    /// <returns></returns>
    public static PN_Button CreateDecisionButton(ZUIView tBaseView, string tName,string tTitle , ZUIInteraction.OnClickDelegate tOnClickDelegate)
    {
        Texture2D tSpriteBackGround = PN_Resources.Load("TextureNew/00.common/UI/btn/",
                                            "btn_decision_sss",
                                            typeof(Texture2D)) as Texture2D;

        PN_Button tButton = tBaseView.AddView<PN_Button>(tName);

        tButton.SetOnClickDelegate(tOnClickDelegate);
        tButton.SetTexture(tSpriteBackGround);
        tButton.SetBorder(40, 40, 25, 31);

        if (tTitle != null)
        {
            ZUILabel tLabel = CreateNormalLabel(tButton, 24, tTitle, tName + "_Title");
            // Decision titles replace the outline color 0xFF390B00 that CreateNormalLabel sets.
            tLabel.SetEffectColor(0xFF334E03);
        }

        return tButton;
    }
    #endregion
    #region Label作るやつ

    /// <summary>
    /// ラベル　標準のパラメータを設定してくれる
    /// </summary>
    /// <param name="tLabel"></param>
    /// <param name="tSize"></param>
    public static void SetNormalLabel(ZUILabel tLabel, int tSize)
    {
        // Applies the same font styling as CreateNormalLabel to an existing label without touching
        // its alignment, anchor or text.
        tLabel.SetFontSize(tSize);
        tLabel.SetColor(0xFFFFFEE7);
        tLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tLabel.SetEffectColor(0xFF390B00);
        tLabel.SetShadowScale(2, 2);
    }

    /// <summary>
    /// 標準ラベルを作る
    /// 「』」で改行
    /// 「$」で半角スペース追加
    /// </summary>
    /// <returns></returns>
    public static ZUILabel CreateNormalLabel(ZUIView tBaseView, int tSize, string tText, string tName)
    {

        ZUILabel tNormalLabel = tBaseView.AddView<ZUILabel>(tName);

        tNormalLabel.AlignmentCenter();
        tNormalLabel.AnchorCenter();
        tNormalLabel.SetFontSize(tSize);
        // Text is set before colors and effects; the resulting style matches SetNormalLabel.
        tNormalLabel.SetText(tText);

        tNormalLabel.SetColor(0xFFFFFEE7);
        tNormalLabel.SetEffectColor(0xFF390B00);

        tNormalLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tNormalLabel.SetShadowScale(2, 2);

        return tNormalLabel;
    }

    /// <summary>
    /// ラベル　数字用
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tSize"></param>
    /// <param name="tText"></param>
    /// <param name="tName"></param>
    /// <returns></returns>
    public static PN_NumLabel CreateNumLabel(ZUIView tBaseView, int tSize, string tText, string tName)
    {

        // Unlike CreateNormalLabel, the text goes through SetNumText and only after all styling is
        // applied.
        PN_NumLabel tNormalLabel = tBaseView.AddView<PN_NumLabel>(tName);

        tNormalLabel.AlignmentCenter();
        tNormalLabel.AnchorCenter();
        tNormalLabel.SetFontSize(tSize);

        tNormalLabel.SetColor(0xFFFFFEE7);
        tNormalLabel.SetEffectColor(0xFF390B00);

        tNormalLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tNormalLabel.SetShadowScale(2, 2);

        tNormalLabel.SetNumText(tText);

        return tNormalLabel;
    }

    /// <summary>
    /// ラベル　数字用　作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tSize"></param>
    /// <param name="tText"></param>
    /// <param name="tName"></param>
    /// <param name="tDelIndex"></param>
    /// <returns></returns>
    public static PN_NumLabel CreateNumLabel(ZUIView tBaseView, int tSize, string tText, string tName, int tDelIndex)
    {

        PN_NumLabel tNormalLabel = tBaseView.AddView<PN_NumLabel>(tName);

        tNormalLabel.AlignmentCenter();
        tNormalLabel.AnchorCenter();

        tNormalLabel.SetFontSize(tSize);

        tNormalLabel.SetColor(0xFFFFFEE7);
        tNormalLabel.SetEffectColor(0xFF390B00);

        tNormalLabel.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
        tNormalLabel.SetShadowScale(2, 2);

        // tDelIndex is passed straight to SetNumText, the only difference from the overload above.
        tNormalLabel.SetNumText(tText, tDelIndex);

        return tNormalLabel;
    }

    /// <summary>
    /// ラベル　メッセージ用　作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tSize"></param>
    /// <param name="tText"></param>
    /// <param name="tName"></param>
    /// <returns></returns>
    public static ZUILabel CreateMessageLabel(ZUIView tBaseView, int tSize, string tText, string tName)
    {
        ZUILabel tNormalLabel = tBaseView.AddView<ZUILabel>(tName);

        tNormalLabel.AlignmentCenter();
        tNormalLabel.AnchorCenter();
        tNormalLabel.SetFontSize(tSize);

        // The fill is 0xFF390B00, the color other labels use for their outline, and no effect is
        // drawn.
        tNormalLabel.SetColor(0xFF390B00);
        tNormalLabel.SetEffectType(ZUIRenderer.ZUIEffectType.None);

        tNormalLabel.SetText(tText);

        return tNormalLabel;
    }

    #endregion
    #region ドットで埋め込んだラインの作り方

    /// <summary>
    /// 赤線を作る
    /// </summary>
    /// <param name="tBaseView"></param>
    /// <param name="tSizeW"></param>
    /// <returns></returns>
    public static ZUIImage CreateLine(ZUIView tBaseView, float tSizeW)
    {
        ZUIImage tLineImage = tBaseView.AddView<ZUIImage>("Line");
        tLineImage.AlignmentCenterTop();
        tLineImage.AnchorCenterTop();
        tLineImage.SetTexture(PN_Resources.LoadTexture("TextureNew/00.common/UI/scrooll_list_set/", "line_dot"));
        // The region width equals tSizeW and its height is the image's current height; the view
        // width is then set to match.
        tLineImage.SetRegion(0, 0, tSizeW, tLineImage.size.y);
        tLineImage.SetSizeX(tSizeW);

        return tLineImage;
    }

    #endregion
    #region テキストフレーム

    /// <summary>
    /// 角丸のテキストフレーム
    /// </summary>
    public static ZUIImage CreateTextFrame(ZUIView tBaseView, Vector2 tPos, Vector2 tSize, float tDepth)
    {
        ZUIImage tFrame = tBaseView.AddView<ZUIImage>("TextFrame");
        tFrame.AlignmentCenterTop();
        tFrame.AnchorCenterTop();
        // tPos is measured from the parent's top center because of the anchor and alignment set
        // above.
        tFrame.SetLocation(tPos);
        tFrame.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/dialog/", "txt_frame", typeof(Texture2D)) as Texture2D);
        tFrame.SetDepth(tDepth);
        // A 20-unit border on every side is set before SetSize applies tSize.
        tFrame.SetBorder(20, 20, 20, 20);
        tFrame.SetSize(tSize);

        return tFrame;
    }
    #endregion

    #region Spriteアニメンションを作る
    /// <summary>
    /// Spriteアニメを作る
    /// </summary>
    /// <param name="tParent"></param>
    /// <param name="tAnim"></param>
    /// <param name="tLoop"></param>
    /// <returns></returns>
    public static SsSprite AddSprite(ZUIView tParent, SsAnimation tAnim, int tLoop)
    {
        // The component goes on the parent's own GameObject, so two calls on one view add two
        // SsSprite components.
        SsSprite tSprite = tParent.gameObject.AddComponent<SsSprite>();
        tSprite.Animation = tAnim;
        tSprite.PlayAtStart = true;
        // tLoop is passed to PlayCount unchanged.
        tSprite.PlayCount = tLoop;
        tSprite.Play();

        return tSprite;
    }

    #endregion

    #region ナンバーバッジを作る
    public static ZUIImage CreateBadge(ZUIView tView, int nNum)
    {
        // One atlas supplies both the "back" badge image and the digit images.
        ZUIAtlas tBadgeSprite = PN_Resources.Load("TextureNew/00.common/UI/text/number_badge/badge_count_atlas", typeof(ZUIAtlas)) as ZUIAtlas;

        ZUIImage tBadgeView = tView.AddView<ZUIImage>("Badge View");
        // The badge is right-top aligned and anchored to the parent's right center.
        tBadgeView.SetAtlas(tBadgeSprite, "back", true);
        tBadgeView.AlignmentRightTop();
        tBadgeView.AnchorRightCenter();

        //数字
        ZUINumber tCounter = tBadgeView.AddView<ZUINumber>("Badge Counter");
        tCounter.SetAtlas(tBadgeSprite);
        tCounter.AlignmentCenter();
        tCounter.AnchorCenter();
        // The counter is centered on the badge with no offset.
        tCounter.SetLocation(0F, 0F);

        tCounter.SetNumber(nNum);

        return tBadgeView;
    }
    #endregion
}

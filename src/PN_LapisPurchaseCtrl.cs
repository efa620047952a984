/*
 * Drives the lapis shop screen from server checks through to purchase. Construction starts a chain
 * of coroutines: the age-verification lookup, then a registration step when no record comes back,
 * then the product-list fetch. Only a successful fetch builds the scroll view, with one clickable
 * card per product. Each network step polls its API object while a loading icon is shown and
 * ZUIInputManager.abort is held true; on failure it shows an error window and then either retries
 * or calls PN_Network.Reboot, depending on PN_Network.errorActionType. A card click finds the
 * product by its id and runs the purchase, which also sends the campaign bonus when a lapis
 * increase campaign is active.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ラピス購入画面制御.
/// </summary>
public class PN_LapisPurchaseCtrl
{
    //! テクスチャパス
    private const string mPath = "Textures/_Scene_10_Shop/Shop/";

    //! product一覧情報
    private PN_SollevikProductData[] mProductDatas;

    //! root
    private ZUIView mRoot;

    //! コンテンツView
    private ZUIScrollView mDeckScrollView;

    //! ショップ情報.
    private PN_NetShopData mShopData;

    /// <summary>
    /// 初期処理.
    /// </summary>
    /// <param name="tShopData">ショップ.</param>
    /// <param name="tRoot">フレーム</param>
    public PN_LapisPurchaseCtrl(PN_NetShopData tShopData, ZUIView tRoot)
    {
        // A null root returns before any field is set or request is started, so the object does
        // nothing.
        if (tRoot == null)
        {
            return;
        }
        mRoot = tRoot;
        mShopData = tShopData;
        // The constructor returns before any request completes; all later work happens frame by
        // frame in the started coroutine chain.
        PN_SceneManager.GetInstance().StartCoroutine(IE_GetAgeVerification());
    }

    /// <summary>
    /// Looks up the stored age-verification record. Success with data goes straight to the product
    /// list; success with null data is treated as not yet registered, so registration runs first.
    /// Because the method is virtual, a subclass can replace this whole first step.
    /// </summary>
    protected virtual IEnumerator IE_GetAgeVerification()
    {
        PN_SollevikAgeVerificationAPI tAPI = new PN_SollevikAgeVerificationAPI();
        tAPI.Verify();

        // The abort flag and the loading icon cover exactly the wait and are reset before any
        // branch runs, including the error path.
        ZUIInputManager.abort = true;
        PN_UI_NetworkLoadingIcon.Show();
        // Unknown and Doing both count as in flight; any other result ends the wait.
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
        {
            yield return null;
        }
        PN_UI_NetworkLoadingIcon.Hide();
        ZUIInputManager.abort = false;

        if (tAPI.result == PN_SollevikResult.Succeed)
        {
            if (tAPI.data == null)
            {
                PN_SceneManager.GetInstance().StartCoroutine(IE_RegisterAgeVerification());
            }
            else
            {
                PN_SceneManager.GetInstance().StartCoroutine(IE_GetSollevikProductList());
            }
        }
        else
        {
            // The error window goes on the play screen, not on mRoot, and carries the API error
            // code as text.
            PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1140, string.Empty, string.Empty, tAPI.errorCode.ToString());
            // This coroutine stays here until the window is closed and its reference compares
            // equal to null; only then is the retry-or-reboot choice read.
            while (tErrorWindow != null)
            {
                yield return null;
            }

            // Other1 retries from the verification lookup in a fresh coroutine and this one ends;
            // any other action type calls PN_Network.Reboot instead.
            if (PN_Network.errorActionType == eErrorActionType.Other1)
            {
                PN_SceneManager.GetInstance().StartCoroutine(IE_GetAgeVerification());
            }
            else
            {
                PN_Network.Reboot();
            }
        }
        yield break;
    }

    /// <summary>
    /// Registers the age-verification record with a fixed argument and, on success, continues to
    /// the product list. An Other1 failure restarts at IE_GetAgeVerification rather than repeating
    /// registration, so a retry looks the record up again first.
    /// </summary>
    private IEnumerator IE_RegisterAgeVerification()
    {
        PN_SollevikAgeVerificationAPI tAPI = new PN_SollevikAgeVerificationAPI();
        tAPI.Register("1986-03");

        ZUIInputManager.abort = true;
        PN_UI_NetworkLoadingIcon.Show();
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
        {
            yield return null;
        }
        PN_UI_NetworkLoadingIcon.Hide();
        ZUIInputManager.abort = false;

        if (tAPI.result == PN_SollevikResult.Succeed)
        {
            PN_SceneManager.GetInstance().StartCoroutine(IE_GetSollevikProductList());
        }
        else
        {
            PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1140, string.Empty, string.Empty, tAPI.errorCode.ToString());
            while (tErrorWindow != null)
            {
                yield return null;
            }

            if (PN_Network.errorActionType == eErrorActionType.Other1)
            {
                PN_SceneManager.GetInstance().StartCoroutine(IE_GetAgeVerification());
            }
            else
            {
                PN_Network.Reboot();
            }
        }
        yield break;
    }

    /// <summary>
    /// Product情報取得.
    /// </summary>
    private IEnumerator IE_GetSollevikProductList()
    {
        // Fetches the product list. On success the list is stored and the cards are built; an
        // Other1 failure retries this same fetch rather than going back to verification.
        PN_SollevikPurchaseAPI tAPI = new PN_SollevikPurchaseAPI();
        tAPI.GetProductList();

        PN_UI_NetworkLoadingIcon.Show();
        ZUIInputManager.abort = true;
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
        {
            yield return null;
        }
        PN_UI_NetworkLoadingIcon.Hide();
        ZUIInputManager.abort = false;

        if (tAPI.result == PN_SollevikResult.Succeed)
        {
            // The returned array is kept as is; its length fixes both the content width and the
            // number of cards.
            mProductDatas = tAPI.list;
            MakeScrollView();
        }
        else
        {
            PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1140, string.Empty, string.Empty, tAPI.errorCode.ToString());
            while (tErrorWindow != null)
            {
                yield return null;
            }

            if (PN_Network.errorActionType == eErrorActionType.Other1)
            {
                PN_SceneManager.GetInstance().StartCoroutine(IE_GetSollevikProductList());
            }
            else
            {
                PN_Network.Reboot();
            }
        }
        yield break;
    }

    /// <summary>
    /// Linear search of the lapis master list for the first row whose product_id equals the given
    /// id. It returns null when none matches, which MakeItemView treats as icon 0.
    /// </summary>
    private PN_M_Lapis GetLapisData(string tProductId)
    {
        PN_M_Lapis[] tLapisListData = PN_M_Lapis.list.ToArray();
        foreach (PN_M_Lapis tLapisData in tLapisListData)
        {
            if (tLapisData.product_id != tProductId)
            {
                continue;
            }
            return tLapisData;
        }
        return null;
    }

    /// <summary>
    /// ScrollView作成.
    /// </summary>
    private bool MakeScrollView()
    {
        // Either guard returns false before any view is added, so no scroll view exists without
        // both a product list and a root.
        if (mProductDatas == null)
        {
            return false;
        }
        if (mRoot == null)
        {
            return false;
        }

        //スクロールビュー設定
        mDeckScrollView = mRoot.AddView<ZUIScrollView>("DeckScrollView");
        mDeckScrollView.AlignmentCenterTop();
        mDeckScrollView.AnchorCenterTop();
        mDeckScrollView.SetSize(mRoot.size.x, 370);
        mDeckScrollView.SetLocation(0, 147);
        mDeckScrollView.SetScalingEnabled(false);
        mDeckScrollView.SetBounces(true);
        mDeckScrollView.SetClipType(ZUIScreen.ZUIClipType.Soft);
        mDeckScrollView.SetClipSoftness(0.0f, 16.0f);
        mDeckScrollView.SetMargin(0, 0, 0, 0);
        mDeckScrollView.SetOnActionDelegate(null);
        mDeckScrollView.scrollBarIV.visible = false;
        // Content width is a 17-pixel left margin plus 259 per card, matching the x positions set
        // in MakeScrollContents. For 3 products it is 17 + 3 × 259 = 794; the last card starts at
        // 535 and, being 248 wide, ends at 783, leaving the same 11-pixel gap that separates the
        // cards.
        mDeckScrollView.contentView.SetSize(17 + 259 * mProductDatas.Length, 370);

        // The background texture is loaded once and shared by every card; if it fails to load,
        // every MakeScrollContents call returns false and the list stays empty.
        Texture2D tShopBaseTexture = PN_Resources.Load(mPath + "shop_list", typeof(Texture2D)) as Texture2D;

        //表示
        int tIndex = 0;
        int tMax = mProductDatas.Length;
        for (; tIndex < tMax; tIndex++)
        {
            MakeScrollContents(tIndex, mProductDatas[tIndex], tShopBaseTexture);
        }
        return true;
    }

    /// <summary>
    /// ScrollView用データ作成.
    /// </summary>
    /// <param name="_tIndex">インデックス.</param>
    /// <param name="_tProductData">elem.</param>
    /// <param name="tShopBaseTexture">背景テクスチャ.</param>
    private bool MakeScrollContents(int _tIndex, PN_SollevikProductData _tProductData, Texture2D tShopBaseTexture)
    {
        // A null product or texture skips just that card. Positions come from the index, so its
        // slot stays blank instead of the later cards moving left.
        if (_tProductData == null)
        {
            return false;
        }
        if (tShopBaseTexture == null)
        {
            return false;
        }

        ZUIView tDeckView = mDeckScrollView.contentView.AddView<ZUIView>("DeckView_" + _tIndex);
        tDeckView.AlignmentLeftCenter();
        tDeckView.AnchorLeftCenter();
        tDeckView.SetSize(248, 294);
        tDeckView.SetLocation(17 + 259 * _tIndex, 16);

        // The card itself is the button, and its identity is set to the product id, which OnClick
        // later matches against mProductDatas.
        PN_Button tShopItemBase = tDeckView.AddView<PN_Button>();
        tShopItemBase.depth = tDeckView.GetDepth();
        tShopItemBase.SetOnClickDelegate(OnClick);
        tShopItemBase.name = "DeckImage_" + _tIndex;
        tShopItemBase.AlignmentLeftTop();
        tShopItemBase.AnchorLeftTop();
        tShopItemBase.SetSize(248, 294);
        tShopItemBase.SetLocation(0, 0);
        tShopItemBase.SetTexture(tShopBaseTexture);
        tShopItemBase.SetCancelBySlide(true);
        tShopItemBase.SetIdentity(_tProductData.productId);
        Debug.Log("_tProductData.productId = " + _tProductData.productId);
        tShopItemBase.se = PN_SoundADX.OK;
        tShopItemBase.SetColliderScale(1.05f, 1.1f);

        MakeItemView(tShopItemBase, _tProductData);
        return true;
    }


    /// <summary>
    /// Starts a purchase for the first product whose productId equals the clicked card's identity.
    /// No match does nothing, and the break keeps a duplicated id from starting two purchases.
    /// </summary>
    private void OnClick(ZUIPointer p)
    {
        Debug.Log("p.identity = " + p.identity);
        foreach (PN_SollevikProductData elem in mProductDatas)
        {
            if (elem.productId != p.identity)
            {
                continue;
            }

            // The purchase runs on mRoot's coroutine runner, whereas the loading chain runs on the
            // scene manager.
            mRoot.StartCoroutine(IE_Purchase(elem));
            break;
        }
    }

    /// <summary>
    /// 商品アイテム表示系の生成.
    /// </summary>
    /// <param name="tDeckView">構成要素の親になるView</param>
    private bool MakeItemView(ZUIView tDeckView, PN_SollevikProductData tData)
    {
        if (tDeckView == null || tData == null)
        {
            return false;
        }

        string[] tIconAnimationPath = new string[] {
            "lapis_r1_ssa",
            "lapis_r2_ssa",
            "lapis_r3_ssa",
            "lapis_r4_ssa",
            "lapis_r5_ssa",
            "lapis_r6_ssa",
        };

        var tLabel = PN_CommonUI.CreateNormalLabel(tDeckView, 24, tData.name, "TitleLabel");
        tLabel.AlignmentCenterTop();
        tLabel.AnchorCenterTop();
        tLabel.text = tData.name;
        tLabel.SetLocationY(18);
        tLabel.SetDepth(-20);
        // Holds the base currency count; only the campaign branch changes it before it is shown.
        int tNum = tData.currency;

        //ラピス増量キャンペーン
        if (mShopData.IsLapisCampaignValid())
        {
            PN_NetReaqlMoneyIncreaseCampaignData tCampaginData = mShopData.CurrentCampaignData();

            // The campaign rate is a percentage of the base amount: the badge shows the rate minus
            // 100, and the count is scaled by rate / 100 and then truncated. For example, currency
            // 7 at rate 150 gives 10 (from 10.5) with a 50% badge.
            int tRate = tCampaginData.incremental_rate - 100;
            //ラピスの数
            tNum = (int)(tNum * tCampaginData.incremental_rate / 100f);

            ZUIImage tSaleImageView = tDeckView.AddView<ZUIImage>("ItemImage");
            tSaleImageView.AlignmentCenterTop();
            tSaleImageView.AnchorCenterTop();
            tSaleImageView.SetLocation(-80, 64);
            tSaleImageView.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/lapis/", "sale_badge", typeof(Texture2D)) as Texture2D);
            tSaleImageView.SetDepth(-20);

            ZUILabel tBadgeLabelUp = tSaleImageView.AddView<ZUILabel>("Label1");
            tBadgeLabelUp.AlignmentCenter();
            tBadgeLabelUp.AnchorCenter();
            tBadgeLabelUp.SetDepth(-20);
            tBadgeLabelUp.SetLocationY(-15);
            tBadgeLabelUp.SetFontSize(30);
            tBadgeLabelUp.SetColor(0xfffffee7);
            tBadgeLabelUp.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
            tBadgeLabelUp.SetText(tRate.ToString() + "%");

            ZUILabel tBadgeLabelDown = tSaleImageView.AddView<ZUILabel>("Label2");
            tBadgeLabelDown.AlignmentCenter();
            tBadgeLabelDown.AnchorCenter();
            tBadgeLabelDown.SetLocationY(15);
            tBadgeLabelDown.SetDepth(-20);
            tBadgeLabelDown.SetText("お得");
            tBadgeLabelDown.SetColor(0xfffffee7);
            tBadgeLabelDown.SetEffectType(ZUIRenderer.ZUIEffectType.Outline);
        }

        // Shows the count after any campaign scaling, so a campaign card shows the increased
        // amount.
        ZUILabel tNumLabel = PN_CommonUI.CreateNormalLabel(tDeckView, 32, tNum + "個", "NumLabel");
        tNumLabel.AlignmentCenterTop();
        tNumLabel.AnchorCenterTop();
        tNumLabel.SetColor(0xffffb920);
        tNumLabel.SetLocationY(48);
        tNumLabel.SetDepth(-25);

        PN_NumLabel tPriceLabel = tDeckView.AddView<PN_NumLabel>("PriceLabel");
        tPriceLabel.AlignmentCenterTop();
        tPriceLabel.AnchorCenterTop();
        tPriceLabel.SetFontSize(36);
        // The price text gets a yen sign; IE_Purchase reports the same payment value in JPY.
        tPriceLabel.SetNumText("￥" + tData.payment, 1);
        tPriceLabel.effectType = ZUIRenderer.ZUIEffectType.StrongOutline;
        tPriceLabel.SetColor(0xff8fee4b);
        tPriceLabel.SetEffectColor(0xff175716);
        tPriceLabel.SetShadowScale(2, 2);
        tPriceLabel.SetLocationY(243);
        tPriceLabel.SetDepth(-25);

        // No master row keeps icon 0, and a display_texture of 6 or more also falls back to 0; for
        // example, 3 selects lapis_r4_ssa.
        PN_M_Lapis tLapisData = GetLapisData(tData.productId);
        int tIconType = 0;
        if (tLapisData != null)
        {
            tIconType = tLapisData.display_texture;
            if (tIconType >= tIconAnimationPath.Length)
            {
                tIconType = 0;
            }
        }
        SsAnimation tAnimation = PN_Resources.Load("Animation/UI/Lapis", tIconAnimationPath[tIconType], typeof(SsAnimation)) as SsAnimation;
        ZUIView tButtonImageView = tDeckView.AddView<ZUIView>("ItemImage");
        tButtonImageView.AlignmentCenter();
        tButtonImageView.AnchorCenter();
        tButtonImageView.SetLocationY(0);
        tButtonImageView.SetDepth(-20);

        //アニメーション作成
        PN_CommonUI.AddSprite(tButtonImageView, tAnimation, 0);
        return true;
    }

    /// <summary>
    /// 購入処理.
    /// </summary>
    /// <param name="tProductData">Product data</param>
    private IEnumerator IE_Purchase(PN_SollevikProductData tProductData)
    {
        //マスターチェック
        PN_NetPlayerAPI tNetPlayerAPI = new PN_NetPlayerAPI();
        // The master-update check is followed by IE_ConnectNetwork; if PN_Network.isSuccess is
        // false afterwards, the purchase ends before any payment request is made.
        tNetPlayerAPI.CheckMasterUpdate();

        //マスターチェック失敗したときは処理を抜ける
        yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
        if (PN_Network.isSuccess == false)
        {
            yield break;
        }

        Debug.Log("tProductData.name = " + tProductData.name + " price = " + tProductData.payment);
        PN_SollevikPurchaseAPI tAPI = new PN_SollevikPurchaseAPI();
        tAPI.Create(tProductData.productId);

        PN_UI_NetworkLoadingIcon.Show();
        ZUIInputManager.abort = true;
        while (tAPI.result == PN_SollevikResult.Unknown || tAPI.result == PN_SollevikResult.Doing)
        {
            yield return null;
        }
        PN_UI_NetworkLoadingIcon.Hide();
        ZUIInputManager.abort = false;

        if (tAPI.result == PN_SollevikResult.Succeed)
        {
            // Reports the payment as a quantity of one in JPY at the product's payment value.
            Partytrack.sendPayment(tProductData.name, 1, "JPY", tProductData.payment);
            // playerOrb is overwritten with the balance currency from the server response, not
            // added to locally.
            PN_Player.playerOrb = tAPI.data.balance.currency;

            //ラピス増量キャンペーンを実施していたらキャンペーン終了処理を実行する.
            if (mShopData.IsLapisCampaignValid())
            {
                PN_NetReaqlMoneyIncreaseCampaignData tCampaginData = mShopData.CurrentCampaignData();
                // The bonus sent is the rate minus 100, the same figure as the card badge: rate
                // 150 sends 50.
                int tBonusNum = tCampaginData.incremental_rate - 100;
                yield return PN_SceneManager.GetInstance().StartCoroutine(IE_PurchaseEnd(tBonusNum));
            }
        }
        else
        {
            // A failed purchase shows the error and ends, with no retry or reboot, unlike the
            // loading steps.
            PN_UI_ErrorWindow tErrorWindow = PN_SceneManager.GetPlayScreen().AddView<PN_UI_ErrorWindow>("ErrorWindow");
            tErrorWindow.Initialize(-1141, string.Empty, string.Empty, tAPI.errorCode.ToString());
            while (tErrorWindow != null)
            {
                yield return null;
            }
            yield break;
        }
        yield break;
    }

    /// <summary>
    /// ラピス増量キャンペーン終了処理.
    /// </summary>
    /// <remarks>
    /// パトラからラピスを購入した際は購買履歴を保存しておかないといけないので
    /// ラピス購入成功が成功したら増量分のみを付与する.
    /// </remarks>
    private IEnumerator IE_PurchaseEnd(int tIncreaseNum)
    {
        // Reads the current campaign again for its id, calls PurchaseEnd with the given amount,
        // and then waits on IE_ConnectNetwork.
        PN_NetShopAPI tAPI = new PN_NetShopAPI();
        PN_NetReaqlMoneyIncreaseCampaignData tCampaginData = mShopData.CurrentCampaignData();
        tAPI.PurchaseEnd(tIncreaseNum, tCampaginData.campaign_id);
        yield return PN_SceneManager.GetInstance().StartCoroutine(PN_Network.IE_ConnectNetwork());
    }
}

/*
 * Builds parts of the battle result screen and answers questions about unit positions on the
 * battlefield. The helper board gets one entry per mHelpHistory record, and each entry's buttons
 * lead to the friend menu, a friend application or a like request, each sent by a network
 * coroutine started on mRoot. The mission board and the two reward coroutines play their
 * animations, wait in steps the skip button can shorten, then move the result sequence on through
 * SetNextScene or ChangeInputWaitScene. The reward lookups read the reward list of
 * PN_Work.tdNetReslt by index. The position helpers scan mUnitList for the living units of one
 * site, either to find the one furthest ahead or to send monsters back toward their side.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class PN_Battle
{
	/// <summary>
	/// Lays out one entry per mHelpHistory record on a new board, wires each entry's buttons to the
	/// click handlers below, slides the board in, and adds the next button, which OnClickLikeBtn
	/// and IE_Like turn off and on again.
	/// </summary>
	private ZUIImage CreateOtasukeBoard(ZUIView tParent)
	{
		ZUIImage tBoard = CreateBoard2(tParent, 1, "text_engun");
		tBoard.name = "OtasukeBoard";
		tBoard.SetLocation(0, -60);
		// Entries are 270 apart, and starting at -(n-1)*135 centres them on 0: with 3 records the
		// X values are -270, 0 and 270. With no records the loop never runs.
		float tOffset = -(mHelpHistory.Count - 1) * 135;
		// This atlas must be loaded before any friend menu opens, because the menu buttons and the
		// btn_apply_1 sprite used in the handlers below all come from it.
		mFriendToolbarAtlas = PN_Resources.Load("TextureNew/07.friend/UI/list", "FriendToolbarAtlas", typeof(ZUIAtlas)) as ZUIAtlas;
		for(int i=0; i<mHelpHistory.Count; i++)
		{
			ZUIButton tBtn = null;
			cHeperWindow tData = new cHeperWindow();
			// OnClickCharBtn parses the clicked button's name back into an index into
			// mHelpHistory, so the position i passed here must stay in step with that list.
			ZUIImage tImage = tData.Create(tBoard, mHelpHistory[i], i, ref tBtn);
			tImage.SetLocationX(tOffset + 270 * i);
			tImage.SetDepth(-20);
			tData.likeButton.SetOnClickDelegate(OnClickLikeBtn);
			// An entry may have no request button, so the delegate is only attached when one
			// exists.
			if(tData.requestButton)
			{
				tData.requestButton.SetOnClickDelegate(OnClickRequestBtn);
			}
			tData.charButton.SetOnClickDelegate(OnClickCharBtn);
		}
		tBoard.transition.Play(GetSrideInMotion(0));
		this.mOtasukeBoard = tBoard;
		
		// The next button is added to tParent, not to the board, so the board's slide-in
		// transition does not carry it.
		this.mOtasukeNextButton = tParent.AddView<ZUIButton>("nextbutton");
		this.mOtasukeNextButton.AlignmentRightBottom();
		this.mOtasukeNextButton.AnchorRightBottom();
		this.mOtasukeNextButton.SetLocation(-10, -10);
		this.mOtasukeNextButton.SetAtlas(this.mAtlas, "btn_next", true);
		this.mOtasukeNextButton.SetDepth(-900);
		this.mOtasukeNextButton.SetOnClickDelegate(ResultWin_OnClickNextButton);
		this.mOtasukeNextButton.SetColliderScale(1.6f);
		return tBoard;
	}
	
	/// <summary>
	/// Shows the skip button, builds an invisible full-width container 600 high, fills it with the
	/// cleared-mission panels and slides it in from the parent's width.
	/// </summary>
	private ZUIImage CreateMissionBoard(ZUIView tParent)
	{
		ShowSkipButton();		
		
		ZUIImage tMissionBoard = tParent.AddView<ZUIImage>("MissionBoard");
		tMissionBoard.SetSize(tParent.GetSize().x, 600);
		tMissionBoard.AlignmentCenter();
		tMissionBoard.AnchorCenter();
		tMissionBoard.SetLocationY(PN_Battle.mUI_BoardDepth);
		// All channels are zero, alpha included, so the container is a holder for the panels and
		// draws no fill of its own.
		tMissionBoard.SetColor(0x00000000);
		tMissionBoard.SetDepth(-30);

		this.SetupMissionDetailPanel(PN_Player.selectedQuestId, tMissionBoard);
		tMissionBoard.transition.Play(GetSrideInMotion(0, tParent.GetSize().x));
		
		this.mMissionBoard = tMissionBoard;
		
		return tMissionBoard;
	}
	
	
	
	// パネルを作成
	private void SetupMissionDetailPanel(int tQuestId, ZUIView tParent)
	{
		// Builds one panel per cleared mission of the quest. Afterwards the panels sit so that the
		// last one is at X 0 and the earlier ones step away from it by PANEL_OFFSET.
		PN_P_QuestData tQuestMasterData = PN_P_QuestData.hash[tQuestId];
		List<PN_P_MissionData> tMissionList = tQuestMasterData.GetClearedMissionList();

		// 作成
		foreach (PN_P_MissionData tMissionMasterData in tMissionList)
		{
			// The panel index is the current list count, so numbering carries on from any panels
			// already in mMissionDetailPanel.
			PN_QuestDetail.QD_MissionDetailPanel tPanel = new PN_QuestDetail.QD_MissionDetailPanel(tQuestId, mMissionDetailPanel.Count, false, tParent);
			// This X is only provisional. The loop below repositions every panel once the final
			// count is known.
			tPanel.root.SetLocationX(PANEL_OFFSET * mMissionDetailPanel.Count);			
			mMissionDetailPanel.Add(tPanel);

			// 最後尾
			if (tMissionMasterData == tMissionList[tMissionList.Count-1])
			{
				mNowMissionPanel = tPanel;
			}
		}
		// 後ろから値を入れる.
		int tIndex = 0;
		foreach (PN_QuestDetail.QD_MissionDetailPanel tDetailPanel in mMissionDetailPanel)
		{
			// Example with three panels: the indexes 0, 1 and 2 give X values of -2, -1 and 0
			// times PANEL_OFFSET, so the current panel lands at 0.
			tDetailPanel.root.SetLocationX(PANEL_OFFSET * (tIndex + 1 - mMissionDetailPanel.Count));
			tIndex++;
		}
	}

	/// <summary>
	/// Builds a display name for reward tIndex. The type is read from rewardArray, while the
	/// content and value come from rewardList, so both must hold at least tIndex+1 entries.
	/// </summary>
	private string GetItemName(int tIndex)
	{
		int tType = PN_Work.tdNetReslt.rewardArray[tIndex].resource_type;
		int tContent = PN_Work.tdNetReslt.rewardList[tIndex].resource_content;
		int tValue = PN_Work.tdNetReslt.rewardList[tIndex].resource_value;
		
		string tItemName = null;
		
		switch(tType)
		{
			// モンスター
			case 1:
			{
				PN_P_MonsterData tMonsterMaster = new PN_P_MonsterData();
				tMonsterMaster.masterId = tContent;
				tItemName = tMonsterMaster.name;
				break;
			}
			// アイテム
			case 2:
			{
				PN_P_ItemData tItemMaster = new PN_P_ItemData();
				tItemMaster.masterId = tContent;
				tItemName = tItemMaster.name;
				break;
			}
			// ゴールド
			case 3:
			{
				// The amount is placed in front of the unit word, so a value of 500 gives
				// "500ゴールド". Case 4 and case 6 follow the same pattern.
				tItemName =  "" + tValue + "ゴールド";
				break;
			}
			// ラピス
			case 4:
			{
				tItemName =  "" + tValue + "ラピス";
				break;
			}
			// レイドスキル
			case 5:
			{
				tItemName = "レイドスキル";
				break;
			}
			// ゴールド(経験値)
			case 6:
			{
				tItemName =  "" + tValue + "Exp";
				break;
			}
			// ハート
			case 7:
			{
				// Types 7 and 8, and any type not listed, leave the name null, so callers must be
				// ready for a null return.
				break;
			}
			// 石
			case 8:
			{
				break;
			}
		}
		
		return tItemName;
	}
	// テクスチャ取得
	private void GetRewardItemTexture(int tIndex, ref ZUIImage rImage)
	{
		int tType = PN_Work.tdNetReslt.rewardArray[tIndex].resource_type;
		int tId = PN_Work.tdNetReslt.rewardList[tIndex].resource_content;
		
		switch(tType)
		{
			// モンスター
			case 1:
			{
				rImage.SetTexture(PN_MonsterSprite.LoadFullIconTexture(tId));
				rImage.SetScale(mRewardItemTextureScale);
				break;
			}
			// アイテム
			case 2:
			{
				// The atlas is cleared to null before a plain texture is assigned. The same
				// pattern is used in every branch that calls SetTexture except the monster branch.
				rImage.SetAtlas(null);
				rImage.SetTexture(PN_UI_Item.LoadIcon(tId));
				break;
			}
			// ゴールド
			case 3:
			{
				rImage.SetAtlas(mAtlas, "icon_coin02", true);
				break;
			}
			// ラピス
			case 4:
			{
				rImage.SetAtlas(mAtlas, "icon_rapisu", true);
				break;
			}
			// レイドスキル
			case 5:
			{
				rImage.SetAtlas(null);
				rImage.SetTexture(PN_UI_Item.LoadIcon(0));
				break;
			}
			// ゴールド(経験値)
			case 6:
			{
				rImage.SetAtlas(null);
				rImage.SetTexture(PN_UI_Item.LoadIcon(tId));
				break;
			}
			// ハート
			case 7:
			{
				rImage.SetAtlas(null);
				rImage.SetTexture(PN_UI_Item.LoadIcon(0));	// ダミー
				break;
			}
			// 石
			case 8:
			{
				rImage.SetAtlas(null);
				rImage.SetTexture(PN_UI_Item.LoadIcon(0));	// ダミー
				break;
			}
		}

		return;
	}
	// 指定した番号の報酬は新規獲得かどうか
	private bool GetRewardIsNew(int tIndex)
	{
		// Reads the new-acquisition flag from the same rewardArray entry that supplies the type in
		// the two methods above.
		return (PN_Work.tdNetReslt.rewardArray[tIndex].isNew);
	}
	
	// お手伝いの画面の子から呼ばれる
	private void OnClickCharBtn(ZUIPointer p)
	{
		// Taps are ignored while the menu is fading, so a new fade never starts on top of one
		// still running.
		if(mMenuImage != null && mMenuImage.transition.IsPlaying())
		{
			return;
		}
		PN_Button tView = p.gameObject.GetComponent<PN_Button>();
		// The button name is expected to be a numeric index into mHelpHistory. A non-numeric name
		// makes int.Parse throw.
		int tIndex = int.Parse(p.name);
		mRoot.StartCoroutine(this.MakeFriendMenu(tView, this.mHelpHistory[tIndex]));
	}

	// おてつだいフレンド
	// おてつだいメニュー
	private IEnumerator MakeFriendMenu(ZUIView tView, PN_HelpInfo tHelpInfo)
	{	
		// This works as a toggle. An open menu is faded out and destroyed first. If it belonged to
		// the same tapped view the coroutine stops there, which closes the menu; otherwise a new
		// menu is built under the new view.
		if(mMenuImage)
		{
			if(mMenuImage.transition.IsPlaying())
			{
				yield break;
			}			
			PN_Motion.FadeOut(mMenuImage, 0, mNextMissionSrideTime);
			while(true)
			{
				if(mMenuImage.transition.IsPlaying() == false)
				{	
					// The parent check relies on each menu being added as a child of the view that
					// was tapped.
					if(mMenuImage.GetParent() == tView)
					{
						mMenuImage.DestroyImmediate();
						mMenuImage = null;
						yield break;
					}
					else
					{
						mMenuImage.DestroyImmediate();
						mMenuImage = null;
						break;
					}
				}
				yield return null;
			}		
		}
		// ウィンドウ
		mMenuImage = tView.AddView<ZUIImage>("MenuImage");
		mMenuImage.AlignmentCenterBottom();
		mMenuImage.AnchorCenterTop();
		mMenuImage.SetTexture(PN_Resources.LoadTexture("TextureNew/02.quest_battle/UI/result/", "friend_menu"));
		mMenuImage.SetLocationY(-30);
		mMenuImage.depth = -200;
		// Alpha starts at 0 so that the FadeIn below runs from fully transparent.
		mMenuImage.alpha = 0f;
		PN_Motion.FadeIn(mMenuImage, 0, mNextMissionSrideTime);

        // Both branches lay out the same single btn_visit button. Only the first branch also
        // checks IsApply, and because btn_visit is the only name listed, that check returns false
        // and the plain sprite is used.
        if (IsMakeFriendButtonIncludeApply(tHelpInfo))
        {
            MakeFriendButtonIncludeApply(tHelpInfo);
            yield break;
        }
        else
        {
            // おてつだいメニュー
            string[] tButtonName = new string[1] { "btn_visit" };
            // Buttons are taken as 99 wide and the gaps are spread evenly: (width - 99*n)/(n+1).
            // For a width of 300 and one button this gives 100.5, so the button sits at X 100.5.
            float tOffset = (mMenuImage.size.x - 99 * tButtonName.Length) / (tButtonName.Length + 1);
            for (short i = 0; i < tButtonName.Length; ++i)
            {
                PN_Button tButton = mMenuImage.AddView<PN_Button>();
                tButton.depth = -10;
                tButton.SetOnClickDelegate(OnClickFriendBtn);
                tButton.identity = tButtonName[i];
                tButton.AlignmentLeftBottom();
                tButton.AnchorLeftBottom();
                tButton.SetAtlas(mFriendToolbarAtlas, tButtonName[i], true);
                tButton.SetLocation(
                    tOffset + i * (99 + tOffset),
                    -22);
                // The user id is stored in the button name, and OnClickFriendBtn parses it back
                // from there.
                tButton.name = tHelpInfo.userId.ToString();
                tButton.interaction.throwToParent = false;
            }
        }


        yield return null;
	}

    private bool IsMakeFriendButtonIncludeApply(PN_HelpInfo tHelpInfo)
    {
        // Returns true when the helper is not yet a friend, meaning the friend data is missing or
        // the status is anything other than 2. A null helper returns false.
        if (tHelpInfo == null)
        {
            return false;
        }

        // フレンド情報がnully
        if (tHelpInfo.friend_data == null)
        {
            return true;
        }

        if (tHelpInfo.friend_data.player_friend == null)
        {
            return true;
        }

        // まだフレンドではない時
        if (tHelpInfo.friend_data.player_friend.status != 2)
        {
            return true;
        }

        return false;
    }


	//メニューが出てもうフレンド申請をしてるかどうか判別して申請中ボタン表示をするか決めるニャー
	private bool IsApply(PN_HelpInfo tHelpInfo, string strBtnName)
	{
		// Returns true only when an application is pending (status 1) and the button being built
		// is btn_apply. Every other case returns false.
		if(tHelpInfo.friend_data == null)
		{
			return false;
		}

		if(tHelpInfo.friend_data.player_friend == null)
		{
			return false;
		}

		//申請中かどうかの判別
		if(tHelpInfo.friend_data.player_friend.status != 1)
		{
			return false;
		}

		if(strBtnName != "btn_apply")
		{
			return false;
		}
		return true;
	}

	//ここから先申請処理、ユーザーIDを取る「申請する」ボタンから処理が始まるニャー
    private bool MakeFriendButtonIncludeApply(PN_HelpInfo tHelpInfo)
    {
        // Returns false without adding buttons when the helper or the open menu is null.
        // MakeFriendMenu ignores this result.
        if (tHelpInfo == null)
        {
            return false;
        }

        if (mMenuImage == null)
        {
            return false;
        }

        string[] tButtonName = new string[1] { "btn_visit" };
        float tOffset = (mMenuImage.size.x - 99 * tButtonName.Length) / (tButtonName.Length + 1);
        for (short i = 0; i < tButtonName.Length; ++i)
        {
            PN_Button tButton = mMenuImage.AddView<PN_Button>();
            tButton.depth = -10;
            tButton.SetOnClickDelegate(OnClickFriendBtn);
            tButton.identity = tButtonName[i];
            tButton.AlignmentLeftBottom();
            tButton.AnchorLeftBottom();
            if (IsApply(tHelpInfo, tButtonName[i]) == true)
            {
                // A pending application gets the btn_apply_1 sprite and SetAbort(true), the same
                // state OnClickFriendBtn sets right after it sends an application.
                tButton.SetAtlas(mFriendToolbarAtlas, "btn_apply_1", true);
                tButton.name = tHelpInfo.userId.ToString();
                tButton.SetAbort(true);
            }
            else
            {
                tButton.SetAtlas(mFriendToolbarAtlas, tButtonName[i], true);
                tButton.name = tHelpInfo.userId.ToString();
            }
            tButton.SetLocation(tOffset + i * (99 + tOffset), -22);
        }

        return true;
    }

	//おてつだいフレンドメニューが出たところで選択したキャラさんの値取って送るニャー
	private void OnClickFriendBtn(ZUIPointer p)
	{
		// The user id comes from the button name, and the action comes from the pointer's
		// identity, which was set to the button's sprite name.
		PN_Button tView = p.gameObject.GetComponent<PN_Button>();
		int tIndex = int.Parse(tView.name);
		if(p.identity == "btn_visit")
		{
			IE_FadeOutByFriendFarm(tIndex);
		}
		else if (p.identity == "btn_apply")
		{
			if(mRoot == null)
			{
				return;
			}
			// The sprite swap and SetAbort happen in the same click as the send, without waiting
			// for the network coroutine to finish.
			tView.SetAbort(true);
			mRoot.StartCoroutine(this.IE_FriendSendApplicationAPI(tIndex));
			tView.SetAtlas(mFriendToolbarAtlas, "btn_apply_1", true);
		}
	}
	
	/// <summary>
	/// Runs straight through without yielding, despite its IE_ prefix. It fills selectedFriend with
	/// the id as both player.id and friend_player_id before switching to the Friend scene.
	/// </summary>
	private void IE_FadeOutByFriendFarm(int player_id)
	{
		// mStep is set to 9999 before the scene change, as the farm branch of OnClickLikeBtn also
		// does.
		this.mStep = 9999;

		PN_NetFriendOutput.selectedFriend = new PN_NetFriendAllPlayerData();
		PN_NetFriendOutput.selectedFriend.player = new PN_NetPlayerData();
		PN_NetFriendOutput.selectedFriend.player.id = player_id;

		PN_NetFriendOutput.selectedFriend.player_friend = new PN_Net_FriendInfoData();
		PN_NetFriendOutput.selectedFriend.player_friend.friend_player_id = player_id;

		PN_Scene_07_Controller.SetFriendFarmStart();
        ChangeScene(PN_SceneManager.SCENE.Friend);
	}

	//フレンド申請、フレンドリストにはこのユーザーも加わるニャー
	private IEnumerator IE_FriendSendApplicationAPI(int player_id)
	{
		// The request is set up with Send and then carried out by IE_ConnectNetwork, the same
		// order IE_Like uses. The result of the call is not checked here.
		PN_NetFriendAPI tFriendAPI = new PN_NetFriendAPI();
		tFriendAPI.Send(player_id);
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork(mRoot));
		yield return null;
	}

	
	// おてつだいの中の人からのコールバック
	private void OnClickRequestBtn(ZUIPointer p)
	{
		// Only state 1 reacts. Unlike OnClickFriendBtn, this handler reads the player id from the
		// button's identity rather than its name.
		if(p.state == 1)
		{
		ZUIButton tBtn = p.hitGameObject.GetComponent<ZUIButton>();
		Debug.Log("tBtn.identity = " + tBtn.identity);
		int tIndex = int.Parse(tBtn.identity);
		tBtn.SetAbort(true);
		mRoot.StartCoroutine(this.IE_FriendSendApplicationAPI(tIndex));
		tBtn.SetAtlas(mFriendToolbarAtlas, "btn_apply_1", true);
		}
	}
	
	// おてつだいの中の人からのコールバック
	private void OnClickLikeBtn(ZUIPointer p)
	{		
		if(p.state == 1)
		{
			if(this.mOtasukeNextButton != null)
			{
				// The next button stays disabled until the like request ends; IE_Like enables it
				// again on success or on a network error.
				this.mOtasukeNextButton.enabled = false;
			}
			
			// The hit button's identity must parse as an integer, and that integer is treated as
			// the player id.
			ZUIButton tBtn = p.hitGameObject.GetComponent<ZUIButton>();
			
			int tIndex = int.Parse(tBtn.identity);
			
			// The button name chooses the action: a like request, or a direct jump to that
			// player's farm.
			if(tBtn.name.Equals(LIKE_BTN_NAME) == true)
			{
				tBtn.interaction.abort = true;
				this.mRoot.StartCoroutine(this.IE_Like(tIndex, tBtn));
			}
			else if(tBtn.name.Equals(FARM_BTN_NAME) == true)
			{
				tBtn.interaction.abort = true;
				
				this.mStep = 9999;
				
				PN_NetFriendOutput.selectedFriend = new PN_NetFriendAllPlayerData();
				PN_NetFriendOutput.selectedFriend.player = new PN_NetPlayerData();
				PN_NetFriendOutput.selectedFriend.player.id = tIndex;
				PN_Scene_07_Controller.SetFriendFarmStart();

                ChangeScene(PN_SceneManager.SCENE.Friend);
			}
		}		
	}




	
	/// <summary>
	/// Shows a one-off tutorial first, then sends one like for the single player. On success it
	/// plays the social point animation on the button and fades the button out once the animation
	/// stops.
	/// </summary>
	private IEnumerator IE_Like(int player_id, ZUIButton tBtn)
	{
		yield return mRoot.StartCoroutine (PN_OneOffTutorialManager.Instance.IE_OpenOneOffTutorialWindow (OneOffTutorialOpenTiming.GET_SOCIAL_POINT));

		int[] playeridarray = new int[1] {player_id};

		// 送信
		PN_NetFriendAPI tApi = new PN_NetFriendAPI();
		tApi.SendLike(playeridarray, 1);
		
		// PN_Network.isSuccess is read after this coroutine finishes, so it reflects this request.
		yield return mRoot.StartCoroutine(PN_Network.IE_ConnectNetwork());
		
		// 通信エラー確認
		if( PN_Network.isSuccess == false)
		{
			if(this.mOtasukeNextButton != null)
			{
				this.mOtasukeNextButton.enabled = true;
			}
			yield break;
		}
		
		yield return null;
		
		if(this.mOtasukeNextButton != null)
		{
			this.mOtasukeNextButton.enabled = true;
		}		
		
		PN_UI_SocialPoint tSocialPointData = new PN_UI_SocialPoint();
		// The points shown are the add_social_point value that came back in the like response.
		tSocialPointData.Create(tBtn, TUTORIAL_FINISH_ANIM_DEPTH, tApi.netSendLikeData.add_social_point);
		
		while(true)
		{
			if(tSocialPointData.mSsSprite.IsPlaying() == false)
			{
				break;
			}
			yield return null;
		}
		
	    // The button may have been destroyed during the wait, so it is checked before the fade.
	    if(tBtn != null)
			PN_Motion.FadeOut(tBtn, 0, mNextMissionSrideTime);
	}
	
	
	// リワード画像の位置計算
	private IEnumerator IE_RewardIconMove()
	{
		// Each frame, the board is moved to follow the "base" part of the start animation. For a
		// part Y of 40 the board's Y becomes -40 + mBoardOffset. The loop ends when the animation
		// finishes.
		while(true)
		{
			if(mCommonStartSprite.IsAnimationFinished())
			{
				break;
			}
			
			SsPart baloonPart = mCommonStartSprite.GetPart("base");
			UnityEngine.Transform tTransform = baloonPart.CreateTransform();
			this.mCommonBoardBaseView.SetLocation(0, tTransform.localPosition.y * -1 + PN_Battle.mBoardOffset);
			yield return null;
		}
	}
	// 宝箱エンド位置計算
	private IEnumerator IE_TreasureIconEndMove()
	{
		// Does the same tracking as IE_RewardIconMove but also stops if the sprite is gone. It
		// then destroys the reward view and moves on to the first-clear reward step.
		while(mCommonStartSprite != null)
		{
			if(mCommonStartSprite.IsAnimationFinished())
			{
				break;
			}
			SsPart baloonPart = mCommonStartSprite.GetPart("base");
			UnityEngine.Transform tTransform = baloonPart.CreateTransform();
			this.mCommonBoardBaseView.SetLocation(0, tTransform.localPosition.y * -1 + PN_Battle.mBoardOffset);
			yield return null;
		}
		
		if(this.mRewardView != null)
		{
			this.mRewardView.DestroyImmediate();
			this.mRewardView = null;
		}
		
		SetNextScene(RESULTWIN_STATE.FIRST_CLEAR_PRICE);
	}
	
	
	// 初クリア報酬
	private IEnumerator IE_FirstClearPrice()
	{
		// Plays the first-clear reward sequence. An intro animation is followed by a loop
		// animation and a text animation, then the reward icons appear. The coroutine waits for
		// the next button, plays the end animation, fades the icons out, updates the gold and
		// lapis displays and advances to MODULE_IN.
		PN_NetSaveResourceData[] tRewardDataTable = netTDEndData.given_first_clear_rewards;

		ZUIView tViewBase = mPlane.AddView<ZUIView>("ViewBase");
		tViewBase.AlignmentCenter();
		tViewBase.AnchorCenter();
		tViewBase.SetSize(mRoot.size);
		tViewBase.depth = TUTORIAL_FINISH_ANIM_DEPTH;

		ZUIView tAnimView = tViewBase.AddView<ZUIView>("Anim View");
		tAnimView.AlignmentCenter();
		tAnimView.AnchorCenter();
		tAnimView.SetSize(mRoot.size);
		tAnimView.depth = -101;
		
		SsSprite tSprite = tAnimView.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_mission_goshoubi_start", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = true;
		tSprite.Play();
		tSprite.PlayCount = 1;
		tSprite.Speed = 1;

		int tOffset = 10;	//アイテム間の余白
		yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.66f, this.mSkipButton));
		
		// Each phase adds a new SsSprite component to the same view. The earlier component stays
		// on it until the view is destroyed.
		tSprite = tAnimView.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_roop_ssa", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = true;
		tSprite.Play();
		// PlayCount is 0 here, unlike the 1 used by the one-shot animations around it.
		tSprite.PlayCount = 0;
		tSprite.Speed = 1;

		ZUIView tAnimViewWord = tViewBase.AddView<ZUIView>("Anim View");
		tAnimViewWord.AlignmentCenter();
		tAnimViewWord.AnchorCenter();
		tAnimViewWord.SetSize(mRoot.size);
		tAnimViewWord.depth = -200;
		tAnimViewWord.SetLocationY(-200);

		tSprite = tAnimViewWord.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = PN_Resources.Load("Animation/Direction/Text3", "txt3_txt_shokai_clear_ssa", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = true;
		tSprite.Play();
		tSprite.PlayCount = 1;
		tSprite.Speed = 1;

		PN_SoundADX.PlaySE((int)PN_SoundADX.SE.Full_of_light);
		
		ZUIView tItemView = tViewBase.AddView<ZUIView>("ItemView");
		tItemView.AlignmentCenter();
		tItemView.AnchorCenter();
		// Width is n*(256+10)+10. For example, three rewards give 808.
		tItemView.SetSize(tRewardDataTable.Length * (256 + tOffset) + tOffset, __SAFETY_MARGIN);
		
		for(int i = 0; i < tRewardDataTable.Length; i++)
		{
			PN_NetSaveResourceData tRewardData = tRewardDataTable[i];
			Texture2D tTexture = PN_Reward.GetRewardsItemImage(tRewardData.resource_type, tRewardData.resource_content, tRewardData.resource_value);
			
			ZUIImage tItemIcon = tItemView.AddView<ZUIImage>("ItemIcon");
			tItemIcon.AlignmentLeftCenter();
			tItemIcon.AnchorLeftCenter();

			tItemIcon.SetTexture(tTexture);
			tItemIcon.SetSize(256,256);
			// Icons start at X 0 and step 266 apart, with no leading margin. IE_MissionClearWait
			// adds one.
			tItemIcon.SetLocation((tOffset + 256) * i, -38);
			tItemIcon.depth = -120;
			
			ZUILabel tTitleLabel = PN_CommonUI.CreateNormalLabel(tItemIcon, 24, PN_Reward.GetItemName(tRewardData.resource_type, tRewardData.resource_content, tRewardData.resource_value), "TitleLabel" + i);
			tTitleLabel.AlignmentCenterBottom();
			tTitleLabel.AnchorCenterBottom();
			tTitleLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
			tTitleLabel.SetLocationY(0);
			tTitleLabel.depth = -121;
		}
		
		yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.9f, this.mSkipButton));
		yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(0.9f, this.mSkipButton));
		HideSkipButton();

		// This tutorial check runs on the scene manager, so it keeps going independently of mRoot.
		PN_SceneManager.GetInstance().StartCoroutine(IE_CheckBattleResultTutorial());

		PN_Battle_ResultNextButton tButton = this.mPlayScreen.AddView<PN_Battle_ResultNextButton>("NextButton");
		tButton.Initialize();
		// There is no timeout here: the sequence only continues once the player presses the next
		// button.
		while(tButton.isClicked == false)
		{
			yield return null;
		}


		
		ZUIView tAnimView2 = tViewBase.AddView<ZUIView>("Anim View");
		tAnimView2.AlignmentCenter();
		tAnimView2.AnchorCenter();
		tAnimView2.SetSize(mRoot.size);
		tAnimView2.depth = -101;
		
		SsSprite tSprite2 = tAnimView2.gameObject.AddComponent<SsSprite>();
		tSprite2.Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_end_ssa", typeof(SsAnimation)) as SsAnimation;
		tSprite2.PlayAtStart = true;
		tSprite2.Play();
		tSprite2.PlayCount = 1;
		tSprite2.Speed = 1;
		yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(1, this.mSkipButton));
		
		tAnimView.DestroyImmediate();
		tAnimViewWord.DestroyImmediate();
		
		PN_Motion.FadeOut(tItemView, 0, mNextMissionSrideTime);
		
		// The displays show the saved amounts plus what was earned from wave clears.
		mGoldView.SetMoney(this.mSaveMoney + this.battleDrop.get_wave_clear_gold);
		mLapisView.SetLapis(this.mSaveLapis + this.battleDrop.get_wave_clear_lapis);
		SetNextScene(RESULTWIN_STATE.MODULE_IN);
	}
	
	
	/// <summary>
	/// Shows the rewards of the last cleared mission of the selected quest. After a 2.7 second wait
	/// that skip can shorten, it lets the animation finish and then moves to the next mission panel
	/// or to the module-out input wait.
	/// </summary>
	private IEnumerator IE_MissionClearWait()
	{
		ZUIView tViewBase = mPlane.AddView<ZUIView>("ViewBase");
		tViewBase.AlignmentCenter();
		tViewBase.AnchorCenter();
		tViewBase.SetSize(mRoot.size);
		tViewBase.depth = -200;
		
		ZUIView tAnimView = tViewBase.AddView<ZUIView>("Anim View");
		tAnimView.AlignmentCenter();
		tAnimView.AnchorCenter();
		tAnimView.SetSize(mRoot.size);
		tAnimView.depth = -201;
		
		SsSprite tSprite = tAnimView.gameObject.AddComponent<SsSprite>();
		tSprite.Animation = PN_Resources.Load("TextureNew/02.quest_battle/Animation/result/", "light_txt_misshon_gohoubi_ssa", typeof(SsAnimation)) as SsAnimation;
		tSprite.PlayAtStart = true;
		tSprite.Play();
		tSprite.PlayCount = 1;
		tSprite.Speed = 1;
		
		int tOffset = 10;	//アイテム間の余白

		PN_P_QuestData tQuestData = PN_P_QuestData.hash[PN_Player.selectedQuestId];
		List<PN_P_MissionData> tClearedMissionList = tQuestData.GetClearedMissionList();
		// An empty cleared-mission list would make this index -1 and throw, so at least one
		// cleared mission is required.
		PN_P_MissionData tMissionData = tClearedMissionList[tClearedMissionList.Count-1];
		List<PN_M_QuestRewardTable> tRewardList = tMissionData.GetMissionReward();

		ZUIView tItemView = tViewBase.AddView<ZUIView>("ItemView");
		tItemView.AlignmentCenter();
		tItemView.AnchorCenter();
		tItemView.SetSize(tRewardList.Count * (256 + tOffset) + tOffset, __SAFETY_MARGIN);
		
		for(int i = 0; i < tRewardList.Count; i++)
		{
			PN_M_QuestRewardTable tRreourceData = tRewardList[i];
			int tItem = PN_Reward.GetRewardIconId(tRreourceData.resource_type, tRreourceData.resource_content, tRreourceData.resource_value);
			Texture2D tTexture = PN_Reward.GetRewardIconTexture(tItem, tRreourceData.resource_content);

			ZUIImage tItemIcon = tItemView.AddView<ZUIImage>("ItemIcon");
			tItemIcon.AlignmentLeftCenter();
			tItemIcon.AnchorLeftCenter();
			tItemIcon.SetTexture(tTexture);
			tItemIcon.SetSize(256,256);
			// X is 10 + 266*i, so the second icon sits at 276.
			tItemIcon.SetLocation(tOffset + (tOffset + 256) * i,0);

			tItemIcon.depth = -220;
			
			ZUILabel tTitleLabel = PN_CommonUI.CreateNormalLabel(tItemIcon, 24, PN_Reward.GetItemName(tRreourceData.resource_type, tRreourceData.resource_content, tRreourceData.resource_value), "TitleLabel" + i);
			tTitleLabel.AlignmentCenterBottom();
			tTitleLabel.AnchorCenterBottom();
			tTitleLabel.SetTextAlignment(ZUILabel.ZUITextAlignment.Center);
			tTitleLabel.SetLocationY(0);
			tTitleLabel.depth = -121;
		}
		
		yield return mRoot.StartCoroutine(PN_Battle_ResultSkipButton.IE_WaitForSecondByCheckSkip(2.7f, this.mSkipButton));			
		
		PN_Motion.FadeOut(tItemView, 0, mNextMissionSrideTime);
		
		while(true)
		{
			if(this.IsSkip == true)
			{
				// While skipping, the animation speed is raised to 1000 so that it finishes within
				// a frame or so.
				tSprite.Speed = 1000f;
			}
			if(tSprite.IsAnimationFinished())
			{
				break;
			}
			yield return null;
		}
		
		if(mNextMissionPanel != null)
		{
			SetNextScene(RESULTWIN_STATE.MODULE_NEXT_IN);
		}
		else
		{
			ChangeInputWaitScene(RESULTWIN_STATE.MODULE_OUT);
		}
		
		yield break;
	}
	
	
	/// <summary>
	/// Starts from the site's arm position and moves to any living movable unit further ahead in
	/// the site's direction. If no unit is ahead of it, the arm position itself is returned.
	/// </summary>
	private float GetMostFrontPosition(int tSite)
	{
		float tPosition = GetArmSitePosition(tSite);
		float tAheadSign = GetAheadSign(tSite);
		int j = mUnitList.Count;
		for(int i=0; i<j; i++)
		{
			if(mUnitList[i] is PN_UnitMovable)
			{
				PN_UnitMovable tUnit = mUnitList[i] as PN_UnitMovable;
				if(tUnit.site == tSite && tUnit.IsAlive())
				{
					float tPos = tUnit.GetPosition();
					if(tAheadSign > 0f)
					{
						if(tPos > tPosition){tPosition = tPos;}
					}
					else
					{
						if(tPos < tPosition){tPosition = tPos;}
					}
				}
			}
		}
		return tPosition;
	}
	
	public PN_UnitMovable GetMonsterScreenFrontPosition(int tSite)
	{
		// The starting sentinel is -10000 for site 0 and 10000 for any other site. If no living
		// non-fortress unit is found, the method returns null.
		float tPosition = (tSite == 0) ? -10000f : 10000f;
		float tAheadSign = GetAheadSign(tSite);
		
		PN_UnitMovable tReUnit = null;
		
		int j;
		j = mUnitList.Count;
		for (int i=0; i<j; i++)
		{
			// Fortresses are skipped, so only units that move can be returned.
			if (mUnitList[i] is PN_UnitFortress)
			{
				continue;
			}
			
			if (mUnitList[i] is PN_UnitMovable)
			{
				PN_UnitMovable tUnit = mUnitList[i] as PN_UnitMovable;
				if (tUnit.site == tSite && tUnit.IsAlive())
				{
					float tPos = tUnit.GetSafetyFrontX();
					if (tAheadSign > 0f)
					{
						if (tPos > tPosition)
						{  
							tPosition = tPos;
							tReUnit = tUnit;
						}
					}
					else
					{
						if (tPos < tPosition)
						{ 
							tPosition = tPos;
							tReUnit = tUnit;
						}
					}
				}
			}
		}
		
		return tReUnit;
	}
	
	/// <summary>
	/// Works like GetMostFrontPosition but measures each unit by GetSafetyFrontX, and fortresses
	/// are not excluded.
	/// </summary>
	protected internal float GetMostFrontCollision(int tSite)
	{
		float tPosition = GetArmSitePosition(tSite);
		float tAheadSign = GetAheadSign(tSite);
		int j = mUnitList.Count;
		for(int i=0; i<j; i++)
		{
			if(mUnitList[i] is PN_UnitMovable)
			{
				PN_UnitMovable tUnit = mUnitList[i] as PN_UnitMovable;
				if(tUnit.site == tSite && tUnit.IsAlive())
				{
					float tPos = tUnit.GetSafetyFrontX();
					if(tAheadSign > 0f)
					{
						if(tPos > tPosition){tPosition = tPos;}
					}
					else
					{
						if(tPos < tPosition){tPosition = tPos;}
					}
				}
			}
		}
		return tPosition;
	}
	/// <summary>
	/// Snaps every living monster of the site back to the arm position and sets it idle.
	/// </summary>
	private void ResetUnitPosition(int tSite)
	{
		int j = mUnitList.Count;
		for(int i=0; i<j; i++)
		{
			if(mUnitList[i] is PN_UnitMonster)
			{
				PN_UnitMonster tUnit = mUnitList[i] as PN_UnitMonster;
				if(tUnit.site == tSite && tUnit.IsAlive())
				{
					tUnit.SetPosition(GetArmSitePosition(tSite));
					tUnit.SetIdle();
				}
			}
		}
	}
	/// <summary>
	/// Gives living non-boss monsters a start and target for a return move, which
	/// ReturnMoveUnitPosition then plays out. Every matched unit is set idle, even when its return
	/// flag is not set.
	/// </summary>
	private void ReturnUnitPosition(int tSite, bool tMode)
	{
		int j = mUnitList.Count;
		for(int i=0; i<j; i++)
		{
			if(mUnitList[i] is PN_UnitBoss){continue;}
			
			if(mUnitList[i] is PN_UnitMonster)
			{
				PN_UnitMonster tUnit = mUnitList[i] as PN_UnitMonster;
				if(tUnit.site == tSite && tUnit.IsAlive())
				{
					if (tMode)
					{
						// In this mode only units standing on their own half move: site 0 at a
						// negative X, site 1 at a positive X.
						if ((tSite == 0 && tUnit.GetPosition() < 0f) || (tSite == 1 && tUnit.GetPosition() > 0f))
						{
							tUnit.p_return = true;
							tUnit.s_position = tUnit.GetPosition();
							int tPlusNum = UnityEngine.Random.Range(0, 320);
							// Random.Range with integers excludes its maximum, so r is between 0
							// and 319. The target is +r for site 0 and -r for site 1, which is
							// inside that site's half.
							tUnit.d_position = -(tSite * 2 - 1) * tPlusNum;
						}
					}
					else
					{
						tUnit.p_return = true;
						tUnit.s_position = tUnit.GetPosition();
						tUnit.d_position = GetArmSitePosition(tSite);
					}
					tUnit.SetIdle();
				}
			}
		}
	}
	/// <summary>
	/// Moves each returning monster along a hop. At tFactor 0.5 with a start of 0 and a target of
	/// 200, the unit is at 100 and the hop height is __MARGIN.
	/// </summary>
	private void ReturnMoveUnitPosition(int tSite, float tFactor)
	{
		int j = mUnitList.Count;
		for(int i=0; i<j; i++)
		{
			if(mUnitList[i] is PN_UnitMonster)
			{
				PN_UnitMonster tUnit = mUnitList[i] as PN_UnitMonster;
				if(tUnit.site == tSite && tUnit.IsAlive() && tUnit.p_return)
				{
					float tFac = tFactor;
					float tSpa = tUnit.d_position - tUnit.s_position;
					float tPos = tSpa * tFac + tUnit.s_position;
					if(tSpa<0){tSpa = -tSpa;}
					// Because 3.1415 is slightly below pi, the sine at 1.0 is small but not zero,
					// so the height is forced to 0 at the end.
					float tUpper = Mathf.Sin(3.1415f * tFac) * __MARGIN;
					if(tFactor == 1.0f)
					{
						tUpper = 0;
					}
					tUnit.SetPosition(tPos, tUpper);
					// The return flag is cleared only when tFactor is exactly 1.0, so the caller
					// must pass exactly 1.0 on the final step.
					if(tFactor == 1.0f)
					{
						tUnit.p_return = false;
					}
				}
			}
		}
	}
}

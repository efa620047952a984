/*
 * Builds a full-screen overlay where the player picks an avatar icon from character and monster
 * icons sent by the server, then filters, sorts and saves the pick. CreateAvaterSelectWindow turns
 * the icon data into AvaterIconInfo entries and feeds the monster entries to a
 * PN_PlayerMonsterList. It then lays out the screen and fills a horizontal scroll view. Header
 * buttons go through ButtonDelegate, which rebuilds the visible list mSelectAvaterIconInfos by
 * filtering or sorting and then calls CreateContentView. The pending choice stays in mSelectedId
 * and mSelectedType until the set button sends it through IE_ModifyPlayerIcon; the back button
 * closes without saving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class PN_UI_AvaterSelectWindow
{
	/// <summary>
	/// One selectable icon, identified by id and kind. CreateContentView fills in button on every
	/// grid rebuild, so a click can be matched back to its entry.
	/// </summary>
	[Serializable]
	public class AvaterIconInfo
	{
		public int id;
		public eAvaterIconType type;
		public PN_Button button;
		public AvaterIconInfo(int tId, eAvaterIconType tType)
		{
			id = tId;
			type = tType;
		}

	}

	/// <summary>
	/// Drawn edge of an icon picture; a grid cell may be larger, and the extra becomes spacing.
	/// </summary>
	const float ICON_SIZE = 100f;
	ZUIScreen mParentScreen;
	ZUIScreen mRootScreen;

	PN_UI_MyDataWindow mMyDataWindow;

	/// <summary>
	/// Pending choice, seeded from PN_Player when the window opens and written back only by
	/// IE_ModifyPlayerIcon. mSelectedType holds the eAvaterIconType value as an int.
	/// </summary>
	int mSelectedId;
	int mSelectedType;


	ZUIView scrollViewRoot;

	ZUIScrollView mScrollView;
	ZUIScrollBar mScrollBar;	

	/// <summary>
	/// Every owned icon, with no two sharing both id and kind, kept in the order the server array
	/// gave them; GetTimeSort relies on this order.
	/// </summary>
	List<AvaterIconInfo> mAvaterIconInfos = new List<AvaterIconInfo>();

	/// <summary>
	/// Icons currently shown, rebuilt from mAvaterIconInfos on every filter or sort change.
	/// </summary>
	List<AvaterIconInfo> mSelectAvaterIconInfos = new List<AvaterIconInfo>();

	PN_04_ToggleButton mBalanceButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mGuardButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mSkyButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mReachButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mOtherButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mRarityButton = new PN_04_ToggleButton();
	PN_04_ToggleButton mGetOrderButton = new PN_04_ToggleButton();
	
	string mGetOrderStr;
	string mRareSortStr;
	
	PN_PlayerMonsterList mPlayerMonsterList = new PN_PlayerMonsterList();
	
	/// <summary>
	/// Monster entries built from monster icons only; they create mPlayerMonsterList, whose mask
	/// and sort operations then decide which monster icons show.
	/// </summary>
	List<PN_P_MonsterData> mPlayerMonsterIconList = new List<PN_P_MonsterData>();
	
	ZUIImage mFooter;
	public PN_UI_AvaterSelectWindow(ZUIScreen tRootScreen, PN_UI_MyDataWindow tMyDataWindow)
	{
		mParentScreen = tRootScreen;
		mMyDataWindow = tMyDataWindow;
		mGetOrderStr = PN_M_Label.Label("monster_sortGetLabel");
		mRareSortStr = PN_M_Label.Label("monster_sortRarity");
	}

	/// <summary>
	/// A null or empty array is replaced by one icon with id 1 and server type 2, so the grid
	/// always has an entry. Type 2 maps to Character and type 1 to Monster; any other type is
	/// skipped. MakeAvaterInfo returns false for an id and kind already stored, so a repeated
	/// monster id adds no second PN_P_MonsterData.
	/// </summary>
	void CreateAvaterIconInfo(PN_NetIconData[] tIconDataArray)
	{
		if (tIconDataArray == null || tIconDataArray.Length == 0)
		{
			tIconDataArray = null;
			tIconDataArray = new PN_NetIconData[]{new PN_NetIconData()};
			tIconDataArray.First().icon_id = 1;
			tIconDataArray.First().icon_type = 2;
		}
		for (int i = 0; i < tIconDataArray.Length; i++)
		{
			if (tIconDataArray[i] == null)
				continue;
			PN_NetIconData tIconData = tIconDataArray[i];
			Func<eAvaterIconType, bool> MakeAvaterInfo = (eAvaterIconType iconType)=>
			{
				if (mAvaterIconInfos.Any( icon =>
				                         {
					return icon.id == tIconData.icon_id && icon.type == iconType;
				}))
					return false;
				
				AvaterIconInfo info = new AvaterIconInfo(tIconData.icon_id, iconType);
				
				mAvaterIconInfos.Add(info);
				
				return true;
			};
			if (tIconData.icon_type == 2)
			{
				MakeAvaterInfo(eAvaterIconType.Character);
			}
			else if (tIconData.icon_type == 1)
			{
				if (!MakeAvaterInfo(eAvaterIconType.Monster))
					continue;
				
				PN_P_MonsterData monsterData = new PN_P_MonsterData();
				
				monsterData.masterId = tIconData.icon_id;
				
				mPlayerMonsterIconList.Add(monsterData);
			}
		}
	}
	/// <summary>
	/// Order matters here: the icon lists must be filled before mPlayerMonsterList.Create, and
	/// mFooter must exist before CreateScrollView, which reads its height.
	/// </summary>
	public void CreateAvaterSelectWindow(PN_NetIconData[] tIconData)
	{
		mSelectedId = PN_Player.icon_graphic_id;
		mSelectedType = PN_Player.icon_graphic_type;

		CreateAvaterIconInfo(tIconData);

		mPlayerMonsterList.Create(mPlayerMonsterIconList);
		
		// Tells the MyData window the selector is open; every closing path clears it again.
		if (!mMyDataWindow.mOpenAvaterSelectWindow)
			mMyDataWindow.mOpenAvaterSelectWindow = true;
		
		mRootScreen = mParentScreen.AddView<ZUIScreen>("AvaterSelectScreen");
		mRootScreen.AlignmentCenter();
		mRootScreen.AnchorCenter();
		mRootScreen.SetSize(mParentScreen.GetSize());
		// Input stops at this screen instead of passing to the parent, and its camera draws one
		// step above the parent's.
		mRootScreen.interaction.throwToParent = false;
		mRootScreen.interaction.enabled = true;
		mRootScreen.cameraDepth = mParentScreen.cameraDepth + 1f;
		
		ZUIView mRoot = mRootScreen.AddView<ZUIView>("AvaterSelectView");
		mRoot.AlignmentCenter();
		mRoot.AnchorCenter();
		mRoot.SetSize(mRootScreen.GetSize());
		
		// 배경
		ZUIImage mBG = mRoot.AddView<ZUIImage>("BGImage");
		mBG.AlignmentCenter();
		mBG.AnchorCenter();
		mBG.depth = 10f;
		mBG.SetTexture(PN_Resources.Load("TextureNew/00.common/UI/bg/", "bg", typeof(Texture2D)) as Texture2D);
		
		// Stretches the background horizontally by 960/864, about 1.11, leaving height unchanged.
		mBG.SetScale(960f / 864f, 1f);
		
		ZUIImage mBGMask = mRoot.AddView<ZUIImage>("BGMaskImage");
		mBGMask.AlignmentCenter();
		mBGMask.AnchorCenter();
		mBGMask.depth = 9f;
		mBGMask.SetSize(mRoot.size);
		mBGMask.SetColor(0x99000000);
		
		// 타이틀 바
		ZUIImage mSceneNameBoard = mRoot.AddView<ZUIImage>("SceneNameBoard");
		mSceneNameBoard.AlignmentLeftTop();
		mSceneNameBoard.AnchorLeftTop();
		mSceneNameBoard.SetLocation(-16f, 20f);
		mSceneNameBoard.SetDepth(-1f);
		mSceneNameBoard.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_Player_Status/user_name_back", typeof(Texture2D)) as Texture2D);
		mSceneNameBoard.SetBorder(16, 16, 15, 15);
		mSceneNameBoard.SetSize(257, 32);
		mSceneNameBoard.SetDepth(mSceneNameBoard.depth - 0.1f);

		ZUIImage mSceneTitle = mSceneNameBoard.AddView<ZUIImage>("SceneTitle");
		mSceneTitle.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MyData/txt_scene_title2", typeof(Texture2D)) as Texture2D);
		mSceneTitle.SetDepth(mSceneNameBoard.depth + 0.1f);
		mSceneTitle.SetSize(180, 28);
		mSceneTitle.SetLocationX(18);
		mSceneTitle.AlignmentLeftCenter();
		mSceneTitle.AnchorLeftCenter();


		ZUIImage bg_scroll = mRoot.AddView<ZUIImage>("bg_scroll");
		bg_scroll.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_scroll", typeof(Texture2D)) as Texture2D);
		bg_scroll.AlignmentCenterBottom();
		bg_scroll.AnchorCenterBottom();
		bg_scroll.SetDepth(1f);
		// Scroll area height is the root height minus the title board's height and 2.5 times its y
		// offset. For a 32-high board at y 20 in a 640-high root, that is 640 - (32 + 50) = 558.
		float bg_scroll_Y = (mRoot.size.y - (mSceneNameBoard.size.y + mSceneNameBoard.location.y*2.5f));
		bg_scroll.SetSize(mRoot.size.x, bg_scroll_Y);

		ZUIImage bg_header = bg_scroll.AddView<ZUIImage>("bg_header");
		bg_header.SetTexture(PN_Resources.Load("Textures/_Scene_04_Fusion/bg_header", typeof(Texture2D)) as Texture2D);
		bg_header.AlignmentCenterTop();
		bg_header.AnchorCenterTop();
		bg_header.SetDepth(-1f);

		CreateMaskButtons(bg_header);

		mFooter = mRoot.AddView<ZUIImage>("bg_footer");
		mFooter.SetTexture(PN_Resources.Load("Textures/_Scene_Common/MyData/bg_footer2", typeof(Texture2D)) as Texture2D);
		mFooter.AlignmentCenterBottom();
		mFooter.AnchorCenterBottom();
		mFooter.SetDepth(-1f);
		mFooter.SetSizeX(mRoot.size.x);
		mFooter.SetSizeY(110f);

		
		// The back button and the set button share CloseAvaterSelectWindow, which tells them apart
		// by the name btn_set.
		PN_Button mCloseButton = mRootScreen.AddView<PN_Button>();
		
		
		mCloseButton.depth = -20f;
		mCloseButton.SetOnClickDelegate(CloseAvaterSelectWindow);
		mCloseButton.SetTexture(PN_Resources.Load("Textures/_Scene_Common/UI_BackButton", typeof(Texture2D)) as Texture2D);
		mCloseButton.AlignmentLeftBottom();
		mCloseButton.AnchorLeftTop();
		mCloseButton.SetLocation(6f, - 102f);
		
		mCloseButton.name = "BackButton";
		mCloseButton.se = PN_SoundADX.Cancel;

		mCloseButton.SetColliderScale(1.4f, 1.2f);
		
		PN_Button mCheckButton = mRootScreen.AddView<PN_Button>();
		
		mCheckButton.depth = -20f;
		mCheckButton.SetOnClickDelegate(CloseAvaterSelectWindow);
		mCheckButton.SetTexture(PN_Resources.Load("Textures/_Scene_03_Deck/btn_set", typeof(Texture2D)) as Texture2D);
		mCheckButton.AlignmentRightBottom();
		mCheckButton.AnchorRightBottom();
		
		mCheckButton.name = "btn_set";

		mCheckButton.SetSize(153, 96);
		mCheckButton.SetColliderScale(1.2f);
		mCheckButton.se = PN_SoundADX.OK;




		CreateScrollView(bg_scroll, bg_header);
		
	}

	/// <summary>
	/// The five type filters start on, so the first view shows everything; the two sort buttons
	/// start off. Their labels double as the pointer names ButtonDelegate matches, except Other,
	/// which is matched by its identity.
	/// </summary>
	void CreateMaskButtons(ZUIView mHeader)
	{
		ZUIImage mContent;
		float yPos = 0f;
		mContent = mBalanceButton.Create(mHeader, -469f, yPos, -2f, PN_M_Label.Label("monster_balanceType"));
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);
		
		mContent = mGuardButton.Create(mHeader, -344f, yPos, -2f, PN_M_Label.Label("monster_guardType"));
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);

		mContent = mSkyButton.Create(mHeader, - 217f, yPos, -2f, PN_M_Label.Label("monster_skyType"));
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);

		mContent = mReachButton.Create(mHeader, - 92f, yPos, -2f, PN_M_Label.Label("monster_reachType"));
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);
		
		mContent = mOtherButton.Create(mHeader, 30f, yPos, -2f, PN_M_Label.Label("myData_otherLabel"));
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetIdentity("Other");
		mContent.SetColliderScale(1.1f, 1.2f);



		mContent = mRarityButton.CreateSort(mHeader, 229f, yPos, -2f, mRareSortStr);
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);


		mContent = mGetOrderButton.CreateSort(mHeader, 357f, yPos, -2f, mGetOrderStr);
		mContent.AlignmentCenter();
		mContent.AnchorLeftCenter();
		mContent.SetOnClickDelegate(ButtonDelegate);
		mContent.SetColliderScale(1.1f, 1.2f);


		mBalanceButton.ToggleON();
		mGuardButton.ToggleON();
		mSkyButton.ToggleON();
		mReachButton.ToggleON();
		mOtherButton.ToggleON();
	}
	void CreateScrollView(ZUIView tRoot, ZUIView header)
	{
		// Height left for icons between header and footer. The scroll view root is sized to it and
		// placed just below the header.
		float mTotalIconViewHeight = tRoot.size.y - header.size.y - mFooter.size.y;
		float mGap = mTotalIconViewHeight / 3f - ICON_SIZE;
		if (mGap < 0f)
			mGap = 0f;
		float mIconSize = ICON_SIZE + mGap;
		float mContentSize = mIconSize * Mathf.Ceil(mAvaterIconInfos.Count / 3f) + 20f;//위에 gap 10f, 아래 gap 10f.
		
		scrollViewRoot = tRoot.AddView<ZUIView>("ScrollViewRoot");
		
		scrollViewRoot.SetSize(tRoot.size.x - 10f, mTotalIconViewHeight);
		scrollViewRoot.SetLocationY(header.size.y);
		scrollViewRoot.AlignmentCenterTop();
		scrollViewRoot.AnchorCenterTop();
		
		//여기 부터 스크롤뷰.
		CreateDefaultContentView();
	}

	/// <summary>
	/// Drops the old grid and empties the visible list; every rebuild path calls this before adding
	/// entries, so nothing is shown twice.
	/// </summary>
	void ClearScrollViewData()
	{
		if (mScrollView != null)
		{
			mScrollView.DestroyImmediate();
		}
		mSelectAvaterIconInfos.Clear();
	}
	/// <summary>
	/// Shows every icon in stored order without filtering; this is the view used while
	/// IsDefaultMode holds.
	/// </summary>
	void CreateDefaultContentView()
	{
		ClearScrollViewData();

		for (int i = 0; i < mAvaterIconInfos.Count; i++)
		{
			mSelectAvaterIconInfos.Add(mAvaterIconInfos[i]);
		}
		CreateContentView();
	}
	/// <summary>
	/// Lays icons out in three rows that fill column by column and scroll horizontally. The cell
	/// edge is ICON_SIZE plus a third of the spare height, floored at zero. With a 420-high root
	/// the gap is 40 and the cell 140; 7 icons then need ceil(7/3) = 3 columns, so content width is
	/// 3 * 140 + 20 = 440.
	/// </summary>
	void CreateContentView()
	{
		float mGap = scrollViewRoot.size.y / 3f - ICON_SIZE;
		if (mGap < 0f)
			mGap = 0f;
		float mIconSize = ICON_SIZE + mGap;
		float mContentSize = mIconSize * Mathf.Ceil(mSelectAvaterIconInfos.Count / 3f) + 20f;//위에 gap 10f, 아래 gap 10f.
		
		mScrollView = scrollViewRoot.AddView<ZUIScrollView>("MainScrollView");
		mScrollView.SetLocation(0f, 0f);
		mScrollView.SetSize(scrollViewRoot.size.x, scrollViewRoot.size.y);
		mScrollView.SetDepth(-1f);
		mScrollView.SetContentViewSize(mContentSize, scrollViewRoot.size.y);
		mScrollView.SetGridSnapEnabled(false);
		mScrollView.scrollBarIH.visible = false;
		mScrollView.scrollBarIV.visible = false;
		// A value below 2 means the content is no wider than the view. No scrolling is needed
		// then, so the view is shrunk to the content, and startX offsets it so the block of
		// columns sits centred.
		int mScreenGridX = Mathf.CeilToInt(mContentSize / mScrollView.size.x);
		float mGridGap = 0f;
		if (mScreenGridX < 2)
		{
			mGridGap = 0f;

			mScrollView.SetSize (mScrollView.contentView.GetSize ());
			mScrollView.AlignmentCenterTop();
			mScrollView.AnchorCenterTop();
			float startX = mScrollView.size.x / 2f - Mathf.Ceil(mSelectAvaterIconInfos.Count / 3f) / 2f * (ICON_SIZE + mGap);
			mScrollView.SetLocationX (startX);

		}
		
		Vector2 mScaleSize = new Vector2(mIconSize, mIconSize);
		mScaleSize.x /= ICON_SIZE;
		mScaleSize.y /= ICON_SIZE;
		for (int i = 0; i < mSelectAvaterIconInfos.Count; i++)
		{
			ZUIView v = mScrollView.contentView.AddView<ZUIView>("IconView_"+ mSelectAvaterIconInfos[i].type + "_" + mSelectAvaterIconInfos[i].id);
			
			v.SetSize(mIconSize, mIconSize);
			
			PN_Button button = PN_CommonFactory.CreateAvaterIconButton(mSelectAvaterIconInfos[i].type, mSelectAvaterIconInfos[i].id, v);
			
			button.SetSize(new Vector2(ICON_SIZE, ICON_SIZE));
			
			// The picture stays ICON_SIZE, but the collider grows with the cell: a 140 cell gives
			// scale 1.4, so the whole cell is clickable.
			button.SetColliderScale(mScaleSize.x, mScaleSize.y);
			
			// Index i fills down a column first. With a 140 cell, i = 7 gives col 2 and row 1, so
			// the view sits at x 280, y 140.
			int col = Mathf.FloorToInt((float)(i / 3));
			
			v.SetLocationX(mIconSize * col + mGridGap);
			
			
			int row = i % 3;
			
			v.SetLocationY(mIconSize * row);
			
			
			button.SetOnClickDelegate(OnAvaterIconClicked);

			
			// Marks the pending choice, so a rebuild after picking another icon keeps that pick
			// highlighted.
			if (mSelectAvaterIconInfos[i].type == (eAvaterIconType)mSelectedType && mSelectAvaterIconInfos[i].id == mSelectedId)
			{
				SetIconColor(ref button, true);
			}
			// Stretches each child view to the button size. A failure is only logged; the icon is
			// still stored and shown.
			try
			{
				if (button.transform.childCount > 0)
				{
					for (int childIdx = 0; childIdx < button.transform.childCount; childIdx++)
					{
						Transform childTr = button.transform.GetChild(childIdx);
						ZUIView childZUIView = childTr.GetComponent<ZUIView>();
						childZUIView.SetSize(button.size);
					}
				}
			}
			catch (Exception exception)
			{
				PN_Debug.Log(exception);
			}

			
			// Stored so OnAvaterIconClicked can find the entry a clicked button belongs to.
			mSelectAvaterIconInfos[i].button = button;
		}
		
		// The scroll bar lives on the footer, outside the scroll view that ClearScrollViewData
		// destroys, so the previous bar is removed here before a new one is bound to the new view.
		if (mScrollBar != null)
		{
			GameObject.DestroyImmediate(mScrollBar.gameObject);
		}
		mScrollBar = mFooter.AddView<ZUIScrollBar>("ScrollBar", "H");
		mScrollBar.AlignmentCenterTop();
		mScrollBar.AnchorCenterTop();
		mScrollBar.SetSize(mFooter.size.x * 0.6f, 24f);
		
		mScrollBar.SetMinimumRatio(0.25f);
		mScrollBar.SetPresentRatio(0.25f);
		
		mScrollBar.thumbPadding = new RectOffset(6, 6, 0, 0);
		
		mScrollView.SetScrollBarOH(mScrollBar);
		
		// Frame and thumb are custom images; both the thumb and its parent frame are set 14 high
		// inside the 24-high bar.
		mScrollBar.SetFrame(mScrollBar.AddView<ZUIImage>("- Custom Frame"));
		mScrollBar.frame.SetTexture(Resources.Load("Textures/_Scene_04_Fusion/bar_base1", typeof(Texture2D)) as Texture2D);
		
		mScrollBar.SetThumb(mScrollBar.frame.AddView<ZUIImage>("- Custom Thumb"));
		mScrollBar.thumb.SetTexture(Resources.Load("Textures/_Scene_04_Fusion/bar_Y", typeof(Texture2D)) as Texture2D);
		mScrollBar.thumb.SetBorder(8, 8, 0, 0);
		mScrollBar.thumb.SetSizeY(14f);
		mScrollBar.depth = -100f;
		
		mScrollBar.thumb.GetParent().SetSizeY(14f);
		
		mScrollBar.SetColliderPadding(0f, 0f, 0f, 20f);
	}
	
	/// <summary>
	/// Acts only in the Always click state. The type filters update the monster mask and their own
	/// toggle, and Other flips the character toggle; all of these end in ResetContentView. A sort
	/// button that turns on switches the other sort off, and both sort branches rebuild directly.
	/// </summary>
	void ButtonDelegate(ZUIPointer p)
	{
		if (p.state != (int)ZUIClickType.Always)
			return;

		if (p.name == PN_M_Label.Label("monster_balanceType"))
		{
			mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eBalance);
			mBalanceButton.ChangeToggleStatus();
		}
		else if (p.name == PN_M_Label.Label("monster_guardType"))
		{
			mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eGuard);
			mGuardButton.ChangeToggleStatus();
		}
		else if (p.name == PN_M_Label.Label("monster_skyType"))
		{
			mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eSky);
			mSkyButton.ChangeToggleStatus();
		}
		else if (p.name == PN_M_Label.Label("monster_reachType"))
		{
			mPlayerMonsterList.MaskList(PN_PlayerMonsterList.eMASK_TYPE.eReach);
			mReachButton.ChangeToggleStatus();
		}
		else if (p.name == mRareSortStr)
		{
			if (mRarityButton.ChangeSortToggle())
			{
				mGetOrderButton.ToggleOFF();
			}
			RaritySort();
			return;
		}
		else if (p.name == mGetOrderStr)
		{
			if (mGetOrderButton.ChangeSortToggle())
			{
				mRarityButton.ToggleOFF();
			}
			GetTimeSort();
			return;
		}
		else if (p.identity == "Other")
		{
			mOtherButton.ChangeToggleStatus();
		}
		else
			return;

		ResetContentView();
	}

	/// <summary>
	/// True only when all five filters are on and both sorts are off, the one case where the
	/// unsorted full list is shown.
	/// </summary>
	bool IsDefaultMode()
	{
		return mOtherButton.toggleStatus && mReachButton.toggleStatus && mSkyButton.toggleStatus && mGuardButton.toggleStatus && mBalanceButton.toggleStatus && !mRarityButton.toggleStatus && !mGetOrderButton.toggleStatus;
	}

	/// <summary>
	/// Chooses the rebuild in this order: default view, then get-order sort, then rarity sort, else
	/// the filtered list with characters ahead of monsters.
	/// </summary>
	void ResetContentView()
	{
		ClearScrollViewData();
		if (IsDefaultMode())
		{
			CreateDefaultContentView();
			return;
		}
		else if (mGetOrderButton.toggleStatus)
		{
			GetTimeSort();
			return;
		}
		else if (mRarityButton.toggleStatus)
		{
			RaritySort();
			return;
		}

		AddCharData();

		AddMonsterData();
		 
		CreateContentView();
	}

	/// <summary>
	/// Adds character icons only while the Other toggle is on.
	/// </summary>
	void AddCharData()
	{
		if (mOtherButton.toggleStatus)
		{
			foreach (AvaterIconInfo tInfo in this.mAvaterIconInfos)
			{
				if (tInfo.type != eAvaterIconType.Character)
					continue;
				mSelectAvaterIconInfos.Add(tInfo);
			}
		}
	}

	/// <summary>
	/// Follows mPlayerMonsterList's current order, so masking and sorting done on that list decide
	/// which monster icons appear and where.
	/// </summary>
	void AddMonsterData()
	{
		foreach (PN_P_MonsterData monster in this.mPlayerMonsterList.GetList())
		{
			foreach (AvaterIconInfo tInfo in this.mAvaterIconInfos)
			{
				if (tInfo.id != monster.masterId)
					continue;
				if (tInfo.type != eAvaterIconType.Monster)
					continue;
				mSelectAvaterIconInfos.Add(tInfo);
			}
		}
	}
	/// <summary>
	/// When GetSortOrder is true, monsters run from low rarity up and characters come last;
	/// otherwise monsters run from high rarity down and characters come first.
	/// </summary>
	void RaritySort()//희소성순으로.
	{
		ClearScrollViewData();
		
		if (mRarityButton.GetSortOrder())
		{
			mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_Low);
			AddMonsterData();
			AddCharData();
		}
		else
		{
			mPlayerMonsterList.SortList(PN_PlayerMonsterList.eSORT_TYPE.eRarity_High);

			AddCharData();
			
			AddMonsterData();
			
		}
		
		CreateContentView();
	}

	/// <summary>
	/// Keeps the stored server order but drops monsters the mask has removed, and drops characters
	/// while Other is off. The result is reversed when GetSortOrder is true.
	/// </summary>
	void GetTimeSort()
	{
		ClearScrollViewData();

		for (int i = 0; i < mAvaterIconInfos.Count; i++)
		{
			AvaterIconInfo info = mAvaterIconInfos[i];

			if (info == null)
				continue;

			if (mOtherButton.toggleStatus && info.type == eAvaterIconType.Character)
			{
				mSelectAvaterIconInfos.Add(info);
			}
			else if (info.type == eAvaterIconType.Monster)
			{
				if (this.mPlayerMonsterList.GetList().Any ( x =>{ return x.masterId == info.id;}))
				{
					mSelectAvaterIconInfos.Add(info);

				}
			}
		}

		if (mGetOrderButton.GetSortOrder())
		{
			mSelectAvaterIconInfos.Reverse();
		}

		CreateContentView();
	}
	/// <summary>
	/// Identities that fail to parse are ignored, and so is a click on the pending choice.
	/// Otherwise the clicked entry is highlighted and becomes the pending choice, and every other
	/// visible entry is reset.
	/// </summary>
	public void OnAvaterIconClicked(ZUIPointer p)
	{
		int tId;
		int tType;
		if (!PN_CommonFactory.GetAvaterIconInfoByButtonIdentity(p.identity, out tId, out tType))
			return;
		PN_Button tAvaterIconButton = p.gameObject.transform.GetComponent<PN_Button>();
		if (tId == mSelectedId && tType == mSelectedType)
			return;
		foreach (AvaterIconInfo tInfo in mSelectAvaterIconInfos)
		{
			if (tInfo.button == tAvaterIconButton)
			{
				SetIconColor(ref tInfo.button, true);
				
				
				mSelectedId = tId;
				mSelectedType = tType;
				continue;
			}
			SetIconColor(ref tInfo.button);
		}
	}
	void SetIconColor(ref PN_Button tButton)
	{
		SetIconColor(ref tButton, false);
	} 
	/// <summary>
	/// The child count is read before CheckIcon is added, so the new check mark keeps its own
	/// colour. Deselecting sets the button and its children back to 0xFFFFFFFF and destroys any
	/// child named CheckIcon.
	/// </summary>
	void SetIconColor(ref PN_Button tButton, bool tSelect)
	{
		int mChildCount = tButton.transform.childCount;
		if (tSelect)
		{
			tButton.SetColor(0xFF777777);

			
			if (mChildCount > 0)
			{
				for (int i = 0; i < mChildCount; i++)
				{
					ZUIImage mChild = tButton.transform.GetChild(i).GetComponent<ZUIImage>();
					mChild.SetColor(0xFF777777);

				}
			}
			

			ZUIImage btn_checkicon = tButton.AddView<ZUIImage>("CheckIcon");
			btn_checkicon.LoadTexture("TextureNew/00.common/UI/avater/icon_check");
			btn_checkicon.AlignmentRightBottom();
			btn_checkicon.AnchorRightBottom();
			
			return;
		}
		tButton.SetColor(0xFFFFFFFF);
		
		if (mChildCount > 0)
		{
			for (int i = 0; i < mChildCount; i++)
			{
				ZUIImage mChild = tButton.transform.GetChild(i).GetComponent<ZUIImage>();
				mChild.SetColor(0xFFFFFFFF);
				if (mChild.name == "CheckIcon")
				{
					mChild.Destroy();
				}
			}
		}
	}
	/// <summary>
	/// The set button with a changed pick saves through IE_ModifyPlayerIcon, which closes the
	/// window when done. The back button, or the set button with no change, closes at once without
	/// saving.
	/// </summary>
	public void CloseAvaterSelectWindow(ZUIPointer p)
	{
		if (mRootScreen == null)
		{return;}
		if (p.name == "btn_set")
		{
			if (PN_Player.icon_graphic_id != mSelectedId || PN_Player.icon_graphic_type != mSelectedType)
			{
				mRootScreen.StartCoroutine(IE_ModifyPlayerIcon());
				return;
			}
		}
		mMyDataWindow.mOpenAvaterSelectWindow = false;
		mRootScreen.DestroyImmediate();
	}
	/// <summary>
	/// PN_Player is updated before the request goes out. The window is destroyed last, after the
	/// network coroutine, one more frame and the MyData icon refresh, because this coroutine runs
	/// on mRootScreen.
	/// </summary>
	IEnumerator IE_ModifyPlayerIcon()
	{
		PN_Player.icon_graphic_id = mSelectedId;
		PN_Player.icon_graphic_type = mSelectedType;
		PN_NetPlayerAPI tAPI = new PN_NetPlayerAPI();
		tAPI.SetIconData(PN_Player.icon_graphic_id, PN_Player.icon_graphic_type);
		yield return mRootScreen.StartCoroutine(PN_Network.IE_ConnectNetwork(mRootScreen));
		yield return null;
		mMyDataWindow.ModifyPlayerIcon();
		mMyDataWindow.mOpenAvaterSelectWindow = false;
		mRootScreen.DestroyImmediate();
	}
}

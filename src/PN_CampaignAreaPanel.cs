/*
 * Builds one clickable area tile for the campaign area-select screen: a frame, a thumbnail, a
 * title plate with the area name, up to three mission-clear marks and a state marker. Initialize
 * must run first, since it stores the area data, stage view and screen that every later method
 * reads. SetupStateIcon picks the marker from the area's playable and clear flags and from
 * progress kept in PlayerPrefs. IE_PlayClearAnim and IE_PlayUnlockAnim are coroutines that play
 * the clear and unlock effects afterwards, and the unlock effect runs only when SetupStateIcon has
 * created a lock icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class PN_CampaignAreaPanel : ZUIView
{
	/// <summary>
	/// Maps a mark's 1-based position to its texture name, so only positions 1 to 3 have an entry.
	/// </summary>
	Dictionary<int, string> mMissionCrearIconName = new Dictionary<int, string>() { {1, "mark_mission1_L"}, {2, "mark_mission2_L"}, {3, "mark_mission3_L"} };

	protected ZUIView mRoot {
		get {
			return this;
		}
	}

	private PN_P_AreaData mAreaData;
	private ZUIImage mAreaFrame;
	private ZUIImage mAreaBG;
	private ZUIImage mAreaTitle;
	private ZUIView mStageView;
	private ZUIScreen mScreen;
	private PN_CampaignLockIcon mLockIcon;
	private PN_Battle_ResultSkipButton mSkipButton;
	
	public PN_P_AreaData areaData {
		get {
			return mAreaData;
		}
	}

	/// <summary>
	/// True when no skip button exists or it has been clicked; IE_PlayUnlockAnim creates the button
	/// before it polls this.
	/// </summary>
	private bool isSkip {
		get {
			return mSkipButton == null || (mSkipButton != null && mSkipButton.isClicked);
		}
	}

	public virtual void Initialize(PN_P_AreaData tAreaData, ZUIInteraction.OnClickDelegate CallBack, ZUIView tView, ZUIScreen tScreen)
	{
		mStageView = tView;
		mScreen = tScreen;
		mAreaData = tAreaData;

		// The frame carries the click callback and identifies itself by the area's master id. Its
		// collider is padded and widened so the clickable region is larger than the texture.
		var areaFrame	= mRoot.AddView<ZUIImage>("Area Frame");
		areaFrame.AlignmentCenter();
		areaFrame.AnchorCenter();
		areaFrame.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "area_flame", typeof(Texture)) as Texture);
		areaFrame.SetLocation(0, 0);
		areaFrame.SetIdentity(tAreaData.masterId.ToString());
		areaFrame.SetDepth(-11);
		areaFrame.SetOnClickDelegate(CallBack);
		mAreaFrame = areaFrame;
		areaFrame.SetColliderPadding(0, 0, 35, 10);
		areaFrame.SetColliderScale(1.1f, 1f);
		
		var areaBackImage = mRoot.AddView<ZUIImage>("Area Image");
		areaBackImage.AlignmentCenter();
		areaBackImage.AnchorCenter();
		// The thumbnail name is the master id padded to two digits, e.g. area 7 loads
		// "thum_area_07".
		areaBackImage.SetTexture(PN_Resources.Load("Sprites/@AreaThumbnail", "thum_area_" + string.Format("{0:D2}", tAreaData.masterId), typeof(Texture)) as Texture);
		areaBackImage.SetLocation(0, 0);
		areaBackImage.SetDepth(-10);
		mAreaBG = areaBackImage;
		
		var areaTitleView = mRoot.AddView<ZUIImage>("Area Title");
		areaTitleView.AlignmentCenter();
		areaTitleView.AnchorCenter();
		areaTitleView.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", "title_area_", typeof(Texture)) as Texture);
		areaTitleView.SetBorder( 30, 45, 25, 30 );
		areaTitleView.SetSize(365, 60);
		// The title plate is centred on the frame's top edge by moving it up half the frame
		// height.
		areaTitleView.SetLocation(0, -(areaFrame.size.y / 2));
		areaTitleView.SetDepth(-12);
		mAreaTitle = areaTitleView;

		var areaTitle = areaTitleView.AddView<ZUILabel>("Title Name");
		areaTitle.AlignmentCenter();
		areaTitle.AnchorCenter();
		areaTitle.SetFontSize(24);
		areaTitle.SetColor(0xFFFFFEE7);
		areaTitle.SetEffectType(ZUIRenderer.ZUIEffectType.StrongOutline);
		areaTitle.SetShadowScale(2, 2);
		areaTitle.SetEffectColor(0xFF390B00);
		areaTitle.SetDepth(-13);
		areaTitle.SetText(tAreaData.name);

		var cnt = GetCrearMissionNum(tAreaData);
		// The count is capped at 3 because the icon-name table has only three entries.
		if (cnt > 3) {
			cnt = 3;
		}
		for (int index = 0; index < cnt; index++) {
			var crearMissionIcon = mRoot.AddView<ZUIImage>("Mission Clear " + index);
			crearMissionIcon.AlignmentCenterBottom();
			crearMissionIcon.AnchorCenterBottom();
			crearMissionIcon.SetTexture(PN_Resources.Load("Textures/_Scene_02_Campaign/QuestAreaSelect", mMissionCrearIconName[(index + 1)], typeof(Texture2D)) as Texture2D);
			// Positions spread the marks around the centre: one mark sits at (0,15); two sit at
			// (-30,15) and (30,21); three sit at (-60,15), (0,21) and (60,15), so the middle one
			// is raised.
			if (index == 0) {
				if (cnt == 1) {
					crearMissionIcon.SetLocation(0, 15);
				} else if (cnt == 2) {
					crearMissionIcon.SetLocation(-30, 15);
				} else {
					crearMissionIcon.SetLocation(-60, 15);
				}
			} else if (index == 1) {
				if (cnt == 2) {
					crearMissionIcon.SetLocation(30, 21);
				} else {
					crearMissionIcon.SetLocation(0, 21);
				}
			} else {
				crearMissionIcon.SetLocation(60, 15);
			}
			crearMissionIcon.depth = -20;
		}

		SetupStateIcon();

		CreateEventIcon( tAreaData, areaFrame );
	}

	private void SetupStateIcon()
	{
		// プレイ不可
		if (mAreaData.playable == false) {
			mAreaBG.SetColor(0xFF777777);
			mAreaTitle.SetColor(0xFF777777);
			mAreaFrame.SetColor(0xFF777777);
			
			var lockView	= mAreaBG.AddView<PN_CampaignLockIcon>("Lock View");
			lockView.AlignmentCenter();
			lockView.AnchorCenter();
			lockView.SetLocation( 0, 0 );
			lockView.SetScale( 0.8f );
			lockView.SetDepth( -10 );
			lockView.Initialize( mStageView );
			mLockIcon		= lockView;
		}
		// クリア演出
		else if( mAreaData.clearFlag ) {
			// PlayerPrefs.GetInt returns 0 when the key is missing. The clear label is drawn at
			// once unless this area is the last cleared one and its id is above the stored value;
			// IE_PlayClearAnim draws the same label with an appear animation.
			int clearAnimId		= PlayerPrefs.GetInt( "CLEAR_AREA_ANIM_ID_KEY" );
			PN_P_AreaData data	= PN_P_AreaData.GetLastClearAreaData();
			if(mAreaData.masterId <= clearAnimId || (mAreaData != null && mAreaData.masterId != data.masterId)) {
				var clearTextIcon		= mAreaTitle.AddView<PN_CampaignTextIcon>("clear");
				clearTextIcon.AlignmentLeftTop();
				clearTextIcon.AnchorLeftTop();
				clearTextIcon.SetDepth( -14 );
				clearTextIcon.Initialize( "txt_txt_clear_ssa" );
				clearTextIcon.SetLocationY(20);
				clearTextIcon.SetRotation( 25 );
			}
		} 
		// プレイ可能
		else if ( mAreaData.playable ) {
			int unlockAnimId	= PlayerPrefs.GetInt( "UNLOCK_AREA_ANIM_ID_KEY" );
			int newAreaId		= PN_P_AreaData.GetNewAreaId();
			// A lock is placed over the newest unlocked area when its id is above the stored
			// unlock id, and never over area 1. IE_PlayUnlockAnim later plays this lock's
			// animation.
			if( mAreaData.masterId == newAreaId && mAreaData.masterId > unlockAnimId && mAreaData.masterId != 1) {
				var lockView	= mAreaBG.AddView<PN_CampaignLockIcon>("Lock View");
				lockView.AlignmentCenter();
				lockView.AnchorCenter();
				lockView.SetLocation( 0, 0 );
				lockView.SetScale( 0.7f );
				lockView.SetDepth( -40 );
				lockView.Initialize( mStageView );
				mLockIcon		= lockView;
			}
		}
	}

	// イベントアイコンの登録
	private void CreateEventIcon( PN_P_AreaData tAreaData, ZUIView tAreaFrame )
	{
		// ゲームイベント(バトル系)
		PN_GameEventManager.Instance.ShowCampaignAreaUI( tAreaData, tAreaFrame );

		// 塔防り（特集）イベント
		var eventList		= PN_CommonUtility.GetCurrentTDEvent();
		// The return after the first icon is added means an area shows at most one tower-defence
		// event icon, taken from the first matching detail entry.
		foreach( var eventData in eventList ) {
			var eventDetailList = PN_CommonUtility.GetTDEventDetailData(eventData.category);
		
			foreach (var detailData in eventDetailList) {
				bool isView		= false;
				// 条件をチェック
				switch ((eEventTowerDefenceDetailTargetType)detailData.target_type) {
				case eEventTowerDefenceDetailTargetType.All:
					if (tAreaData.playable) {
						isView	= true;
					}
					break;
				case eEventTowerDefenceDetailTargetType.Area:
					if (tAreaData.masterId == detailData.target_id && tAreaData.playable) {
						isView	= true;
					}
					break;
				// Unlike the All and Area cases, the Stage and Quest cases do not check whether
				// the area itself is playable; one playable matching stage or quest is enough.
				case eEventTowerDefenceDetailTargetType.Stage:
					var stageList	= tAreaData.GetStageListData();
					foreach (var stage in stageList) {
						if (stage.masterId == detailData.target_id && stage.playable) {
							isView	= true;
							break;
						}
					}
					break;
				case eEventTowerDefenceDetailTargetType.Quest:
					var stageList2	= tAreaData.GetStageListData();
					foreach (var stage in stageList2) {
						var questList	= stage.GetQuestList();
						foreach (var quest in questList) {
							var questData	= quest.Value;
							if (questData.playable && questData.masterId == detailData.target_id) {
								isView	= true;
								break;
							}
						}
					}
					break;
				}
				
				if (isView) {
					var campaignEventIcon	= tAreaFrame.AddView<PN_CampaignEventIcon>("EventIcon");
					campaignEventIcon.Initialize(detailData.icon_id);
					campaignEventIcon.AnchorCenter();
					campaignEventIcon.AlignmentCenter();
					campaignEventIcon.SetDepth(-30);
					campaignEventIcon.SetLocation( 100, -150 );
					return;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the highest mission slot, counted from 1, that every stage of the area has fully
	/// cleared. A stage counts for slot i when every playable quest has cleared its missions up to
	/// slot i. Each quest's walk stops at its first uncleared mission, so only leading cleared
	/// missions count. Example: two stages, each with two playable quests that have cleared
	/// missions 1 and 2 only. Each stage then scores slots 0 and 1, crearCnt becomes {2,2,0,0,0},
	/// and the result is 2. An area with no stages returns 5, which Initialize caps at 3.
	/// </summary>
	private int GetCrearMissionNum(PN_P_AreaData tAreaData)
	{
		var stageHash	= tAreaData.GetStageList();
		int missionCrearNum	= 0;
		int[] crearCnt	= new int[5];
		foreach (var item in stageHash) {
			var stageData	= item.Value;
			var questHash	= PN_P_QuestData.GetPlayableQuestDictByStageId(stageData.masterId);
		
			int[] questCrearCnt	= new int[5];
			foreach (var item1 in questHash) {
				var questData	= item1.Value;
				for (int missionIndex = 0; missionIndex < questData.missionIdList.Length; missionIndex++) {
					var missionId	= questData.missionIdList[missionIndex];
					// Mission ids missing from the table are looked up as id 1 instead.
					if (!PN_P_MissionData.hash.ContainsKey(missionId)) {
						missionId	= 1;
					}
					
					var missionData	= PN_P_MissionData.hash[missionId];
					if (missionData.clearFlag) {
						questCrearCnt[missionIndex]++;
					} else {
						break;
					}
				}
			}
			for (int index = 0; index < questCrearCnt.Length; index++) {
				if (questHash.Count <= questCrearCnt[index]) {
					crearCnt[index]++;
				}
			}
		}
		
		for (int index = 0; index < crearCnt.Length; index++) {
			if (stageHash.Count <= crearCnt[index]) {
				missionCrearNum	= 1 + index;
			}
		}
		
		return missionCrearNum;
	}
	
	/// <summary>
	/// Adds the clear label to the title and waits for its appear animation to finish.
	/// </summary>
	public System.Collections.IEnumerator IE_PlayClearAnim ()
	{
		var clearTextIcon		= mAreaTitle.AddView<PN_CampaignTextIcon>("clear");
		clearTextIcon.AlignmentLeftTop();
		clearTextIcon.AnchorLeftTop();
		clearTextIcon.SetDepth( -14 );
		clearTextIcon.Initialize ( "txt_txt_clear_ssa" );
		clearTextIcon.SetLocationY( 20 );
		clearTextIcon.SetRotation( 25 );
		clearTextIcon.AppearAnim();
		yield return new WaitForSeconds( PN_CampaignTextIcon.APPEAR_DURATION_TIME );

	}
	
	public System.Collections.IEnumerator IE_PlayUnlockAnim ()
	{
		// This ends at once when SetupStateIcon placed no lock.
		if( mLockIcon == null ) {
			yield break;
		}
		ShowSkipButton();
		SsSprite tSprite		= mLockIcon.GetComponent<SsSprite>();
		tSprite.Play();
		
		while( tSprite.IsPlaying() ) {
			if( isSkip ) {
				PN_SoundADX.StopSEAll();
				// A skip stops sound effects and raises the sprite speed so the rest of the
				// animation finishes almost at once.
				tSprite.Speed		= 1000;
				break;
			}
			yield return null;
		}
		
		HideSkipButton();
		
		// After the lock animation ends, a "new" label appears where the clear label would sit.
		var newTextIcon		= mAreaTitle.AddView<PN_CampaignTextIcon>("clear");
		newTextIcon.AlignmentLeftTop();
		newTextIcon.AnchorLeftTop();
		newTextIcon.SetDepth( -14 );
		newTextIcon.Initialize("txt_txt_new_ssa" );
		newTextIcon.SetLocationY( 20 );
		newTextIcon.SetRotation( 25 );
		newTextIcon.AppearAnim();
		
		yield return new WaitForSeconds( PN_CampaignTextIcon.APPEAR_DURATION_TIME );
	}
	
	private void ShowSkipButton()
	{
		// The skip button is added to the screen rather than to this panel, at x = -100.
		mSkipButton		= mScreen.AddView<PN_Battle_ResultSkipButton>("Area Skip Button");
		mSkipButton.Initialize();
		mSkipButton.SetDepth( -1 );
		mSkipButton.SetLocationX( -100 );
	}
	
	private void HideSkipButton()
	{
		if( mSkipButton == null ) {
			return;
		}
		mSkipButton.HideAnimation();
	}
}

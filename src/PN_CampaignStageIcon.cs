/*
 * Builds one stage marker on the campaign map: a base image, a round button on top, marks for
 * cleared missions, and a lock, text, blinking or event icon as the stage data calls for.
 * Initialize picks the state from the stage data and from the PlayerPrefs ids of the clear and
 * unlock animations already shown. A stage that has just been cleared or just unlocked is drawn in
 * its earlier look, so that IE_PlayClearIconAnim or IE_PlayUnlockIconAnim can animate the change.
 * Both coroutines use the views that Initialize stores, and the unlock one also needs the lock
 * icon it created.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class PN_CampaignStageIcon : ZUIView
{
	enum eStageIconType
	{
		Normal,
		Boss,
		ClearNormal,
		ClearBoss,
	}
	
	enum eStageBaseIconType
	{
		Normal,
		OneMissionClear,
		TwoMissionClear,
		AllMissionClear,
		Boss,
	}
	
	
	private const string TEX_PATH = "Textures/_Scene_02_Campaign/QuestAreaAndStage";

	//鍵アイコン
	private PN_CampaignLockIcon mLockIcon;

	//ステージ情報
	private PN_P_StageData mStageData;

	//ステージアイコンのファイル名
	private Dictionary<eStageIconType,string> mStageIconName
		= new Dictionary<eStageIconType, string>
		{
			{eStageIconType.Normal,"icon_stage"},
			{eStageIconType.Boss,"icon_boss"},
			{eStageIconType.ClearNormal,"icon_stage_clear"},
			{eStageIconType.ClearBoss,"icon_boss_clear"}
		};

	//ステージ背景アイコンのファイル名
	private Dictionary<eStageBaseIconType,string> mStageBaseIconName
		= new Dictionary<eStageBaseIconType, string>
		{
			{eStageBaseIconType.Normal,"point_0"},
			{eStageBaseIconType.OneMissionClear,"point_1"},
			{eStageBaseIconType.TwoMissionClear,"point_2"},
			{eStageBaseIconType.AllMissionClear,"point_3"},
			{eStageBaseIconType.Boss,"point_boss"}
		};
	
	/// <summary>
	/// The icon itself is the root that every child view hangs from.
	/// </summary>
	private ZUIView mRoot {
		get { return this; }
	}
	private ZUIImage mStageButton;
	private ZUIImage mStageBase;
	
	/// <summary>
	/// Set from isLastStageByArea; the last stage of an area uses the boss textures and animations.
	/// </summary>
	private bool mIsBossIcon;

	//クリアアニメーションをスキップするボタン
	private PN_Battle_ResultSkipButton mSkipButton = null;

	//ステージView
	private PN_Campaign_StageView mStageView = null;
	
	#region 初期処理
	
	public PN_P_StageData stageData {
		get { return mStageData; }
	}
	
	/// <summary>
	/// 描画処理
	/// </summary>
	/// <param name="tStageView">PN_Campaign_StageView新しくステージを開いたらクリアイベントが発生するので、Campaign_StageViewを渡しておく</param>
	/// <param name="tStageData">ステージ情報</param>
	/// <param name="isLastStageByArea">エリア右端のステージか</param>
	public void Initialize(PN_Campaign_StageView tStageView,PN_P_StageData tStageData,bool isLastStageByArea)
	{
		mIsBossIcon = isLastStageByArea;
		
		mStageData = tStageData;
		mStageView = tStageView;
		
		
		//ステージ背景
		var tStageBase = mRoot.AddView<ZUIImage> ("Stage Base");
		
		tStageBase.AlignmentCenter();
		tStageBase.AnchorCenter ();
		
		mStageBase = tStageBase;
		
		//丸いボタン
		var tStageBtn = tStageBase.AddView<PN_Button> ();

		//for チュートリアル
		tStageBtn.SetTutorialThresold(eTutorialStatus.Start);
		
		// The button copies the base's depth, so it sits on the same depth as its parent.
		tStageBtn.depth = tStageBase.GetDepth();
		// Clicks are handled by the stage view, not by this icon.
		tStageBtn.SetOnClickDelegate (tStageView.OnClicked);
		
		tStageBtn.name = "Stage Button";
		tStageBtn.se = PN_SoundADX.Click;
		tStageBtn.interaction.throwToParent = false;
		
		tStageBtn.SetColliderPadding(0,0,0,15);
		tStageBtn.AlignmentCenter ();
		tStageBtn.AnchorCenterBottom ();
		tStageBtn.SetColor(0xffffffff);
		
		tStageBtn.SetLocationY (5);
		
		tStageBtn.SetIdentity("Stage :" + tStageData.masterId);
		
		mStageButton = tStageBtn;

		string tStageIconFileName = string.Empty; //ステージアイコンのファイル名
		string tStageBaseIconFileName = string.Empty; //ステージ背景アイコンのファイル名

		// GetInt returns 0 when the key is absent, so no stage id is treated as having shown its
		// clear animation.
		int tClearAnimationId = PlayerPrefs.GetInt ("CLEAR_STAGE_ANIM_ID_KEY");
		// The next test treats a cleared stage as already shown unless it is the last-cleared
		// stage and its id is above the stored clear id. For example, with stage 5 last cleared
		// and a stored id of 4, stage 5 falls to the else branch and is drawn uncleared, ready for
		// IE_PlayClearIconAnim.
		PN_P_StageData tLastClearStageData = PN_P_StageData.GetLastClearStageData ();

		//クリア済みで、クリアアニメーションを見せ終わったステージ　かどうか
		if (tStageData.clearFlag && (tStageData.masterId <= tClearAnimationId
			 || tLastClearStageData == null
			 || tStageData.masterId != tLastClearStageData.masterId)) 
		{				
			//表アイコンを設定
		
			//クリアしたステージの表アイコンを設定
			if (mIsBossIcon) {
				tStageIconFileName = mStageIconName [eStageIconType.ClearBoss];
			} else {
				tStageIconFileName = mStageIconName [eStageIconType.ClearNormal];
			}

			//ミッションのクリアモード
			eClearMissionMode tClearMode = tStageData.ClearMissionMode ();

			// The default case covers three missions and any other value the mode may hold.
			switch (tClearMode)
			{
			case eClearMissionMode.None: //ミッションをクリアしていない

				//クリアしたステージのアイコンの背景を表示
				if (mIsBossIcon) {
					// Without mission marks, only boss stages get a different base.
					tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.Boss];
				} else {
					tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.Normal];
				}
				break;

			case eClearMissionMode.One: //1つミッションをクリアしている

				//クリアしたステージのアイコンの背景を表示 ＆ クリアしたミッションの印を表示
				tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.OneMissionClear];
				
				// Marks are spread along x: one at 0, two at ±18, and three at -36, 0 and +36,
				// with the middle one raised to y = 10.
				CreateMissionIcon ("mark_mission1_S", new Vector2 ( -0, 5), tStageBase);
				break;
				
			case eClearMissionMode.Two: //2つミッションをクリアしている
				          
				//クリアしたステージのアイコンの背景を表示 ＆ クリアしたミッションの印を表示
				tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.TwoMissionClear];
				
				CreateMissionIcon ("mark_mission2_S", new Vector2 ( -18, 5), tStageBase);			
				CreateMissionIcon ("mark_mission1_S", new Vector2 ( +18, 5), tStageBase);
				break;
				
			default: //3つミッションをクリアしている
				          
				//クリアしたステージのアイコンの背景を表示 ＆ クリアしたミッションの印を表示
				tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.AllMissionClear];
				
				CreateMissionIcon ("mark_mission2_S", new Vector2 ( -36, 5), tStageBase);
				CreateMissionIcon ("mark_mission3_S", new Vector2 ( -00,10), tStageBase);				
				CreateMissionIcon ("mark_mission1_S", new Vector2 ( +36, 5), tStageBase);

				break;
			}//end switch


			//クリアしたアイコンの上に「clear」アニメーションを表示
			CreateStateIcon (tStageBase, "txt_txt_clear_ssa");

		} 
		else //未クリア、もしくは今クリアしたばかりのステージなら
		{
			// This branch also receives a just-cleared stage, which keeps the uncleared textures
			// until its clear animation runs.
			if (isLastStageByArea) {
				tStageIconFileName = mStageIconName [eStageIconType.Boss];
				tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.Boss];
			} else {
				tStageIconFileName = mStageIconName [eStageIconType.Normal];
				tStageBaseIconFileName = mStageBaseIconName [eStageBaseIconType.Normal];
			}

			int tUnlockAnimationId = PlayerPrefs.GetInt ("UNLOCK_STAGE_ANIM_ID_KEY");
			// A stage gets a lock if it is not playable, or if it is the newest stage and its id
			// is above the stored unlock id, except stage 1. For example, with new stage 6 and a
			// stored id of 5, stage 6 is locked even though it is playable, so
			// IE_PlayUnlockIconAnim can break the lock.
			int tNewStageId = PN_P_StageData.GetNewStageId ();
		

			//今解放したステージ　もしくは　プレイしたことがないステージ　なら鍵をかける
			if (!tStageData.playable || (tStageData.masterId > tUnlockAnimationId && tNewStageId == tStageData.masterId && tStageData.masterId != 1)) {
				//プレイしたことがない場合は丸いボタンの色を薄くする
				if (!tStageData.playable) {
					// Only unplayable stages are dimmed; a newly unlocked stage keeps full colour
					// under its lock.
					tStageBtn.SetColor (0xFFBBBBBB);
					tStageBase.SetColor (0xFFBBBBBB);
				}

				CreateLockIcon(tStageBase);//鍵を作成する
			}
			else if(!tStageData.clearFlag){				
				// A playable, uncleared stage hides the button image and shows a blinking
				// animation instead. A just-cleared stage that is not locked gets neither.
				mStageButton.SetAlpha(0);
				
				//常時点滅アニメーションを追加する
				//ボスステージかどうかによって呼び出すアイコンが違う
				CreateStageAnimView (mIsBossIcon ? "map_point_boss_point_ssa" : "map_point_new_point_ssa", 0);
			}
		
		}

		//画像設定
		tStageBtn.SetTexture(PN_Resources.Load(TEX_PATH, tStageIconFileName, typeof(Texture2D)) as Texture2D);
		// Textures are set after the branches, because each branch only chooses the file names.
		tStageBase.SetTexture(PN_Resources.Load(TEX_PATH, tStageBaseIconFileName, typeof(Texture2D)) as Texture2D);
		
		//タッチ範囲を少し広げる 
		mStageButton.SetColliderScale(1.2f);
		
		//イベントのアイコンなどを作る
		CreateEventIcon ();
	}

	//イベントのアイコンを作成する
	private void CreateEventIcon()
	{
		// The game-event manager adds its own stage UI onto the base image before any
		// tower-defence icon is added.
		PN_GameEventManager.Instance.ShowCampaignStageUI (mStageData, mStageBase);

		//TDイベントのアイコンの表示
		List<PN_M_Event_TowerDefence> tEventList = PN_CommonUtility.GetCurrentTDEvent ();
		
		// Details are checked in list order; the first one that matches adds its icon and ends the
		// method, so at most one icon appears.
		foreach (PN_M_Event_TowerDefence tED in tEventList) {
			List<PN_M_EventTowerDefenceDetail> tEDD = PN_CommonUtility.GetTDEventDetailData (tED.category);
					
			//表示条件に合致するか？
			foreach (PN_M_EventTowerDefenceDetail tEventDetail in tEDD) {
						
				bool tIsShow = false;
						
				//指定の対象の種類は？
				switch ((eEventTowerDefenceDetailTargetType)tEventDetail.target_type) {
				// All and Stage both require the stage to be playable; Area matches on the area id
				// alone.
				case eEventTowerDefenceDetailTargetType.All:					
					if (mStageData.playable) {
						tIsShow = true;
					}
					break;
				case eEventTowerDefenceDetailTargetType.Area:						
					//エリアIDが等しい
					if (mStageData.areaId == tEventDetail.target_id) {
						tIsShow = true;
					}
					break;
				case eEventTowerDefenceDetailTargetType.Stage:
					//文字通りステージの場合
					if (mStageData.masterId == tEventDetail.target_id && mStageData.playable) {
						tIsShow = true;
					}
					break;
				case eEventTowerDefenceDetailTargetType.Quest:																
					
					//あるステージに含まれているクエストを参照する
					Dictionary<int,PN_P_QuestData> tQuestList = mStageData.GetQuestList ();
					foreach(KeyValuePair<int,PN_P_QuestData> tQuestData in tQuestList )
					{
						PN_P_QuestData tQD = tQuestData.Value;

						if(tQD.playable && tQD.masterId == tEventDetail.target_id)
						{
							tIsShow = true;
							// This break leaves only the quest loop; the break that follows leaves
							// the switch.
							break;
						}
					}
					break;
				default:
					break;
				}

				//アイコン表示
				if (tIsShow) {
					PN_CampaignEventIcon tEventIcon = mStageBase.AddView<PN_CampaignEventIcon> ("EventIcon");
					tEventIcon.Initialize (tEventDetail.icon_id);
					tEventIcon.AnchorCenter ();
					tEventIcon.AlignmentCenter ();
					tEventIcon.SetDepth(-30);
					
					tEventIcon.SetLocation (14, -130);
					
					//1つ表示したら2つ目は表示しない
					return;
				}

			}//end foreach
		}//end foreach
	}

	/// <summary>
	/// Places a text animation up and to the left of the base, tilted 30 degrees at 0.7 scale, and
	/// returns it so callers can start its appear motion.
	/// </summary>
	private PN_CampaignTextIcon CreateStateIcon(ZUIImage tIcon,string tPath)
	{
		var tTextIcon = tIcon.AddView<PN_CampaignTextIcon> ("State View");
		tTextIcon.Initialize(tPath);
		tTextIcon.AlignmentCenter();
		tTextIcon.AnchorCenter ();
		tTextIcon.SetLocation(-30,-70);
		tTextIcon.SetDepth(-150);
		tTextIcon.SetScale(0.7f);
		tTextIcon.SetRotation(30f);
		return tTextIcon;
	}

	//鍵アイコンを作成する
	private void CreateLockIcon(ZUIImage tIcon)
	{
		var tLockIcon = tIcon.AddView<PN_CampaignLockIcon> ("Lock View");
		// The lock gets the stage view, which it may use when the lock is broken later.
		tLockIcon.Initialize (mStageView);
		tLockIcon.AlignmentCenter ();
		tLockIcon.AnchorCenter ();
		tLockIcon.SetLocation (0, 6);			
		tLockIcon.SetScale (0.4f);
		tLockIcon.SetDepth (-100);
		mLockIcon = tLockIcon;
	} 

	//クリアしたミッションの印を表示する
	private void CreateMissionIcon(string tName,Vector2 tLocation,ZUIView tRoot)
	{
		//クリアしたミッションの表示
		var tAdditionIcon = tRoot.AddView<ZUIImage> ("missionIcon");
		tAdditionIcon.AlignmentCenter();
		tAdditionIcon.AnchorCenter ();
		tAdditionIcon.SetTexture(PN_Resources.Load(TEX_PATH, tName, typeof(Texture2D)) as Texture2D);			
		tAdditionIcon.SetLocation(tLocation);
		tAdditionIcon.SetDepth(-1);
	}

	#endregion
	

	#region ロック解除アニメの描画
	
	/// <summary>
	/// Needs mLockIcon, which is only set when Initialize drew this stage as locked.
	/// </summary>
	public IEnumerator IE_PlayUnlockIconAnim()
	{
		//鍵アニメーションを表示
		yield return PN_SceneManager.GetInstance().StartCoroutine(mLockIcon.IE_PlayBreakAnim());
			
		//「new」アニメを表示する
		var tTextIcon = CreateStateIcon (mStageBase, "txt_txt_new_ssa");
		tTextIcon.AppearAnim ();
		
		// The button image is hidden from here on, and the blinking animation added below takes
		// its place.
		mStageButton.SetAlpha(0);
		
		//常時点滅アニメーションを追加する
		//ボスステージかどうかによって呼び出すアイコンが違う
		CreateStageAnimView (mIsBossIcon ? "map_point_boss_point_ssa" : "map_point_new_point_ssa", 0);

		//「new」アニメを見せるために待ってから終わる
		yield return new WaitForSeconds (PN_CampaignTextIcon.APPEAR_DURATION_TIME);
	}

	
	//ステージボタンの上にアニメーションを追加する
	private ZUIView CreateStageAnimView(string tPath,int tPlayCount)
	{	
		// Animations come from "Animation/UI/MapPoint"; the boss, new and clear point variants are
		// chosen by callers.
		SsAnimation tAnim = (SsAnimation)PN_Resources.Load ("Animation/UI/MapPoint", tPath, typeof(SsAnimation));
		
		var tAnimView = mStageButton.AddView<ZUIView> ("Anim");
		
		tAnimView.AlignmentCenter ();
		tAnimView.AnchorCenterBottom ();
		tAnimView.SetLocationY (32);
										
		var tAnimTex= tAnimView.AddComponent<SsSprite> ();
		
		tAnimTex.name = "Anim";
		tAnimTex.Animation = tAnim;
		tAnimTex.PlayAtStart = false;
		// Callers pass 0 for the ongoing blink and 1 for the one-shot clear spin; DestroyAtEnd
		// removes the sprite when playback ends.
		tAnimTex.PlayCount = tPlayCount;
		tAnimTex.DestroyAtEnd = true;		
		tAnimTex.Rotation.Set(0,180,0);
		
				
		//アニメーションを再生
		tAnimTex.Play ();
		
		return tAnimView;
	}
	
	#endregion

	#region クリアアニメーションの描画

	/// <summary>
	/// Hides the uncleared button behind a one-shot spin, then shows the cleared texture and a
	/// "clear" text, and waits out its appear time. The skip button lets the player cut the spin
	/// short.
	/// </summary>
	public IEnumerator IE_PlayClearIconAnim()
	{
		//クリアアニメーションを見せるので、結果を出している間表示する
		ShowSkipButton();

		//現在のステージのアイコンを見えなくして、クルクル回す
		mStageButton.SetAlpha(0);
		ZUIView tView = CreateStageAnimView ("map_point_clear_point_ssa", 1);
		SsSprite tSsSprite = tView.GetComponent<SsSprite>();

		// The loop polls once per frame. A skip stops all sound effects and sets speed 1000 so the
		// spin finishes almost at once.
		while(tSsSprite.IsPlaying())
		{
			if ( IsSkip ) {	
				PN_SoundADX.StopSEAll();
				tSsSprite.Speed = 1000;
				break;
			}
			else {
				yield return null;
			}
		}//end while

		HideSkipButton();
		// The spin view is removed before the button is shown again, so the two never show
		// together.
		DestroyImmediate (tView);

		//クルクル回すアニメーションが終わったので、回している最中に入れ替えたアイコンを表示する
		mStageButton.SetAlpha (1);

		if (mIsBossIcon) {			
			mStageButton.SetTexture(PN_Resources.Load(TEX_PATH, mStageIconName[eStageIconType.ClearBoss], typeof(Texture2D)) as Texture2D);
		}else{
			mStageButton.SetTexture(PN_Resources.Load(TEX_PATH, mStageIconName[eStageIconType.ClearNormal], typeof(Texture2D)) as Texture2D);
		}

		//「clear!」アニメを表示する
		var tTextIcon = CreateStateIcon (mStageBase, "txt_txt_clear_ssa");
		tTextIcon.AppearAnim ();
		
		//「clear」アニメーションを見せるために待ってから終わる
		yield return new WaitForSeconds (PN_CampaignTextIcon.APPEAR_DURATION_TIME);
	}

	//クリアアニメーションを飛ばすボタンの描画
	private void ShowSkipButton()
	{
		mSkipButton = mStageView.AddView<PN_Battle_ResultSkipButton>();
		mSkipButton.Initialize();
	}

	//スキップ判定
	private bool IsSkip
	{
		get
		{
			// With no skip button this is true, so the spin loop would end on its first check.
			return (mSkipButton == null || (mSkipButton != null && mSkipButton.isClicked));
		}
	}

	//クリアアニメーションを飛ばすボタンを消す
	private void HideSkipButton()
	{
		// This is a no-op if no skip button was ever shown.
		if (mSkipButton == null) {
			return;
		}

		mSkipButton.HideAnimation();
	}

	#endregion
}

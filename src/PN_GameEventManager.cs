using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Holds the event data from the server. Instance is assigned in Start, so it is null before that
/// component's Start has run.
/// </summary>
public class PN_GameEventManager : MonoBehaviour {

	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>The instance.</value>
	public static PN_GameEventManager Instance {
		get {
			return mInstance;	
		}
	}
	
	private static PN_GameEventManager mInstance;
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		mInstance = this;
	}
	
	
	private PN_NetEventInfoData[] mEventInfos;
	
	/// <summary>
	/// Sets the net data.
	/// </summary>
	/// <param name="tNetDatas">T net datas.</param>
	public void SetNetData( PN_NetEventInfoData[] tNetDatas ) {
		mEventInfos =  tNetDatas;
	}
	
	public bool IsEventExisted {
		get{
			return ( mEventInfos != null && mEventInfos.Length > 0 );	
		}
	}
	
	/// <summary>
	/// Gets the type of the valid event by quest.
	/// </summary>
	/// <returns>The valid event by quest.</returns>
	/// <param name="tQuestId">T quest identifier.</param>
	public List<eEventCategory> GetValidEventByQuest ( int tQuestId) {
		var tCategories = new List<eEventCategory>();
		
		// クエストがなかったら帰る
		if (!IsEventExisted) {
			return tCategories;
		}
		
		// テストクエストèIDを調べる
		foreach (var tEvent in mEventInfos)
		{
			// 中身はあるのか
			if (tEvent == null) {
				continue;
			}
			
			// 中身はあるのか
			if (tEvent.event_information == null) {
				continue;
			}
			
			// 日付チェック
			var tCurrentServerTime = PN_CommonUtility.GetUnixTime( System.DateTime.Now );
			if (tCurrentServerTime < tEvent.event_information.start_unixtime || tCurrentServerTime > tEvent.event_information.end_unixtime)
			{
				continue;
			}

			// 対象のクエストは含まれているか
			var tHasQuest = false;
			if (tEvent.player_event_towerdefense_lotterys != null) {
				foreach (var tTowerDefenceLottery in tEvent.player_event_towerdefense_lotterys) {
					if (tTowerDefenceLottery != null && tTowerDefenceLottery.quest_id == tQuestId) {
						tHasQuest = true;
						break;
					}
				}
			}
			if (!tHasQuest) {
				continue;
			}

			// One entry is added per active event containing the quest, so a category can appear more than once.
			tCategories.Add( (eEventCategory)tEvent.event_information.category );
		}
		return tCategories;
	}
	
	
	
	public List<PN_NetEventInfoData> GetEventListByCategory ( eEventCategory tCategory) {
		var tList = new List<PN_NetEventInfoData>();
		
		if (!IsEventExisted) {
			return tList;
		}
		
		foreach (var tEvent in mEventInfos)
		{
			if (tEvent == null) {
				continue;
			}
			if (tEvent.event_information == null) {
				continue;
			}
			
			// 日付チェック
			var tCurrentServerTime = PN_CommonUtility.GetUnixTime( System.DateTime.Now );
			if (tCurrentServerTime < tEvent.event_information.start_unixtime || tCurrentServerTime > tEvent.event_information.end_unixtime)
			{
				continue;
			}

			// データは、特定のカテゴリーなのか
			if ( tEvent.event_information.category == (int)tCategory ) {
				tList.Add(tEvent);
			}
		}
		return tList;
	}
	
	
	
	
	
	
	
	
	
	
	/// <summary>
	/// 特定のカテゴリーのクエストは取得できるのか教える
	/// </summary>
	/// <returns><c>true</c>, if event existed by category was ised, <c>false</c> otherwise.</returns>
	/// <param name="cateogry">Cateogry.</param>
	public bool IsEventExistedByCategory ( eEventCategory tCategory ) {
		// クエストがなかったら帰る
		if (!IsEventExisted) {
			return false;
		}
		
		// テストクエストèIDを調べる
		foreach (var tEvent in mEventInfos)
		{
			// 中身はあるのか
			if (tEvent == null) {
				continue;
			}
			// 中身はあるのか
			if (tEvent.event_information == null) {
				continue;
			}
			
			// 日付チェック
			var tCurrentServerTime = PN_CommonUtility.GetUnixTime( System.DateTime.Now );
			if (tCurrentServerTime < tEvent.event_information.start_unixtime || tCurrentServerTime > tEvent.event_information.end_unixtime)
			{
				continue;
			}
			
			// データは、特定のカテゴリーなのか
			if ( tEvent.event_information.category == (int)tCategory ) {
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Shows the campaign_ user.
	/// </summary>
	/// <param name="tRoot">T root.</param>
	public void ShowCampaignUI ( ZUIView tRoot ) {
		if ( mEventInfos == null ) {
			return;
		}
		// Only MonsterGetCampaign shows this top-left image.
		if ( IsEventExistedByCategory(eEventCategory.MonsterGetCampaign) ) {
			var tImage = tRoot.AddView<ZUIImage>( "TDEventImage" );
			tImage.AnchorLeftTop();
			tImage.AlignmentLeftTop();
			tImage.SetLocation( -10, 70);
			tImage.SetDepth( -10 );
			tImage.SetTexture((Texture)PN_Resources.Load( "TextureNew/Event/", "icon_event_monster_01", typeof(Texture2D) ) as Texture2D);
		}
	}
	
	
	
	
	/// <summary>
	/// ステージで対象のイベントが表示できるのか
	/// </summary>
	/// <returns><c>true</c>, if event existed in stage by category was ised, <c>false</c> otherwise.</returns>
	/// <param name="tCategory">T category.</param>
	/// <param name="tStageData">T stage data.</param>
	private bool IsEventExistedInStageByCategory ( eEventCategory tCategory, PN_P_StageData tStageData ) {
		var tList = GetEventListByCategory( tCategory );
		foreach ( var tEvent  in tList ) {
			var tQuestDatas = tStageData.GetQuestList();
			foreach ( var tPair in tQuestDatas ) {
				var tQuestData = tPair.Value;
				if (tQuestData.playable) {
					if (tEvent.player_event_towerdefense_lotterys == null) {
						continue;
					}
					foreach (var tTowerDefenceLottery in tEvent.player_event_towerdefense_lotterys) {
						if (tTowerDefenceLottery == null) {
							continue;
						}
						// 対象のクエストは含まれているか
						if (tQuestData.masterId == tTowerDefenceLottery.quest_id) {
							return true;
						}
					}
				}
			}
		}
		return false;
	}



	/// <summary>
	/// Same check as the stage version, applied to every stage in the area.
	/// </summary>
	private bool IsEventExistedInAreaByCategory ( eEventCategory tCategory, PN_P_AreaData tAreaData ) {
		var tList = GetEventListByCategory( tCategory );
		foreach ( var tEvent  in tList ) {

			var tStageListData = tAreaData.GetStageListData();
			foreach (var tStageData in tStageListData) {
				var tQuestDatas = tStageData.GetQuestList();
				foreach (var tPair in tQuestDatas) {
					var tQuestData = tPair.Value;
					if (tQuestData.playable) {
						if (tEvent.player_event_towerdefense_lotterys == null) {
							continue;
						}
						foreach (var tTowerDefenceLottery in tEvent.player_event_towerdefense_lotterys) {
							if (tTowerDefenceLottery == null) {
								continue;
							}
							// 対象のクエストは含まれているか
							if (tQuestData.masterId == tTowerDefenceLottery.quest_id) {
								return true;
							}
						}
					}
				}
			}
		}
		return false;
	}


	public void ShowCampaignStageUI ( PN_P_StageData tStageData, ZUIView tRoot ) {
		if ( !IsEventExisted ) {
			return;
		}
		
		// The loop covers only category value 1. The first matching category adds a single icon
		// and then stops.
		for( int i = 1 ; i < 2 ; i++ ) {
			if ( !IsEventExistedByCategory((eEventCategory)i) ) {
				continue;
			}
			if ( IsEventExistedInStageByCategory((eEventCategory)i, tStageData ) ) {
				var tView = tRoot.AddView<PN_CampaignEventIcon>( "EventIcon" );
				tView.Initialize((eEventCategory)i);
				tView.AnchorCenter();
				tView.AlignmentCenter();
				tView.SetDepth(-30);
				tView.SetLocation( 14, -130);
				break;
			}
		}
	}
	
	/// <summary>
	/// Determines whether this instance is event existed in quest by category the specified tCategory tQuestData.
	/// </summary>
	/// <returns><c>true</c> if this instance is event existed in quest by category the specified tCategory tQuestData; otherwise, <c>false</c>.</returns>
	/// <param name="tCategory">T category.</param>
	/// <param name="tQuestData">T quest data.</param>
	public bool IsEventExistedInQuestByCategory ( eEventCategory tCategory, PN_P_QuestData tQuestData ) {
		// Unplayable quests never match, even when they are listed in the event's lotteries.
		var tList = GetEventListByCategory( tCategory );
		foreach ( var tEvent  in tList ) {
			if (tQuestData.playable) {
				if (tEvent.player_event_towerdefense_lotterys == null) {
					continue;
				}
				foreach (var tTowerDefenceLottery in tEvent.player_event_towerdefense_lotterys) {
					if (tTowerDefenceLottery == null) {
						continue;
					}
					// 対象のクエストは含まれているか
					if (tQuestData.masterId == tTowerDefenceLottery.quest_id) {
						return true;
					}
				}
			}
		}
		return false;
	}
	
	/// <summary>
	/// Shows the campaign quest user.
	/// </summary>
	/// <param name="tQuestData">T quest data.</param>
	/// <param name="tRoot">T root.</param>
	public void ShowCampaignQuestUI ( PN_P_QuestData tQuestData, ZUIView tRoot ) {
		if ( !IsEventExisted ) {
			return;
		}
		
		for( int i = 1 ; i < 2 ; i++ ) {
			if ( !IsEventExistedByCategory((eEventCategory)i) ) {
				continue;
			}
			if ( IsEventExistedInQuestByCategory((eEventCategory)i, tQuestData ) ) {
				var tView = tRoot.AddView<PN_CampaignEventIcon>( "EventIcon" );
				tView.Initialize((eEventCategory)i);
				tView.AnchorCenter();
				tView.AlignmentCenter();
				tView.SetDepth(-30);
				tView.SetLocation( 0, -260);
				break;
			}
		}
	}
	
	
	
	/// <summary>
	/// Shows the campaign area user.
	/// </summary>
	/// <param name="tAreaData">T area data.</param>
	/// <param name="tRoot">T root.</param>
	public void ShowCampaignAreaUI ( PN_P_AreaData tAreaData, ZUIView tRoot ) {
		if ( !IsEventExisted ) {
			return;
		}
		for( int i = 1 ; i < 2 ; i++ ) {
			if ( !IsEventExistedByCategory((eEventCategory)i) ) {
				continue;
			}
			if ( IsEventExistedInAreaByCategory((eEventCategory)i, tAreaData ) ) {
				var tView = tRoot.AddView<PN_CampaignEventIcon>( "EventIcon" );
				tView.Initialize((eEventCategory)i);
				tView.AnchorCenter();
				tView.AlignmentCenter();
				tView.SetDepth(-30);
				tView.SetLocation( 100, -150);
				break;
			}
		}
	}
	
	/// <summary>
	/// Joins the save_resource entries of every active event in the category. Returns an empty
	/// array when there are none.
	/// </summary>
	public PN_NetSaveResourceData[] GetDropData (eEventCategory tCategory) {
		var tList = GetEventListByCategory( tCategory );
		var tResourceList = new List<PN_NetSaveResourceData>();
		foreach( var tEvent in tList ) {
			if ( tEvent.save_resource == null || tEvent.save_resource.Length == 0) {
				continue;
			}
			foreach (var tSaveResource in tEvent.save_resource) {
				tResourceList.Add(tSaveResource);
			}
		}
		return tResourceList.ToArray();
	}
}

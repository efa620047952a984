/*
 * Loads all player data in a fixed chain: area list, stage list, quest list, then missions. Each
 * list is fetched from the server and handed to its PN_P_* store before the next request starts.
 * SwitchNetworkState drives this as a recursive state machine: each Start state queues a request,
 * records its Finish state in mReserveNetworkState and enters Check. Check runs a coroutine that
 * waits for PN_Network to leave ExecutingQueue. Any status other than Completed goes to Error,
 * which clears the network status and jumps to Finish, skipping the remaining steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PN_NetAllPlayerDataAPI
{
	
	#region variable
	enum eNetworkState
	{
		Wait,
		Start,
		StartAreaAllList,FinishAreaAllList,
		StartStageAllList,FinishStageAllList,
		StartQuestAllList,FinishQuestAllList,
		StartMission,FinishMission,
		Check,
		Error,
		Finish,
	}
	
	private eNetworkState mCurrentNetworkState = eNetworkState.Wait;
	private eNetworkState mPrevNetworkState = eNetworkState.Wait;
	/// <summary>
	/// Where Check continues on success. Each Start step sets it before Check runs the coroutine,
	/// so the coroutine resumes at the matching Finish state.
	/// </summary>
	private eNetworkState mReserveNetworkState = eNetworkState.Wait;
	
	private PN_NetAreaAPI mNetAreaAPI;
	private PN_NetStageAPI mNetStageAPI;
	private PN_NetQuestAPI mNetQuestAPI;
	private PN_NetMissionAPI mMissionAPI;
	private ZUIView mRoot;

	#endregion variable
	#region property
	public bool netAllPlayerDataAPIFinished{get;private set;}

	#endregion property
	#region function
	/// <summary>
	/// Construction starts the chain at once, so the first request is queued before the constructor
	/// returns.
	/// </summary>
	public PN_NetAllPlayerDataAPI(ZUIView tRoot)
	{
		mRoot = tRoot;
		SwitchNetworkState(eNetworkState.Start);
	}
	/// <summary>
	/// Yields once per frame until netAllPlayerDataAPIFinished is set. Both the normal path and the
	/// Error path reach Finish, so the coroutine ends either way.
	/// </summary>
	public static IEnumerator IE_NetAllPlayerDataAPI(ZUIView tRoot)
	{
		PN_NetAllPlayerDataAPI tAPI = new PN_NetAllPlayerDataAPI(tRoot);
		while(false == tAPI.netAllPlayerDataAPIFinished)
		{
			yield return null;
		}
	}
	
	private void SwitchNetworkState(eNetworkState tNewState){
		mPrevNetworkState = mCurrentNetworkState;
		Debug.Log(mPrevNetworkState);
		mCurrentNetworkState = tNewState;
		switch(tNewState)
		{
		case eNetworkState.Start :
			SwitchNetworkState(eNetworkState.StartAreaAllList);
			break;
		case eNetworkState.StartAreaAllList :
			mNetAreaAPI = new PN_NetAreaAPI();
			mNetAreaAPI.All();
			mReserveNetworkState = eNetworkState.FinishAreaAllList;
			SwitchNetworkState(eNetworkState.Check);
			break;
		case eNetworkState.FinishAreaAllList :
			PN_P_AreaData.SetNetDataAll(mNetAreaAPI.areaList);
			SwitchNetworkState(eNetworkState.StartStageAllList);
			break;
			
		case eNetworkState.StartStageAllList :
			mNetStageAPI = new PN_NetStageAPI();
			mNetStageAPI.All();
			mReserveNetworkState = eNetworkState.FinishStageAllList;
			SwitchNetworkState(eNetworkState.Check);
			break;
		case eNetworkState.FinishStageAllList :
			PN_P_StageData.SetNetDataAll(mNetStageAPI.stageList);
			SwitchNetworkState(eNetworkState.StartQuestAllList);
			break;
			
		case eNetworkState.StartQuestAllList :
			mNetQuestAPI = new PN_NetQuestAPI();
			mReserveNetworkState = eNetworkState.FinishQuestAllList;
			mNetQuestAPI.All();
			SwitchNetworkState(eNetworkState.Check);
			break;
		case eNetworkState.FinishQuestAllList :
			PN_P_QuestData.SetNetDataAll(mNetQuestAPI.questList);
			SwitchNetworkState(eNetworkState.StartMission);
			break;

		case eNetworkState.StartMission :
			mMissionAPI = new PN_NetMissionAPI();
			mMissionAPI.All();
			mReserveNetworkState = eNetworkState.FinishMission;
			SwitchNetworkState(eNetworkState.Check);
			break;
		case eNetworkState.FinishMission :
			PN_P_MissionData.SetNetDataAll(mMissionAPI.missionList);
			SwitchNetworkState(eNetworkState.Finish);
			break;

		case eNetworkState.Check :
			// Hosts the wait on mRoot, because this class cannot run a coroutine itself.
			mRoot.StartCoroutine(IE_NetworkCheck());
			break;
		case eNetworkState.Finish :
			netAllPlayerDataAPIFinished = true;
			break;
		case eNetworkState.Error :
			PN_Network.ClearStatus();
			SwitchNetworkState(eNetworkState.Finish);
			break;
		
		}
	}
	
	IEnumerator IE_NetworkCheck()
	{
		while(PN_Network.GetStatus() == PN_Network.Status.ExecutingQueue)
		{
			yield return null;
		}
		if(PN_Network.GetStatus() != PN_Network.Status.Completed)
		{
			SwitchNetworkState(eNetworkState.Error);
			yield break;
		}
		SwitchNetworkState(mReserveNetworkState);
	}
	#endregion function
}

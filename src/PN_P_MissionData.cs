/*
 * Tracks mission progress as one record per master mission, with hash keyed by the master mission
 * id rather than the record id. MakeAll or LoadDummyAll must build list and hash before the server
 * merges run. The merges only mark known missions cleared and never add records. Mission details
 * are read through the master row and then PN_M_MissionListTable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_P_MissionData : PN_PlayerDataBase
{
	//======================================================
	// Class
	//======================================================
	public int	id;
	public int	masterId;			// Master::mission::id
	public bool	clearFlag;
	
	//------------------------------------------------------
	// ListDummy
	//------------------------------------------------------
	public static	List<PN_P_MissionData>				list;
	/// <summary>
	/// Keyed by masterId; when several records share a masterId, only the first in list is kept.
	/// </summary>
	public static	Dictionary<int, PN_P_MissionData>	hash;

	//------------------------------------------------------
	// Interface
	//------------------------------------------------------
	public static	int	Count(){ return ( list == null ) ? 0 : list.Count; }

	public static void	MakeAll()
	{
		if ( list == null ){ list = new List<PN_P_MissionData>(); } else { list.Clear(); }
		
		int	i , max = PN_M_MissionData.Count();
		for ( i = 0; i < max; i++ )
		{
			PN_P_MissionData	data = new PN_P_MissionData();
			// -1 marks a record with no server id yet; clearFlag stays false until a server merge
			// sets it.
			data.id = -1;
			data.masterId = PN_M_MissionData.list[i].id;
			list.Add( data );
		}
		MakeHash();
	}
	
	public static bool	LoadDummyAll( string tPath )
	{
		int	result = PN_PlayerDataBase.LoadAllBase<PN_P_MissionData>( tPath, ref list );
		if ( result < 0 ){ return false; }
		// Records whose masterId is missing from the master table are dropped before hashing, so
		// hash holds only missions that resolve.
		ReduceList();
		MakeHash();
		return true;
	}
	
	public override bool LoadDummy( CSVObject tCSV )
	{
		// Column 0 is skipped; columns 1 to 3 are id, masterId and clearFlag, and a non-positive
		// id rejects the row.
		int	pos = 1;

		id = tCSV.GetInt( pos++ );
		if ( id <= 0 ){ return false; }
		
		masterId = tCSV.GetInt( pos++ );
		clearFlag = tCSV.GetBoolean( pos++ );

		return true;
	}
	
	public static	void	ReduceList()
	{
		int					i;
		int					max = list.Count;
		PN_P_MissionData	data;
		List<PN_P_MissionData>	newList = new List<PN_P_MissionData>();
		for ( i = 0; i < max; i++ )
		{
			data = list[i];
			if ( PN_M_MissionData.hash.ContainsKey( data.masterId ) )
			{
				newList.Add( list[i] );
			}
		}
		// list is replaced by a new list object, so references to the old list still see the
		// removed records.
		list = newList;
	}
	
	public static void	MakeHash()
	{
		if ( hash != null )
		{
			hash.Clear();
			hash = null;
		}

		hash = new Dictionary<int, PN_P_MissionData>();
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			int	masterId = list[i].masterId;
			if ( !hash.ContainsKey( masterId ) )
			{
				hash.Add( masterId, list[i] );
			}
		}
	}

	//======================================================
	// Master
	//======================================================
	private	PN_M_MissionData	master
	{
		get
		{
			if ( PN_M_MissionData.hash.ContainsKey(masterId) )
			{ return PN_M_MissionData.hash[masterId]; }
			Debug.Log("mission master error = " + masterId );
			return null;
		}
	}
	
	public	int	missionListId	{ get{ return this.master.mission_list_id; } }
	public	int	waveGroup		{ get{ return this.master.wave_group_number; } }
	public	int	rewardGroup		{ get{ return this.master.clear_reward_group_number; } }

	public	int	kind
	{
		get
		{
			// kind, parameter and description each resolve the mission list row afresh through
			// master on every read.
			PN_M_MissionListTable	missionList	= PN_M_MissionListTable.hash[missionListId];
			return missionList.condition_number;
		}
	}
	
	public	int[]	parameter
	{
		get
		{
			PN_M_MissionListTable	missionList	= PN_M_MissionListTable.hash[missionListId];
			int[] parameter =	{
						missionList.condition_value1,
						missionList.condition_value2
						};
			return parameter;
		}
	}
	
	public	string	description
	{
		get
		{
			PN_M_MissionListTable	missionList	= PN_M_MissionListTable.hash[missionListId];
			return missionList.description;
		}
	}
	
	public static	PN_P_MissionData	GetByMissionId( int tMasterId )
	{
		// Scans by masterId and returns the first match, the same record hash holds for that id,
		// or null if there is none.
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			if ( list[i].masterId == tMasterId ){ return list[i]; }
		}
		return null;
	}
	
	//------------------------------------------------------
	// WaveData
	//------------------------------------------------------
	public	PN_P_WaveData[]	GetWaveList()
	{
		return PN_P_WaveData.GetListByGroup( waveGroup );
	}
	
	//------------------------------------------------------
	// Server
	//------------------------------------------------------
	public	static	void	SetNetDataByPart( PN_NetPlayerMissionData[] tList )
	{
		foreach ( PN_NetPlayerMissionData data in tList )
		{
			// mission_id is looked up as a master mission id; any match is marked cleared and
			// unknown ids are ignored. hash must already exist.
			if ( hash.ContainsKey( data.mission_id ) )
			{
				PN_P_MissionData	current = hash[data.mission_id];
				current.id = data.id;
				current.clearFlag = true;
			}
		}
	}

	public	static	void	SetNetDataAll( List<PN_NetMissionData> tList )
	{
		int		i, max = tList.Count;
		PN_P_MissionData			target;
		int[]	serverIds = new int[4];
		for ( i = 0; i < max; i++ )
		{
			serverIds[0] = tList[i].mission1Id;
			serverIds[1] = tList[i].mission2Id;
			serverIds[2] = tList[i].mission3Id;
			serverIds[3] = tList[i].mission4Id;
			for ( int j = 0; j < 4; j++ )
			{
				int	serverId = serverIds[j];
				// Each server entry carries up to four mission ids. Ids of 0 or below and ids with
				// no record are skipped; a match takes that id as its record id and is marked
				// cleared.
				if ( 0 < serverId && hash.ContainsKey(serverId) )
				{
					target = hash[serverId];
					target.id = serverId;
					target.clearFlag = true;
				}
			}
		}
	}
	
	public	List<PN_M_QuestRewardTable>	GetMissionReward()
	{
		var retData = new List<PN_M_QuestRewardTable>();
		// Keeps every reward row whose group_number equals this mission's rewardGroup; an empty
		// result means no rows matched.
		foreach(PN_M_QuestRewardTable tData in PN_M_QuestRewardTable.hash.Values) {
			if (tData != null && tData is PN_M_QuestRewardTable && tData.group_number == rewardGroup) {
				retData.Add(tData);
			}
		}
		return retData;
	}
}

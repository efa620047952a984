/*
 * Keeps the player's decks in a static list plus a hash keyed by deck id, each deck holding eight
 * slots of monster ids where -1 marks an empty slot. MakeAll or LoadDummyAll fill the list, and
 * MakeHash must follow any direct change to it because current and the SetNet methods look decks
 * up through the hash. GetNetDataAll serializes filled slots within the castle's deck and slot
 * limits, and the SetNet methods write server data back into the slots.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class PN_P_DeckData : PN_PlayerDataBase
{
	public int			id;
	public int			leaderIndex;
	public string		name;
	public int[]		monsterId;
	public int			score;

	static public List<PN_P_DeckData>								list;
	static public Dictionary<int, PN_P_DeckData>					hash;
	static public int Count()
	{
		return ( list == null ) ? (0): (list.Count);
	}

	static public void MakeAll()
	{
		// Builds five decks with ids 0 to 4, names チーム1 to チーム5 and all eight slots set to -1.
		if( list == null ) { list = new List<PN_P_DeckData>(); } else { list.Clear(); }

		const	int		kDECK_SUM	= 5;
		const	int		kSLOT_MAX	= 8;
		
		for( int j=0; j<kDECK_SUM; j++ )
		{
			PN_P_DeckData	dModel = new PN_P_DeckData();
			dModel.id				= j;
			dModel.leaderIndex		= 0;
			dModel.name				= "チーム"+(j+1).ToString();
			dModel.monsterId		= new int[kSLOT_MAX];

			for( int i=0; i<kSLOT_MAX; i++ )
			{
				dModel.monsterId[i]	= -1;
			}
			
			list.Add( dModel );
		}
		MakeHash();
	}

	static public bool	LoadDummyAll( string tPath )
	{
		int		dSuccess;
		
		// A negative count from LoadAllBase means failure; the hash is then left as it was.
		if( (dSuccess=PN_PlayerDataBase.LoadAllBase<PN_P_DeckData>(tPath, ref list)) < 0 )
		{
			return	false;
		}

		MakeHash();

		return	true;
	}

	public override bool LoadDummy( CSVObject tCSV )
	{
		int		dIndex	= 1;
		
		id = tCSV.GetInt( dIndex ); ++dIndex;
		// Reads id, leaderIndex and then eight monster ids, starting at index 1; an id of 0 or
		// less rejects the row, so loaded decks start at 1 while MakeAll decks start at 0.
		if( id <= 0 )
		{
			return false;
		}
		leaderIndex		= tCSV.GetInt( dIndex ); ++dIndex;

		const int	kSLOT_MAX = 8;
		name = string.Empty;
		monsterId = new int[kSLOT_MAX];
		for( int i=0; i<kSLOT_MAX; i++ )
		{
			monsterId[i] = tCSV.GetInt( dIndex ); ++dIndex;
		}
		
		return true;
	}

	static public void MakeHash()
	{
		// Rebuilt from scratch; duplicate ids in the list make Dictionary.Add throw
		// ArgumentException.
		if( hash != null ){ hash.Clear(); hash = null; }
		
		hash = new Dictionary<int, PN_P_DeckData>();
		for( int i=0; i<list.Count; i++ ) { hash.Add( list[i].id, list[i] ); }
	}
	
	public PN_P_MonsterData		GetLeader()
	{
		return Get( leaderIndex );
	}
	public PN_P_MonsterData		Get( int tIndex )
	{
		// Valid indices 0 to 7 match the eight slots; an empty slot returns null, and any other id
		// indexes PN_P_MonsterData.hash directly, so an unknown id throws KeyNotFoundException.
		if( tIndex < 0 || tIndex > 7 )
		{
			return	null;
		}
		
		int	dId		= monsterId[tIndex];
		
		if( dId < 0 ){ return null; }
		
		return	PN_P_MonsterData.hash[dId];
	}

	static public PN_P_DeckData current
	{
		get
		{
			// Throws KeyNotFoundException if currentDeckNo has no deck in the hash.
			return hash[PN_Player.currentDeckNo];
		}
	}
	
	////////////////////////////////////////////////////////////////
	//NetworkMethod.

	static public JSONArray GetNetDataAll()
	{
		JSONArray a = new JSONArray();
		for( int i=0; i<list.Count; i++ ) { list[i].GetNetData( a );}

		return a;
	}
	public void	GetNetData( JSONArray a )
	{
		PN_P_CastleData dCastleData = PN_P_CastleData.GetByLevel();

		//チームのセットアップデータ取得.
		for( int i=0; i<monsterId.Length; i++ )
		{
			//IDがマイナス
			if( monsterId[i] < 0 ){ continue; }
			// Deck ids at or above deckCount send nothing, and slot indices at or above
			// deckSlotCount are skipped. Example: deckCount 3 and deckSlotCount 5 send decks 0 to
			// 2, slots 0 to 4.
			if( dCastleData.deckCount <= id ){ continue; }
			if( dCastleData.deckSlotCount <= i ){ continue;}

			JSONObject o = new JSONObject();
			//チーム番号
			o.PutInt( "group_number", id );
			
			//場所
			o.PutInt( "display_order", i );
			
			//モンスターID
			o.PutInt( "player_monster_id", monsterId[i] );

			a.PutJSONObject( o );
		}
	}

	static public void	SetNetDeckNameByPart( PN_NetPlayerDeckNameData[] tList )
	{
		foreach( PN_NetPlayerDeckNameData l in tList )
		{
			if( !hash.ContainsKey(l.player_deck_group_number) )
			{
				continue;
			}

			PN_P_DeckData	dDeckData = hash[l.player_deck_group_number];
			
			dDeckData.name	= l.deck_name;
			dDeckData.score = l.deck_score;
		}
	}

	static public void	SetNetDataByPart( PN_NetDeckData[] tList )
	{
		foreach( PN_NetDeckData l in tList )
		{
			// Neither the group number nor display_order is checked, so an unknown deck or an
			// index outside the eight slots throws; logical_delete_flag empties the slot.
			PN_P_DeckData	dPlayerDeck = hash[l.group_number];
			if ( l.logical_delete_flag )
			{
				dPlayerDeck.monsterId[l.display_order] = -1;
			}else
			{
				dPlayerDeck.monsterId[l.display_order] = l.player_monster_id;
			}
		}
	}
	static public void	SetNetDataAll( List<PN_NetDeckData> d )
	{
		for( int i=0; i<list.Count; i++ ) { list[i].SetNetData(d);}
	}
	public void	SetNetData( List<PN_NetDeckData> d )
	{
		// All slots are cleared first, so any slot the server data does not mention ends up empty.
		for(int i=0; i<monsterId.Length; ++i)
		{
			monsterId[i] = -1;
		}
		for(int j=0; j<d.Count; ++j)
		{
			// Server group numbers are treated as equal to id here, as GetNetData sends
			// id unchanged.
			if(d[j].group_number == id)
			{
				monsterId[d[j].display_order]		= d[j].player_monster_id;
			}
		}
	}
}

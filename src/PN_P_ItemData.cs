/*
 * Keeps the player's owned items as a list plus a hash keyed by record id. Reset empties both,
 * server updates are merged in, and display values are looked up from PN_M_ItemData by masterId on
 * each read.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PN_P_ItemData : PN_PlayerDataBase
{
	//======================================================
	// Class
	//======================================================
	public int	id;
	/// <summary>
	/// Master item id; GetCount counts records by this value, so each record is one owned unit.
	/// </summary>
	public int	masterId;
	
	//------------------------------------------------------
	// ListDummy
	//------------------------------------------------------
	public static	List<PN_P_ItemData>					list;
	public static	Dictionary<int, PN_P_ItemData>		hash;

	//------------------------------------------------------
	// Interface
	//------------------------------------------------------
	public static	int	Count(){ return ( list == null ) ? 0 : list.Count; }
	
	//------------------------------------------------------
	public static void	Reset()
	{
		// Hash

		if ( hash != null )
		{
			hash.Clear();
			hash = null;
		}

		// List
		
		if ( list != null )
		{
			list.Clear();
			list = null;
		}

		// List + Hash
		
		list = new List<PN_P_ItemData>();
		hash = new Dictionary<int, PN_P_ItemData>();
	}
	
	//--------------------------------------------------
	public	PN_M_ItemData	master
	{
		get
		{
			// Returns null and logs when masterId has no master row; the properties below
			// dereference that result directly.
			if ( PN_M_ItemData.hash.ContainsKey(masterId) )
			{ return PN_M_ItemData.hash[masterId]; }
			Debug.Log("item master error = " + masterId );
			return null;
		}
	}
	
	public	string	name			{ get{ return this.master.name; } }
	public	int		image			{ get{ return this.master.resource_identifer; } }
	public	int		type			{ get{ return this.master.effect_type; } }
	public	int		parameter		{ get{ return this.master.effect_point; } }
	public	bool	transferable	{ get{ return this.master.transferable_flag; } }
	public	string	description	{ get{ return this.master.description; } }
	
	//------------------------------------------------------
	public static void	SetNetDataByPartOfPlayerItem( PN_NetPlayerItemData[] tList )
	{
		if ( list == null ){ list = new List<PN_P_ItemData>(); }
		if ( hash == null ){ hash = new Dictionary<int, PN_P_ItemData>(); }

		foreach ( PN_NetPlayerItemData item in tList )
		{
			if ( hash.ContainsKey(item.id) )
			{
				// For a known id, logical_delete_flag set removes the record from both list and
				// hash; otherwise its master id is refreshed.
				if ( !item.logical_delete_flag )
				{
					PN_P_ItemData	current = hash[item.id];
					current.id = item.id;
					current.masterId = item.item_id;
				}
				else
				{
					list.Remove( hash[item.id] );
					hash.Remove( item.id );
				}
			}
			else
			{
				// Deletions for ids never seen are ignored, and all other new ids are appended and
				// indexed.
				if ( !item.logical_delete_flag )
				{
					PN_P_ItemData	current = new PN_P_ItemData();
					current.id = item.id;
					current.masterId = item.item_id;
					list.Add( current );
					hash.Add( current.id, current );
				}
			}
		}
	}

	//------------------------------------------------------
	public static	int	GetCount( int itemId )
	{
		// Linear count over all records: three records with masterId 5 give GetCount(5) == 3. list
		// must be non-null.
		int	count = 0;
		foreach ( PN_P_ItemData item in list )
		{
			if ( item.masterId == itemId ){ count++; }
		}
		return count;
	}
	
	//------------------------------------------------------
	public static	void	ShowList()
	{
		Debug.Log("================== ItemList");
		int	i, max = list.Count;
		for ( i = 0; i < max; i++ )
		{
			PN_P_ItemData	data = list[i];
			Debug.Log("index [ " + i +" ]");
			Debug.Log("id       : " + data.id );
			Debug.Log("masterId : " + data.masterId );
		}
	}
}

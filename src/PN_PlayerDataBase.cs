/*
 * A base class for records loaded from CSV text. LoadAllBase reads a TextAsset from Resources and
 * passes it to LoadDummyAll, which creates one T per CSV position after the first two. Each T
 * parses itself through the virtual LoadDummy. The base LoadDummy returns false, so without an
 * override no records are kept.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class PN_PlayerDataBase
{
	public PN_PlayerDataBase(){}

	public static int LoadAllBase<T>( string tPath, ref List<T> rList ) where T : PN_PlayerDataBase, new(){
		if( rList != null ){
			rList.Clear();
			rList = null;
		}
		rList = new List<T>();
		TextAsset text = Resources.Load(tPath, typeof(TextAsset)) as TextAsset;
		// Returns 0 on success and -1 when the asset is missing, empty, or has fewer than two
		// rows.
		if( text != null && !String.IsNullOrEmpty( text.text ) && LoadDummyAll<T>( text.text, ref rList ) ){
			return 0;
		}
		return -1;
	}
	
	public static bool LoadDummyAll<T>( string tText, ref List<T> rList ) where T : PN_PlayerDataBase, new(){
		int skip = 2;
		CSVObject csv = new CSVObject( tText );
		if( csv.Length < skip )return false;
		// The first two positions are skipped: with Length 5, positions 2, 3 and 4 are read.
		for( int i = 0; i < csv.Length - skip; i ++ ){
			T data = new T();
			csv.SetCursor( skip + i );
			if( !data.LoadDummy( csv ) )continue;
			rList.Add( data );
		}
		return true;
	}
	
	public virtual bool LoadDummy(CSVObject tCSV){return false;}
}

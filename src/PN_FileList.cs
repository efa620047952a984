/*
 * Keeps a client-side record of downloadable files as CSV rows of name, path, hash code and tag,
 * and decides which files need fetching. GetComplete parses the server's list and compares it with
 * the saved list that Load reads. It flags each entry that is new, whose path or code changed, or
 * whose file is gone from storage, and it deletes stored files that are no longer listed.
 * GetNeedIndexArray then narrows the flagged entries by tag. Save writes back the current entries
 * plus the indexes the caller passes, so entries still flagged drop out of the saved list. The
 * static mClientList caches the keyed form of the saved list until ClearClientList resets it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// アップデートリストファイル
/// </summary>
public class PN_FileList
{
	/// <summary>
	/// Storage key of the file: GetComplete, Load and Clear pass it to PN_Storage.IsExist and
	/// PN_Storage.Remove, and entries in two lists are matched by this value.
	/// </summary>
	public string			name;
	/// <summary>
	/// Compared with the saved entry to detect a change; Save also skips any entry whose path is
	/// empty unless its index is passed in tIndexArray.
	/// </summary>
	public string			path;
	/// <summary>
	/// Hash value from the list; a difference from the saved entry's code marks the file for
	/// update.
	/// </summary>
	public string			code;
	/// <summary>
	/// True when the file must be downloaded; GetComplete, Load and DeleteRecordByTag set it, and
	/// Save and GetNeedIndexArray read it.
	/// </summary>
	public bool				update;
	/// <summary>
	/// Group label checked against the '|'-separated tags in GetNeedIndexArray; an empty tag means
	/// the entry is not limited by tag.
	/// </summary>
	public string			tag;
	/// <summary>
	/// Filled by the keyed GetClientList overload and returned unchanged on later calls until
	/// ClearClientList sets it back to null.
	/// </summary>
	static	Dictionary<string, PN_FileList>	mClientList = null;

    //---------------------------------------------------------
    /// <summary>
    /// コンストラクタ
    /// </summary>
	public PN_FileList(string tName, string tPath, string tCode, bool tUpdate, string tTag)
	{
		name			= tName;
		path			= tPath;
		code			= tCode;
		update			= tUpdate;
        tag             = tTag;
	}

	//---------------------------------------------------------
	//データベースに同期する
	public static PN_FileList[] GetComplete(string tListName, string tListText, bool tEncryptServer, bool tEncryptClient, string tKey, string tVector)
	{
		//サーバーに暗号化されていたら
		if(tEncryptServer)
		{
			// Server text is decrypted before parsing; tEncryptClient separately decides whether
			// the saved list read by Load is decrypted.
			tListText = CryptoUtility.Decrypt(tListText, tKey, tVector);
		}
		
		//リストテキストを解析
		CSVObject	NewCSV		= new CSVObject(tListText);
		// An empty server list returns null before the saved list is read, so no stored file is
		// deleted in that case.
		if(NewCSV.Length == 0){
			return null;
		}
		
		int			tLenght	= 0;
		int			loop	= 0;
		
		//新リストを生成
		tLenght					= NewCSV.Length;
		// Each row gives name, path, code and tag in columns 0 to 3; update starts false and is
		// decided below.
		PN_FileList[] NewList	= new PN_FileList[tLenght];
		for(loop = 0; loop < tLenght; loop++){
			NewList[loop]		= new PN_FileList(
									NewCSV.GetString(loop, 0),	//リスト
									NewCSV.GetString(loop, 1),	//パス
									NewCSV.GetString(loop, 2),	//ハッシュ値
                                    false,						//アップデートリスト
                                    NewCSV.GetString(loop,3)    //タグ
								);
		}
		//更新リスト
		List<PN_FileList>	UpdateList	= new List<PN_FileList>();
		
		//前回のリストと比べる
		PN_FileList[]	OldList			= Load(tListName, tEncryptClient, tKey, tVector);
		//前回のリストがない
		if(OldList == null || OldList.Length == 0)
		{
			// With no usable saved list, every server entry is flagged for download.
			tLenght		= NewList.Length;
			for(loop = 0; loop < tLenght; loop++){
				NewList[loop].update	= true;
				UpdateList.Add(NewList[loop]);
			}
		}else{
			int			oLenght	= 0;
			int			oLoop	= 0;
			string		nName	= null;
			
			string		nPath	= null;
			string		st		= null;
			
			string		nCode	= null;
			
			PN_FileList	oList	= null;
			
			tLenght				= NewList.Length;
			oLenght				= OldList.Length;
			for(loop = 0; loop < tLenght; loop++)
			{
				// Defaults to true so an entry whose name is absent from the saved list counts as
				// new and is downloaded.
				bool			isUpdate	= true;
				
				// Example: saved A(p1,c1) and B(p2,c2), server A(p1,c1), B(p2,c3) and C; A stays
				// false, B becomes true because its code changed, and C becomes true because it
				// has no saved match.
				nName				= NewList[loop].name;
				
				nPath				= NewList[loop].path;
				
				nCode				= NewList[loop].code;
				
				for(oLoop = 0; oLoop < oLenght; oLoop++)
				{
					oList			= OldList[oLoop];
					
					//名前が同じだったら
					if(nName.Equals(oList.name))
					{
						//パスとコードが同じだったら
						if( nPath.Equals(oList.path) && nCode.Equals(oList.code) && oList.update == false)
						{
							// Matching path and code keep the file only when the saved entry was
							// not already flagged; Load flags entries whose file is missing from
							// storage, so those are fetched again.
							isUpdate	= false;
						}else{
							isUpdate	= true;
						}
						
						// Matching stops at the first saved entry with that name; later entries
						// with the same name are not examined.
						break;
					}
				}
				//更新フラグの生成
				NewList[loop].update	= isUpdate;
				//更新リストを生成
				UpdateList.Add(NewList[loop]);
			}
			
			//不要なファイルを削除する
			for(oLoop = 0; oLoop < oLenght; oLoop++)
			{
				// This second pass removes from storage every saved name the server list no longer
				// contains; in the example above, a saved D would be removed.
				oList			= OldList[oLoop];
				st				= oList.name;
				
				for(loop = 0; loop < tLenght; loop++)
				{
					if(st.Equals(NewList[loop].name))
					{
						break;
					}
				}
				
				// loop reaching tLenght means the inner search ran to the end without a break, so
				// the name was not found.
				if(loop >= tLenght)
				{
					Debug.Log("--->不要になったファイルを削除する [ " + st + " ]");
					PN_Storage.Remove(st);
				}
			}
		}
		
		// Every server entry is returned, flagged or not, so the array's indexes are the ones Save
		// and GetNeedIndexArray work with.
		return UpdateList.ToArray();
	}
	
	//---------------------------------------------------------
	//リストを読み込んで古いリストにする
	public static PN_FileList[] Load(string tListName, bool tDecrypt, string tKey, string tVector)
	{
		// Returns null when nothing is stored under tListName, which GetComplete treats as having
		// no previous list.
		string			listText	= PN_Storage.LoadAllString(tListName) as string;	//リストのテキストを読み込む
		if(string.IsNullOrEmpty(listText))
		{
			return null;
		}
		
		//暗号化されていたら
		if(tDecrypt)
		{
			listText	= CryptoUtility.Decrypt(listText, tKey, tVector);
		}
		
		//リストテキストを解析
		CSVObject	CSV			= new CSVObject(listText);
		if(CSV.Length == 0){
			return null;
		}
		
		List<PN_FileList>	list	= new List<PN_FileList>();
		
		//リストのキー生成
		int			tLenght		= 0;
		int			loop		= 0;
			
		tLenght					= CSV.Length;
		// Rows are read in the same four-column order that Save writes them.
		for(loop = 0; loop < tLenght; loop++){
			list.Add(
				new PN_FileList(CSV.GetString(loop, 0),	//リスト
								CSV.GetString(loop, 1),	//パス
								CSV.GetString(loop, 2),	//ハッシュ値
								false,//アップデートリスト
                                CSV.GetString(loop,3)//タグ
                                )
			);
		}
		
		//ファイルが無かったら
		tLenght					= CSV.Length;
		for(loop = 0; loop < tLenght; loop++){
			// An entry whose file is missing from storage is flagged so GetComplete schedules it
			// again even when its path and code are unchanged; entries with an empty name stay
			// unflagged.
			if(!string.IsNullOrEmpty(list[loop].name) && PN_Storage.IsExist(list[loop].name) == false)
			{
				list[loop].update	= true;
			}
		}
		
		return list.ToArray();
	}
	
	//---------------------------------------------------------
	//リストをセーブする
	public static bool Save(string tName, PN_FileList[] tFileList, bool tEncrypt, string tKey, string tVector)
	{
		// Saves only the entries that are already current, with no extra indexes.
		return Save(tName, tFileList, null, tEncrypt, tKey, tVector);
	}
	
	//---------------------------------------------------------
	//リストのインデックス配列をセーブする
	public static bool Save(string tListName, PN_FileList[] tFileList, int[] tIndexArray, bool tEncrypt, string tKey, string tVector)
	{
		// Returns false without writing when the list name or the list is empty, so any saved list
		// stays in place.
		if(string.IsNullOrEmpty(tListName)){
			return false;
		}
		
		//リストが空だったら
		if(tFileList == null || tFileList.Length == 0)
		{
			return false;
		}
		
		int								loop	= 0;
		int								length	= 0;
		
		//アップデートリストに無いもの
		List<int>						iNoList	= new List<int>();
		length									= tFileList.Length;
		for(loop = 0; loop < length; loop++)
		{
			// Entries that have a path and are not flagged are kept; flagged ones are left out
			// unless their index appears in tIndexArray.
			if(!string.IsNullOrEmpty(tFileList[loop].path) && tFileList[loop].update == false)
			{
				iNoList.Add(loop);
			}
		}
		
		//リストが空じゃない
		if(tIndexArray != null && tIndexArray.Length > 0)
		{
			length							= tIndexArray.Length;
			for(loop = 0; loop < length; loop++)
			{
				//指定したリストに追加する
				if(!iNoList.Contains(tIndexArray[loop]))
				{
					// An index that is already kept is logged and not added twice.
					iNoList.Add(tIndexArray[loop]);
				}else{
					Debug.Log("FileList:インデックス番号が被った:" + tIndexArray[loop]);
				}
			}
		}
		
		//ソートに通す
		iNoList.Sort();
		
		//リストをまとめる
		length									= iNoList.Count;
		string							output	= string.Empty;
		// Example: four entries with 0 and 2 current and tIndexArray {1, 2}; the set becomes {0,
		// 2, 1} with 2 logged as a duplicate, sorting gives {0, 1, 2}, and entry 3 is not written.
		// Sorting keeps the rows in list order.
		for(loop = 0; loop < length; loop++)
		{
			int								id		= iNoList[loop];
			
	        // Each row is name, path, code and tag, each followed by a comma, matching columns 0
	        // to 3 read by Load.
	        output									+= tFileList[id].name + ",";
	        output				 					+= tFileList[id].path + ",";
	        output				 					+= tFileList[id].code + ",";
            output				 					+= tFileList[id].tag + ",";
	        output									+= "\n";
		}
		
		//暗号化されていたら
		if(tEncrypt)
		{
			// A list encrypted here must be read with the same key and vector passed to Load.
			output				= CryptoUtility.Encrypt(output, tKey, tVector);
		}
		
		//リストを保存する
        return PN_Storage.SaveAllString(tListName, output);
	}
	
	//---------------------------------------------------------
	//展開したファイルと保存したリストを削除する
	public static void Clear(string tListName)
	{
		//展開されたファイルを削除
		PN_FileList[]	list	= Load(tListName, true, "YOUR_LIST_KEY", "YOUR_LIST_VECTOR");
		// When the list can be read, every listed file still in storage is removed before the list
		// itself.
		if(list != null)
		{
			int				length	= list.Length;
			int				loop	= 0;
			for(loop = 0; loop < length; loop++)
			{
				if(!string.IsNullOrEmpty(list[loop].name) && PN_Storage.IsExist(list[loop].name))
				{
					PN_Storage.Remove(list[loop].name);
				}
			}
		}
		
		//リストを削除
		PN_Storage.Remove(tListName);
	}
	
	//---------------------------------------------------------
	//ダウンロードリストの中から欲しいインデックス配列を返す
	public static int[] GetNeedIndexArray(PN_FileList[] tList, string tTag)
	{
		// Tag filtering is applied by default.
		return GetNeedIndexArray(tList, tTag, false);
	}

	/// <summary>
	/// Returns the indexes of flagged entries, or null when none remain. tTag is split on '|' into
	/// a set. With tInvalid false, a flagged entry is kept when it has no tag or its tag is in the
	/// set; when tTag is empty, only untagged entries are kept. With tInvalid true, every flagged
	/// entry is kept regardless of tag.
	/// </summary>
	public static int[] GetNeedIndexArray(PN_FileList[] tList, string tTag, bool tInvalid)
	{
		if(tList == null || tList.Length == 0){
			return null;
		}
		
		int					loop		= 0;
		int					length		= 0;
		Dictionary<string, bool>	tagDict		= null;
        //タグ配列をビルド
        if(string.IsNullOrEmpty(tTag) == false)
        {
            string[]        tagArray    = tTag.Split('|');
            if(tagArray != null && tagArray.Length > 0){
                tagDict                 = new Dictionary<string, bool>();
                
    			length                  = tagArray.Length;
				for(loop = 0; loop < length; loop++)
				{
					// A tag repeated in tTag is added once.
					if(!tagDict.ContainsKey(tagArray[loop])){
						tagDict.Add(tagArray[loop], true);
					}
				}
            }
        }
		
        List<int>				list	= new List<int>();
		length							= tList.Length;
		for(loop = 0; loop < length; loop++)
		{
			bool				updateFlag	= tList[loop].update;
			
			//アップデートがUPにかかっていたら
			if(updateFlag && tInvalid == false)
			{
				//タグ
				if(tagDict != null && string.IsNullOrEmpty(tList[loop].tag) == false && tagDict.ContainsKey(tList[loop].tag) == false){
					// Example: tTag "a|b" keeps flagged entries tagged a or untagged, and drops
					// one tagged c.
					updateFlag		= false;
				}else if(tagDict == null && string.IsNullOrEmpty(tList[loop].tag) == false){
					// When no tags are given, any tagged entry is withheld.
					updateFlag		= false;
				}
			}
				
			if(updateFlag)
			{
				list.Add(loop);
			}
		}
		
		if(list.Count == 0){
			// Null rather than an empty array means nothing needs downloading.
			return null;
		}
		
		return list.ToArray();
	}
	
	/// <summary>
	/// クライアント用のレコードリストをクリアする
	/// </summary>
	public static void ClearClientList()
	{
		mClientList = null;
	}
	
	/// <summary>
	/// クライアント用のレコードリストを取得　マルチ版
	/// </summary>
	public static Dictionary<string, PN_FileList> GetClientList(string tName, bool tDecrypt, string tKey, string tVector, string tDomainName)
	{
		if(mClientList != null)
		{
			// The cached dictionary is returned as is, whatever arguments this call passes.
			return mClientList;
		}
		
		string			listText	= PN_Storage.LoadAllString(tName) as string;	//リストのテキストを読み込む
		if(string.IsNullOrEmpty(listText))
		{
			return null;
		}
		
		//暗号化されていたら
		if(tDecrypt)
		{
			listText	= CryptoUtility.Decrypt(listText, tKey, tVector);
		}
		
		//リストテキストを解析
		CSVObject	CSV			= new CSVObject(listText);
		if(CSV.Length == 0){
			return null;
		}
		
		// The cache is set only after the text parses into at least one row; the earlier returns
		// leave it null.
		mClientList				= new Dictionary<string, PN_FileList>();
		
		//リストのキー生成
		int			loop		= 0;
		int			length		= 0;
		
		//リストを生成
		length					= CSV.Length;
		
		for(loop = 0; loop < length; loop++)
		{
			// Keyed by column 0; Dictionary.Add throws if two rows share a name.
			mClientList.Add(CSV.GetString(loop, 0),
							new PN_FileList(
								CSV.GetString(loop, 0),	//リスト
								CSV.GetString(loop, 1),	//パス
								CSV.GetString(loop, 2),	//ハッシュ値
								false,					//アップデートリスト
								CSV.GetString(loop, 3)	//タグ
							)
			);
		}
		
		return mClientList;
	}
	
	/// <summary>
	/// クライアント用のレコードリストを取得　シングル版
	/// </summary>
	public static List<PN_FileList> GetClientList(string tName, bool tDecrypt, string tKey, string tVector)
	{
		string			listText	= PN_Storage.LoadAllString(tName) as string;	//リストのテキストを読み込む
		if(string.IsNullOrEmpty(listText))
		{
			return null;
		}
		
		//暗号化されていたら
		if(tDecrypt)
		{
			listText	= CryptoUtility.Decrypt(listText, tKey, tVector);
		}
		
		//リストテキストを解析
		CSVObject	CSV			= new CSVObject(listText);
		if(CSV.Length == 0){
			return null;
		}
		
		// Builds a new list on each call and leaves the cache untouched, so changing these entries
		// does not change cached ones.
		List<PN_FileList> fileList = new List<PN_FileList>();
		
		//リストのキー生成
		int			loop		= 0;
		int			length		= 0;
		
		length					= CSV.Length;
		for(loop = 0; loop < length; loop++)
		{
			fileList.Add(
				new PN_FileList(
					CSV.GetString(loop, 0),	//リスト
					CSV.GetString(loop, 1),	//パス
					CSV.GetString(loop, 2),	//ハッシュ値
					false,					//アップデートリスト
					CSV.GetString(loop, 3)	//タグ
				)
			);
		}
		
		return fileList;
	}
	
	/// <summary>
	/// リストからタグで検索して削除する
	/// </summary>
	public static int DeleteRecordByTag(string tName, bool tDecrypt, string tKey, string tVector, string tTag){
        //タグが無い
        if(string.IsNullOrEmpty(tTag)){
            return 0;
        }
		
		//レコード一覧を取得
		List<PN_FileList>	fileList	= GetClientList(tName, tDecrypt, tKey, tVector);
		if(fileList == null || fileList.Count == 0){
			return 0;
		}
		
		int					count		= 0;
		int					loop		= 0;
		int					length		= fileList.Count;
		//レコードを捜査
		for(loop = 0; loop < length; loop++)
		{
			//タグが一致したら
			if(fileList[loop].tag == tTag){
				// A flagged record is left out by Save, which is how matched records are dropped
				// from the saved list; their files are not removed here.
				fileList[loop].update	= true;
				count++;
			}
		}
		
		// With no match, the list is not rewritten.
		if(count == 0){
			return 0;
		}
		
		//リストを保存する
		Save(tName, fileList.ToArray(), tDecrypt, tKey, tVector);
		
		// Returns the number of matched records; the result of Save does not affect it.
		return count;
	}
	
	//---------------------------------------------------------
	//デバッグ用：リストを表示
	public static void Show(PN_FileList[] tList)
	{
		if(tList == null  || tList.Length == 0){
			return;
		}
		
		int				loop		= 0;
		int				length		= tList.Length;
		string			str			= "Update List\n";
		
		str											+= "============\n";
		for(loop = 0; loop < length; loop++)
		{
			// Each line shows path, code, update and tag; the name is not printed.
			str										+= tList[loop].path + "," + tList[loop].code + "," + tList[loop].update + "," + tList[loop].tag + ":\n";
		}
		str											+= "============\n";
		
		Debug.Log(str);
	}
}

/*
 * Maintains a per-file resource manifest holding path, change code, local version, update flag,
 * storage location, tag, size and CRC. It reconciles the server's list against a client copy,
 * which is saved as CSV through PN_Storage and optionally encrypted with CryptoUtility.
 * GetComplete decides which entries need downloading and raises the version of entries whose code
 * changed. GetNeedIndexArray then picks the indexes to fetch, and Save writes back the current
 * entries plus any indexes passed in. Entries at location 0 live in Unity's asset bundle Caching,
 * keyed by the path with '/' replaced by '-' and by the version; entries at other locations are
 * files under that same name in PN_Storage.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ファイルリストクラス
/// </summary>
public class PN_ResourceList
{
	public string path; 	// ファイルパス
	public string code; 	// 更新判定用コード
	public int version; 	// ローカルファイル上のバージョン
	public bool update; 	// 更新フラグ
	public int location; 	// 0:assetBundle 1: LocalFileSystem 2: StreamingAssets

	// 保存先(location)
	public enum E_LOCATION_TYPE
	{
		/// <summary>
		/// Mirrors location values 0 and 1. The code below compares location as an int and treats
		/// every value of 1 or more as file storage.
		/// </summary>
		DOWNLOAD = 0,	// assetBundle
		CACHE = 1,		// LocalFileSystem
	}

	public string tag;		// 属性コード
	public int size;		// 圧縮後のファイルサイズ
	public uint crc;	  	// 圧縮後のCRC値

	/// <summary>
	/// コンストラクた
	/// </summary>
	/// <param name="tPath">ファイルパス</param>
	/// <param name="tCode">更新判定用コード</param>
	/// <param name="tVersion">ローカルバージョン番号</param>
	/// <param name="tUpdate">更新フラグ</param>
	/// <param name="tLocation">保存先の情報</param>
	/// <param name="tTag">属性コード</param>
	/// <param name="tSize">圧縮後のファイルサイズ</param>
	/// <param name="tCRC">圧縮後のCRC値</param>
	public PN_ResourceList( string tPath, string tCode, int tVersion, bool tUpdate, int tLocation, string tTag, int tSize, uint tCRC )
	{
		path = tPath;
		code = tCode;
		version = tVersion;
		update = tUpdate;
		location = tLocation;
		tag = tTag;
		size = tSize;
		crc = tCRC;
	}

	/// <summary>
	/// Parsed client list cached by GetClientHash. Save, Clear and ClearClientList set it to null
	/// so that the next call reparses the file.
	/// </summary>
	private static Dictionary<string, PN_ResourceList> mClientList;
	
	/// <summary>
	/// サーバ管理リストからクライアントリストを作る
	/// </summary>
	/// <returns>更新判定済みのリスト</returns>
	/// <param name="tName">クライアント管理リストのファイル名</param>
	/// <param name="tText">サーバからダウンロードしたデータ</param>
	/// <param name="tEncryptServer">サーバデータの暗号解除フラグ</param>
	/// <param name="tEncryptClient">クライアントリストの暗号解除フラグ</param>
	/// <param name="tKey">キー</param>
	/// <param name="tVector">ベクトル</param>
	public static PN_ResourceList[] GetComplete( string tName, string tText, bool tEncryptServer, bool tEncryptClient, string tKey, string tVector )
	{
		// The text is decrypted only when tEncryptServer is set; otherwise it must already be
		// plain CSV.
		if( tEncryptServer ) tText = CryptoUtility.Decrypt( tText, tKey, tVector );
		
		CSVObject lObject = new CSVObject( tText );
		// An empty server list returns null rather than an empty array.
		if( lObject.Length == 0 ) return null;
		
		int lInt;
		int lMax = lObject.Length;
		PN_ResourceList[] lList1 = new PN_ResourceList[lMax];

		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			// Server rows have no version column: columns 0 to 5 are path, code, location, tag,
			// size and CRC. Each entry starts at version 1 with update false.
			lList1[lInt] = new PN_ResourceList( lObject.GetString( lInt, 0 ), lObject.GetString( lInt, 1 ), 1, false, lObject.GetInt( lInt, 2 ), lObject.GetString( lInt, 3 ), lObject.GetInt( lInt, 4 ), lObject.GetUint( lInt, 5 ) );
		}
		
		// クライアントで保持しているデータを取得
		List<PN_ResourceList> lList2 = new List<PN_ResourceList>();
		PN_ResourceList[] lList3 = PN_ResourceList.Load( tName, tEncryptClient, tKey, tVector );
		
		// With no saved client list, every entry is treated as new: the whole asset bundle cache
		// is cleaned, and every entry is flagged for update at version 1.
		if( lList3 == null || lList3.Length == 0 )
		{
			// クライアントにないということは全て更新対象
			Caching.CleanCache();
			lMax = lList1.Length;
			for( lInt = 0; lInt < lMax; lInt ++ )
			{
				lList1[lInt].update = true;
				lList2.Add( lList1[lInt] );
			}
		}
		else
		{
			// サーバ リスト
			int lInt1, lInt2;
			int lMax1 = lList1.Length;
			int lMax2 = lList3.Length;
			
			for( lInt1 = 0; lInt1 < lMax1; lInt1 ++ )
			{
				string lPath = lList1[lInt1].path;
				string lCode = lList1[lInt1].code;
				int lVersion = lList1[lInt1].version;
				// A server entry with no matching client path keeps update true at version 1.
				bool lUpdate = true;
				for( lInt2 = 0; lInt2 < lMax2; lInt2 ++ )
				{
					if( lPath.Equals( lList3[lInt2].path ) )
					{
						// バージョンを継続
						lVersion = lList3[lInt2].version;
						
						// 更新判定
						if( lList3[lInt2].update )
						{
							// 未更新
							lUpdate = true;
						}else if( ! lCode.Equals( lList3[lInt2].code ) )
						{
							// ハッシュ値が違う
							lVersion ++;
							lUpdate = true;
							Debug.Log( "コード値が違う:" + lList3[lInt2].path + " : " +  lList3[lInt2].code + " != " + lCode );
						}else
						{
							// 変更なしなので更新不要
							lUpdate = false;
						}
						// The first client entry with the same path decides the result.
						break;
					}
				}
				lList1[lInt1].version = lVersion;
				lList1[lInt1].update = lUpdate;
				lList2.Add( lList1[lInt1] );
			}
			
			// クライアントの全バージョンをcachingに登録する（更新対象でなければ）
			lMax = lList2.Count;
			for( lInt = 0; lInt < lMax; lInt ++ )
			{
				// Only current asset bundle entries are marked as used, which refreshes their
				// cache timestamp.
				if( !lList2[lInt].update && lList2[lInt].location == 0 )
				{
					string lFile= lList2[lInt].path.Replace( "/", "-" );
					int lVersion = lList2[lInt].version;
					Caching.MarkAsUsed( lFile, lVersion );
				}
			}

			//不要になったファイルの削除
			for( lInt1 = 0; lInt1 < lMax2; lInt1 ++ )
			{
				int lLocation = lList3[lInt1].location;
				// Client file-system entries whose path is no longer in the server list are
				// deleted. Asset bundle entries are left to Caching.
				if( lLocation >= 1 )
				{
					// ファイルシステムに保存している
					string lFile = lList3[lInt1].path;
					for( lInt2 = 0; lInt2 < lMax1; lInt2 ++ )
					{
						if( lFile.Equals( lList1[lInt2].path ) )
						{
							break;
						}
					}
					// lInt2 reaching lMax1 means the inner loop found no match.
					if( lInt2 >= lMax1 )
					{
						// 対応するリストがない
						Debug.Log( "--->不要になったファイルを削除する [ " + lFile + " ]" );
						PN_Storage.Remove( lFile.Replace( "/", "-" ) );
					}
				}
			}
		}
		
		// Both branches return every server entry in server order; they differ only in the version
		// and update values.
		return lList2.ToArray();
	}
	
	/// <summary>
	/// クライアント管理リストを読み取る
	/// </summary>
	/// <returns></returns>
	/// <param name="tName">ファイル名</param>
	/// <param name="tDecrypt">暗号解除フラグ</param>
	/// <param name="tKey">暗号鍵</param>
	/// <param name="tVector">初期ベクトル</param>
	public static PN_ResourceList[] Load( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// Returns null when the list file is missing or empty, or when it parses to no rows.
		string lText = PN_Storage.LoadAllString( tName );
		if( string.IsNullOrEmpty( lText ) ) return null;
		
		// リスト本体が暗号化されているか？
		if( tDecrypt ) lText = CryptoUtility.Decrypt( lText, tKey, tVector );
		
		CSVObject lObject = new CSVObject( lText );
		if( lObject.Length == 0 ) return null;
		
		List<PN_ResourceList> lList = new List<PN_ResourceList>();
		int lInt;
		int lMax = lObject.Length;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			// Client rows add a version in column 2. The update flag is not stored, so it starts
			// false and is set only by the checks below.
			lList.Add( new PN_ResourceList( lObject.GetString( lInt, 0 ), lObject.GetString( lInt, 1 ), lObject.GetInt( lInt, 2 ), false, lObject.GetInt( lInt, 3 ), lObject.GetString( lInt, 4 ), lObject.GetInt( lInt, 5 ), lObject.GetUint( lInt, 6 ) ) );
		}
		// バージョンの整合性を確認する
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			if( lList[lInt].location == 0 )
			{
				// キャッシュ保存が対象
				string lFile= lList[lInt].path.Replace( "/", "-" );
				
				// A cached version that is absent, for example after the cache was cleaned, flags
				// the entry so that GetComplete keeps it pending.
				if( ! Caching.IsVersionCached( lFile, lList[lInt].version ) )
				{
					// キャッシュに保存されていないので更新対象
					Debug.LogWarning( "実体が存在しないファイル:" + lList[lInt].path + " : " + lList[lInt].code );
					lList[lInt].update = true;
				}
			}else if( lList[lInt].location >= 1 )
			{
				// ファイルシステム保存が対象
				string lFile= lList[lInt].path.Replace( "/", "-" );
				
				if( ! PN_Storage.IsExist( lFile ) )
				{
					// ファイルシステムに保存されていないので更新対象
					lList[lInt].update = true;
				}
			}
		}
		return lList.ToArray();
	}
	
	/// <summary>
	/// クライアント管理リストを保存する
	/// </summary>
	/// <returns>セーブ結果</returns>
	/// <param name="tName">ファイル名</param>
	/// <param name="tResourceList">リスト</param>
	/// <param name="tEncrypt">暗号化フラグ</param>
	/// <param name="tKey">キー</param>
	/// <param name="tVector">ベクトル</param>
	public static bool Save( string tName, PN_ResourceList[] tResourceList, bool tEncrypt, string tKey, string tVector )
	{
		// With no extra indexes, only entries that are already current get written.
		return Save( tName, tResourceList, null, tEncrypt, tKey, tVector );
	}
	
	/// <summary>
	/// クライアント管理リストを保存する（参照に必要なところのみ保存を行う）
	/// </summary>
	/// <returns>セーブ結果</returns>
	/// <param name="tName">ファイル名</param>
	/// <param name="tResourceList">リスト</param>
	/// <param name="tIndexArray">参照に必要な部分のみを保存するためのインデックス値</param>
	/// <param name="tEncrypt">暗号化フラグ</param>
	/// <param name="tKey">キー</param>
	/// <param name="tVector">ベクトル</param>
	public static bool Save( string tName, PN_ResourceList[] tResourceList, int[] tIndexArray, bool tEncrypt, string tKey, string tVector )
	{
		if( string.IsNullOrEmpty( tName ) ) return false;
		if( tResourceList == null || tResourceList.Length == 0 ) return false;
		
		// キャッシュをクリア
		mClientList = null;

		// 保存リスト作成
		int lInt, lMax;
		List<int> lIndexList = new List<int>();
		
		// 更新がなくなったカテゴリをすべて記述
		lMax = tResourceList.Length;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			// Entries that have a path and are not flagged for update are always written.
			if( !string.IsNullOrEmpty( tResourceList[lInt].path ) && !tResourceList[lInt].update ) lIndexList.Add( lInt );
		}
		
		// 指定されたインスタンスを書く
		if( tIndexArray != null && tIndexArray.Length > 0 )
		{
			lMax = tIndexArray.Length;
			for( lInt = 0; lInt < lMax; lInt ++ )
			{
				// An extra index is added only once. If the index is already present, whether as a
				// current entry or repeated in tIndexArray, it is logged and skipped.
				if( ! lIndexList.Contains( tIndexArray[lInt] ) )
				{
					lIndexList.Add( tIndexArray[lInt] );
				}else
				{
					Debug.Log( "ResourceList:インデックス番号が被った:" + tIndexArray[lInt] );
				}
			}
		}
		
		// メモリストリーム
		string lStream = string.Empty;
		lMax = lIndexList.Count;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			int lIndex = lIndexList[lInt];
			
			// Writes the seven client columns, each followed by a comma, so every row ends with an
			// empty field. The version written is the one GetComplete may have raised.
			lStream += tResourceList[lIndex].path + ",";
			lStream += tResourceList[lIndex].code + ",";
			lStream += tResourceList[lIndex].version + ",";
			lStream += tResourceList[lIndex].location + ",";
			lStream += tResourceList[lIndex].tag + ",";
			lStream += tResourceList[lIndex].size + ",";
			lStream += tResourceList[lIndex].crc + ",";
			lStream += "\n";
		}
		
		// Encryption applies to the whole text at once, matching the single Decrypt call in Load.
		if( tEncrypt ) lStream = CryptoUtility.Encrypt( lStream, tKey, tVector );
		
		return PN_Storage.SaveAllString( tName, lStream );
	}
	
	# region リソースの削除
	/// <summary>
	/// 読み込んだリストを解放する
	/// </summary>
	/// <param name="tName">ファイル名</param>
	/// <param name="tDecrypt">暗号解除するかフラグ</param>
	/// <param name="tKey">キー情報</param>
	/// <param name="tVector">ベクトル情報</param>
	public static void Clear( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// Deletes every file-system entry listed in the saved client list, empties the whole Unity
		// cache, and finally deletes the list file itself. A later GetComplete therefore finds no
		// client list and flags everything for update.
		mClientList = null;
		int lInt, lMax;
		List<PN_ResourceList> lList = GetClientList( tName, tDecrypt, tKey, tVector );
		if( lList != null )
		{
			for( lMax = lList.Count, lInt = 0; lInt < lMax; lInt ++ )
			{
				// ファイルを削除する
				if( lList[lInt].location >= 1 )
				{
					// ファイルシステムに保存している
					string lFile= lList[lInt].path.Replace( "/", "-" );
					
					PN_Storage.Remove( lFile );
				}
			}
		}
		// キャッシュフォルダを空にして
		Caching.CleanCache();
		
		// ファイルを消す
		PN_Storage.Remove( tName );
	}
	#endregion


	/// <summary>
	/// 更新が必要なリストを取得する
	/// </summary>
	/// <returns>The need index array.</returns>
	/// <param name="tList">T list.</param>
	public static int[] GetNeedIndexArray( PN_ResourceList[] tList )
	{
		return GetNeedIndexArray( tList, null, false );
	}
	
	/// <summary>
	/// 更新が必要なリストを属性で取得する
	/// </summary>
	/// <returns>The need index array.</returns>
	/// <param name="tList">T list.</param>
	/// <param name="tTag">属性コードグループ</param>
	public static int[] GetNeedIndexArray( PN_ResourceList[] tList, string tTag )
	{
		return GetNeedIndexArray( tList, tTag, false );
	}
	
	/// <summary>
	/// 更新が必要なリストを属性でインデックスのみを取得し、更新
	/// </summary>
	/// <returns>The need index array.</returns>
	/// <param name="tList">リスト</param>
	/// <param name="tTag">属性の関連グループ名 ( | で区切る )</param>
	public static int[] GetNeedIndexArray( PN_ResourceList[] tList, string tTag, bool tInvalid )
	{
		// A null or empty list returns null.
		if( tList == null || tList.Length == 0 ) return null;
		
		int lInt, lMax;
		Dictionary<string,bool> lDic = null;
		if( ! string.IsNullOrEmpty( tTag ) )
		{
			// Splits a value such as "ui|se" into a tag set, ignoring duplicates.
			string[] lTextArray = tTag.Split( new char[]{ '|' } );
			if( lTextArray != null && lTextArray.Length > 0 )
			{
				lDic = new Dictionary<string, bool>();
				
				lMax = lTextArray.Length;
				for( lInt = 0; lInt < lMax; lInt ++ )
				{
					if( ! lDic.ContainsKey( lTextArray[lInt] ) )
					{
						lDic.Add( lTextArray[lInt], true );
					}
				}
			}
		}
		
		List<int> lIndexList = new List<int>();
		lMax = tList.Length;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			bool lChk = tList[lInt].update;
			// When tInvalid is true, the tag filter is skipped and every entry flagged for update
			// is selected. Otherwise untagged entries always pass. A tagged entry passes only if
			// its tag is in the set, so with the set {ui, se}, "ui" passes and "bgm" does not.
			// With no set at all, every tagged entry is excluded.
			if( lChk && !tInvalid )
			{
				if( lDic != null && ! string.IsNullOrEmpty( tList[lInt].tag ) && ! lDic.ContainsKey( tList[lInt].tag ) )
				{
					lChk = false;
				}else if( lDic == null && ! string.IsNullOrEmpty( tList[lInt].tag ) )
				{
					lChk = false;
				}
			}
			
			if( lChk )
			{
				lIndexList.Add( lInt );
			}
		}

		// Returns null rather than an empty array when nothing is selected.
		if( lIndexList.Count == 0 ) return null;
		return lIndexList.ToArray();
	}
	
	/// <summary>
	/// クライアントリストをクリアする
	/// </summary>
	public static void ClearClientList()
	{
		mClientList = null;
	}
	
	/// <summary>
	/// クライアント管理リストをハッシュテーブル化したものを取得する
	/// </summary>
	/// <returns>ハッシュテーブルのインスタンス</returns>
	/// <param name="tName">ファイル名</param>
	/// <param name="tDecrypt">暗号解除フラグ</param>
	/// <param name="tKey">暗号鍵</param>
	/// <param name="tVector">初期ベクトル</param>
	public static Dictionary<string,PN_ResourceList> GetClientHash( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// A cached dictionary is returned as is, without rereading the file and regardless of the
		// arguments passed.
		if( mClientList != null ) return mClientList;
		
		string lText = PN_Storage.LoadAllString( tName );
		if( string.IsNullOrEmpty( lText ) ) return null;

		if( tDecrypt ) lText = CryptoUtility.Decrypt( lText, tKey, tVector );
		
		CSVObject lObject = new CSVObject( lText );
		if( lObject.Length == 0 ) return null;
		
		int lInt;
		int lMax = lObject.Length;
		
		mClientList = new Dictionary<string,PN_ResourceList>();
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			// Paths must be unique, because Dictionary.Add throws on a duplicate key.
			mClientList.Add( lObject.GetString( lInt, 0 ), new PN_ResourceList( lObject.GetString( lInt, 0 ), lObject.GetString( lInt, 1 ), lObject.GetInt( lInt, 2 ), false, lObject.GetInt( lInt, 3 ), lObject.GetString( lInt, 4 ), lObject.GetInt( lInt, 5 ), lObject.GetUint( lInt, 6 ) ) );
			string lFile = lObject.GetString( lInt, 0 ).Replace( "/", "-" );
			int lVersion = lObject.GetInt( lInt, 2 );
			int lLocation = lObject.GetInt( lInt, 3 );
			
			if( lLocation == 0 )
			{
				// キャッシュ保存が対象
				if( Caching.IsVersionCached( lFile, lVersion ) )
				{
					// Cached bundles found while reading get their timestamps refreshed.
					Caching.MarkAsUsed( lFile, lVersion );
				}
			}	
		}
		
		return mClientList;
	}
	
	/// <summary>
	/// クライアント管理リストを取得する
	/// </summary>
	/// <returns>クライアント管理リスト</returns>
	/// <param name="tName">名前</param>
	/// <param name="tDecrypt">暗号解除フラグ</param>
	/// <param name="tKey">キー情報</param>
	/// <param name="tVector">ベクトル情報</param>
	public static List<PN_ResourceList> GetClientList( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// Unlike Load, this leaves update false regardless of what exists on disk, and it does not
		// touch mClientList.
		string lText = PN_Storage.LoadAllString( tName );
		if( string.IsNullOrEmpty( lText ) ) return null;
		
		if( tDecrypt ) lText = CryptoUtility.Decrypt( lText, tKey, tVector );
		
		CSVObject lObject = new CSVObject( lText );
		if( lObject.Length == 0 ) return null;
		
		List<PN_ResourceList> lList = new List<PN_ResourceList>();
		int lInt;
		int lMax = lObject.Length;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			lList.Add( new PN_ResourceList( lObject.GetString( lInt, 0 ), lObject.GetString( lInt, 1 ), lObject.GetInt( lInt, 2 ), false, lObject.GetInt( lInt, 3 ), lObject.GetString( lInt, 4 ), lObject.GetInt( lInt, 5 ), lObject.GetUint( lInt, 6 ) ) );
			string lFile = lObject.GetString( lInt, 0 ).Replace( "/", "-" );
			int lVersion = lObject.GetInt( lInt, 2 );
			int lLocation = lObject.GetInt( lInt, 3 );
			
			if( lLocation == 0 )
			{
				// キャッシュ保存が対象
				if( Caching.IsVersionCached( lFile, lVersion ) )
				{
					Caching.MarkAsUsed( lFile, lVersion );
				}
			}	
		}
		
		return lList;
	}
	
	# region キャッシュ管理
	/// <summary>
	/// アセットバンドルキャッシュをもう一度使用中にする
	/// </summary>
	/// <returns>全て更新できたらtrue</returns>
	/// <param name="tName">リストファイルの名前</param>
	/// <param name="tDecrypt">リストが暗号化されているかフラグ</param>
	/// <param name="tKey">リスト解除用キー</param>
	/// <param name="tVector">ベクトル値</param>
	public static bool UpdateAssetBundleTimeStamp( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// Unity's cache must be enabled and ready; otherwise the method returns false without
		// reading the list.
		if( ! Caching.enabled )
		{
			Debug.Log( "---- まだキャッシュが有効になっていない" );
			return false;
		}
		if( ! Caching.ready )
		{
			Debug.Log( "---- まだキャッシュの準備が出来ていない" );
			return false;
		}
		
		string lText = PN_Storage.LoadAllString( tName );
		if( string.IsNullOrEmpty( lText ) ) return false;
		
		if( tDecrypt ) lText = CryptoUtility.Decrypt( lText, tKey, tVector );
		
		CSVObject lObject = new CSVObject( lText );
		if( lObject.Length == 0 ) return false;
		
		
		int lInt;
		int lMax = lObject.Length;
		int lASM = 0;
		int lVer = 0;
		int lErr = 0;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			string lFile = lObject.GetString( lInt, 0 ).Replace( "/", "-" );
			int lVersion = lObject.GetInt( lInt, 2 );
			int lLocation = lObject.GetInt( lInt, 3 );
			
			if( lLocation == 0 )
			{
				// キャッシュ保存が対象
				lASM ++;
				if( Caching.IsVersionCached( lFile, lVersion ) )
				{
					if( Caching.MarkAsUsed( lFile, lVersion ) )
					{
						lVer ++;
					}else
					{
						lErr ++;
					}
				}else
				{
					lErr ++;
				}
			}
		}
		Debug.Log( "アセットバンドルのタイムスタンプを更新:U" + lVer + " E:" + lErr + " / " + lASM );
		if( lErr > 0 ) return false;
		return true;
	}
	# endregion
	
	
	# region 管理テーブルのみ削除
	/// <summary>
	/// 特定のタグに関連づけられている管理リストを抹消する
	/// </summary>
	/// <returns>削除した件数</returns>
	/// <param name="tName">ファイル名</param>
	/// <param name="tDecrypt">暗号有無</param>
	/// <param name="tKey">キー</param>
	/// <param name="tVector">ベクター</param>
	/// <param name="tTag">ファイル属性関連グループ名 ( | で区切る )</param>
	public static int DeleteRecordByTag( string tName, bool tDecrypt, string tKey, string tVector, string tTag )
	{
		// An empty tag deletes nothing and returns 0.
		if( string.IsNullOrEmpty( tTag ) ) return 0;
		int lInt, lMax;
		Dictionary<string,bool> lDic = null;
		if( ! string.IsNullOrEmpty( tTag ) )
		{
			string[] lTextArray = tTag.Split( new char[]{ '|' } );
			if( lTextArray != null && lTextArray.Length > 0 )
			{
				lDic = new Dictionary<string, bool>();
				
				lMax = lTextArray.Length;
				for( lInt = 0; lInt < lMax; lInt ++ )
				{
					lDic.Add( lTextArray[lInt], true );
				}
			}
		}
		
		if( lDic == null ) return 0;
		
		List<PN_ResourceList> lList = GetClientList( tName, tDecrypt, tKey, tVector );
		
		if( lList == null || lList.Count == 0 ) return 0;
		
		int lDel = 0;
		lMax = lList.Count;
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			// A matched entry is flagged for update and its file is deleted. The Save below then
			// leaves it out, and a later GetComplete treats it as new.
			if( lDic.ContainsKey( lList[lInt].tag ) )
			{
				// 削除
				lList[lInt].update = true;
				
				if( lList[lInt].location >= 1 )
				{
					// ファイルシステムに保存している
					string lFile= lList[lInt].path.Replace( "/", "-" );
					
					PN_Storage.Remove( lFile );
				}
				
				lDel ++;
			}
		}
		
		if( lDel == 0 ) return 0;
		
		// 保存
		Save( tName, lList.ToArray(), tDecrypt, tKey, tVector );
		
		Debug.Log( "削除したタグ[" + tTag + "]に関連するファイル数:" + lDel );
		
		return lDel;
	}
	# endregion
	
	/// <summary>
	/// デバック
	/// </summary>
	/// <param name="tList">リスト</param>
	public static void Show( PN_ResourceList[] tList )
	{
		// Logs every field, including the update flag that Save does not store.
		if( tList == null || tList.Length == 0 ) return;
		
		int lInt;
		int lMax = tList.Length;
		string lText = "Update List\n";
		lText += "============\n";
		for( lInt = 0; lInt < lMax; lInt ++ )
		{
			lText += tList[lInt].path + "," + tList[lInt].code + "," + tList[lInt].version + "," + tList[lInt].update + "," + tList[lInt].location + "," + tList[lInt].tag + "," + tList[lInt].size + "," + tList[lInt].crc + ":\n";
		}
		lText += "============\n";
		Debug.Log( lText );
	}
}

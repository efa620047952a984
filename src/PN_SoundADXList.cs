/*
 * Keeps rows of a sound download list (a name, two file paths and a code) and reconciles a saved
 * copy with a list from the server. GetComplete parses the server text and flags a row for update
 * when the saved copy lacks a matching, unflagged row; Load flags saved rows whose files are
 * missing. GetNeedIndexArray turns the flags into indices, and Save writes back the rows already
 * present plus the given indices. Clear deletes the listed files and the save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// ダウンロードしたサウンド情報をセーブ、ロードするクラス
/// </summary>
public class PN_SoundADXList
{
	/// <summary>
	/// An empty name marks the ACF row in LoadCueSheet and Clear.
	/// </summary>
	public string name;
	/// <summary>
	/// path[0] and path[1] are relative to CriWare.installTargetPath, and either may be empty.
	/// </summary>
	public string[] path = new string[2];

	/// <summary>
	/// The code is compared with the saved row's code in GetComplete, and any difference sets
	/// update.
	/// </summary>
	public string code;
	/// <summary>
	/// This counts the non-empty paths, from 0 to 2. Save keeps a row without an index only when
	/// the count is above 0.
	/// </summary>
	public int count;
	/// <summary>
	/// True means the row's files must be fetched again. Save writes no update column, so every row
	/// loaded from a save starts false.
	/// </summary>
	public bool update;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="tName"></param>
	/// <param name="tPath0"></param>
	/// <param name="tPath1"></param>
	/// <param name="tCode"></param>
	/// <param name="tUpdate"></param>
	public PN_SoundADXList( string tName, string tPath0, string tPath1, string tCode, bool tUpdate )
	{
		name = tName;
		path[0] = tPath0;
		path[1] = tPath1;
		code = tCode;
		count = 0;

		// For example, paths ("a.acb", "") give a count of 1 and ("a.acb", "a.awb") give 2.
		for( int i = 0; i < path.Length; i++ ) {
			if( !string.IsNullOrEmpty( path[i] ) ) {
				count++;
			}
		}
		update = tUpdate;
	}

	public static PN_SoundADXList[] GetComplete( string tName, string tText, bool tEncryptServer, bool tEncryptClient, string tKey, string tVector )
	{
		// The server text is decrypted only when tEncryptServer is set. The saved copy is
		// decrypted separately, under tEncryptClient.
		if( tEncryptServer ) {
			//サーバ上のデータは常に暗号化されているものとして・・・
			tText = CryptoUtility.Decrypt( tText, tKey, tVector );
		}

		//ステージ情報の作成
		CSVObject tCSV = new CSVObject( tText );
		// An empty server list returns null before the saved copy is read.
		if( tCSV.Length == 0 ) {
			return null;
		}

		int i;
		int tCount = tCSV.Length;
		PN_SoundADXList[] tSoundADXList = new PN_SoundADXList[tCount];
		for( i = 0; i < tCount; i++ ) {
			// The CSV columns are name, path0, path1 and code. Every row starts unflagged until it
			// is compared below.
			tSoundADXList[i] = new PN_SoundADXList( tCSV.GetString( i, 0 ), tCSV.GetString( i, 1 ), tCSV.GetString( i, 2 ), tCSV.GetString( i, 3 ), false );
		}

		//------------------------------------
		//クライアント上のデータ
		List<PN_SoundADXList> tStageList = new List<PN_SoundADXList>();

		//セーブデータの作成
		PN_SoundADXList[] tClientList = Load( tName, tEncryptClient, tKey, tVector );

		//セーブファイルがない(または壊れてた)なら作る
		if( tClientList == null || tClientList.Length == 0 ) {
			// With no usable save, every server row is flagged for download.
			tCount = tSoundADXList.Length;
			for( i = 0; i < tCount; i++ ) {
				tSoundADXList[i].update = true;
				tStageList.Add( tSoundADXList[i] );
			}
		} else {
			int j;
			int tSoundADXListCount = tSoundADXList.Length;
			int tClientListCount = tClientList.Length;

			for( i = 0; i < tSoundADXListCount; i++ ) {
				// tFound starts true, so a server row whose path[0] matches no saved row is
				// flagged.
				bool tFound = true;
				string tPath0 = tSoundADXList[i].path[0];
				string tPath1 = tSoundADXList[i].path[1];
				string tCode = tSoundADXList[i].code;

				for( j = 0; j < tClientListCount; j++ ) {
					// Rows match only on path[0], and the first match decides. For example, saved
					// row ("a.acb", "a.awb", "X") with update false leaves the server row
					// unflagged, while a saved code "Y" or a missing file flags it.
					if( tPath0.Equals( tClientList[j].path[0] ) ) {
						//エリア名とキーが同じかつupdateフラグがセットされてない
						if( tPath1.Equals( tClientList[j].path[1] ) && tCode.Equals( tClientList[j].code ) && !tClientList[j].update ) {
							tFound = false;
						} else {
							tFound = true;
						}
						break;
					}
				}
				tSoundADXList[i].update = tFound;

				// Every server row is kept, and saved rows absent from the server list are dropped
				// from the result.
				tStageList.Add( tSoundADXList[i] );
			}
		}

		return tStageList.ToArray();
	}

	/// <summary>
	/// セーブデータを読み込む
	/// </summary>
	/// <param name="tName">セーブデータの名前</param>
	/// <returns>セーブデータ</returns>
	public static PN_SoundADXList[] Load( string tName, bool tDecrypt, string tKey, string tVector )
	{
		// This returns null for no file or empty text. Rows are then built with update false and
		// flagged by the file check below.
		string tText = PN_Storage.LoadAllString( tName );
		if( string.IsNullOrEmpty( tText ) ) {
			return null;
		}

		//復号化
		if( tDecrypt ) {
			tText = CryptoUtility.Decrypt( tText, tKey, tVector );
		}

		CSVObject tCSV = new CSVObject( tText );
		if( tCSV.Length == 0 ) {
			return null;
		}
		List<PN_SoundADXList> tStageList = new List<PN_SoundADXList>();


		//ステージ情報の作成
		int i;
		int tCount = tCSV.Length;
		for( i = 0; i < tCount; i++ ) {
			tStageList.Add( new PN_SoundADXList( tCSV.GetString( i, 0 ), tCSV.GetString( i, 1 ), tCSV.GetString( i, 2 ), tCSV.GetString( i, 3 ), false ) );
		}


		//すべてのファイルが存在するかをチェック
		string tTargetPath = CriWare.installTargetPath;
		// A row is flagged at its first missing file. Empty path entries are skipped, so a row
		// with no paths is never flagged.
		for( i = 0; i < tCount; i++ ) {
			for( int j = 0; j < tStageList[i].path.Length; j++ ) {
				if( !string.IsNullOrEmpty( tStageList[i].path[j] ) ) {
					string tPath = tTargetPath + "/" + tStageList[i].path[j];
					if( !File.Exists( tPath ) ) {
						tStageList[i].update = true;
						break;
					}
				}
			}
		}
		
		return tStageList.ToArray();
	}

	/// <summary>
	/// セーブデータを保存する
	/// </summary>
	/// <param name="tName">セーブデータの名前</param>
	/// <param name="tSoundADXList">サウンド情報</param>
	/// <param name="tIndexArray">反映する番号</param>
	/// <returns>セーブできたかどうか</returns>
	public static bool Save( string tName, PN_SoundADXList[] tSoundADXList, int[] tIndexArray, bool tEncrypt, string tKey, string tVector )
	{
		//名前がない
		if( string.IsNullOrEmpty( tName ) ) {
			return false;
		}
		//ステージ情報がない
		if( tSoundADXList == null || tSoundADXList.Length == 0 ) {
			return false;
		}

		int i, j;

		//リストにエリア情報をセットしていく
		List<int> tIndexDataList = new List<int>();
		j = tSoundADXList.Length;
		for( i = 0; i < j; i++ ) {
			// Rows that have files and need no update are treated as already present. tIndexArray
			// adds the rows just downloaded.
			if( tSoundADXList[i].count > 0 && !tSoundADXList[i].update ) {
				tIndexDataList.Add( i );
			}
		}
		j = tIndexArray.Length;
		for( i = 0; i < j; i++ ) {
			// For example, 3 rows where only row 0 is present and tIndexArray {2, 0} logs 0 as a
			// duplicate, adds 2 and sorts to {0, 2}.
			if( !tIndexDataList.Contains( tIndexArray[i] ) ) {
				tIndexDataList.Add( tIndexArray[i] );
			} else {
				Debug.Log( "SoundADXList:インデックス番号が被った:" + tIndexArray[i] );
			}
		}
		// Sorting writes rows in their list order whatever order the indices came in.
		tIndexDataList.Sort();


		//CSV形式の文字列に変換
		string tText = string.Empty;
		j = tIndexDataList.Count;
		for( i = 0; i < j; i++ ) {
			int k = tIndexDataList[i];
			tText += tSoundADXList[k].name + ",";
			tText += tSoundADXList[k].path[0] + ",";
			tText += tSoundADXList[k].path[1] + ",";
			tText += tSoundADXList[k].code + ",";
			// Each line is "name,path0,path1,code," with a trailing comma, and a null path is
			// written as an empty field. With no rows selected, an empty text is still saved.
			tText += "\n";
		}

		//暗号化
		if( tEncrypt ) {
			tText = CryptoUtility.Encrypt( tText, tKey, tVector );
		}


		//セーブ
		if( !PN_Storage.SaveAllString( tName, tText ) ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// セーブデータ削除
	/// </summary>
	/// <param name="tName">セーブデータの名前</param>
	public static void Clear( string tName )
	{
		// The files listed in the saved copy are deleted first. If the list cannot be read, only
		// the save itself is removed.
		PN_SoundADXList[] tList = PN_SoundADXList.Load( tName, true, "SOUND_LIST_KEY_PLACEHOLDER", "SOUND_LIST_IV_PLACEHOLDER" );
		if( tList != null ) {
			string tTargetPath = CriWare.installTargetPath;
			for( int i = 0; i < tList.Length; i++ ) {
				// An ACF row deletes only path[0], matching how LoadCueSheet registers it.
				if( string.IsNullOrEmpty( tList[i].name ) ) {
					//ACFファイルを削除する
					string tPath = tTargetPath + "/" + tList[i].path[0];
					if( File.Exists( tPath ) ) {
						File.Delete( tPath );
					}
				} else {
					//CueSheetのファイルを削除する
					string po1 = null;
					string po2 = null;
					if( !string.IsNullOrEmpty( tList[i].path[0] ) ) {
						po1 = tTargetPath + "/" + tList[i].path[0];
						if( File.Exists( po1 ) ) {
							File.Delete( po1 );
						}
					}
					if( !string.IsNullOrEmpty( tList[i].path[1] ) ) {
						po2 = tTargetPath + "/" + tList[i].path[1];
						if( File.Exists( po2 ) ) {
							File.Delete( po2 );
						}
					}
				}
			}
		}


		//セーブデータ削除
		PN_Storage.Remove( tName );
	}

	/// <summary>
	/// 更新が必要なインデックスが入っている配列を取得
	/// </summary>
	/// <param name="tList">リスト</param>
	/// <returns>更新が必要なインデックスが入っている配列</returns>
	public static int[] GetNeedIndexArray( PN_SoundADXList[] tList )
	{
		// This returns null both for empty input and when no row is flagged, never an empty array.
		// For example, flags {false, true, true} give {1, 2}.
		if( tList == null || tList.Length == 0 ) {
			return null;
		}

		List<int> tIndexDataList = new List<int>();
		
		int i;
		int tListCount = tList.Length;

		for( i = 0; i < tListCount; i++ ) {
			if( tList[i].update ) {
				tIndexDataList.Add( i );
			}
		}

		if( tIndexDataList.Count == 0 ) {
			return null;
		}

		return tIndexDataList.ToArray();
	}
}

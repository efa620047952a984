/*
 * Reads, writes and deletes whole files named relative to PN_Define.GetDataFolderPath(), as UTF-8
 * text or raw bytes, and plays a stored movie full screen. Each method appends tName to the folder
 * path with no separator, so any separator must already be in one of them. The keyed overloads
 * encrypt on save and decrypt on load under the same condition (both key and vector non-empty), so
 * a file must be read with the same kind of overload that wrote it.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// セーブ・ロードするクラス
/// </summary>
public class PN_Storage
{
    /// <summary>
	/// Stringで保存
	/// </summary>
	/// <param name="tName">名前</param>
	/// <param name="tText"></param>
	/// <returns></returns>
	public static bool SaveAllString( string tName, string tText )
	{
		// The text is encoded as UTF-8, and LoadAllString decodes with the same encoding.
		byte[] tData = Encoding.UTF8.GetBytes( tText );
		return SaveAllBytes( tName, tData );
	}

	/// <summary>
	/// Byteで保存
	/// </summary>
	/// <param name="tName">名前</param>
	/// <param name="tData"></param>
	/// <returns></returns>
	public static bool SaveAllBytes( string tName, byte[] tData )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		// The existing file is deleted before writing, so if the write then fails the old contents
		// are already gone and false is returned.
		Remove( tName );

		try {
			File.WriteAllBytes( tPath, tData );
		} catch( IOException tException ) {
			Debug.Log( tException.Message );
			DebugScreen.Out( "File書き込みエラー:" + tException.Message );
			return false;
		}
		return true;
	}

	/// <summary>
	/// Byteで保存(暗号化を施す)
	/// </summary>
	/// <param name="tName">名前</param>
	/// <param name="tData"></param>
	/// <returns></returns>
	public static bool SaveAllBytes( string tName, byte[] tData, string tKey, string tVector )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		//暗号化
		if( !string.IsNullOrEmpty( tKey ) && !string.IsNullOrEmpty( tVector ) ) {
			float tTime = UnityEngine.Time.realtimeSinceStartup;
			tData = CryptoUtility.EncryptSimple( tData );
			Debug.Log( "暗号化にかかった時間:" + ( UnityEngine.Time.realtimeSinceStartup - tTime ) );
			DebugScreen.Out( "暗号化にかかった時間:" + ( UnityEngine.Time.realtimeSinceStartup - tTime ) );
		}

		Remove( tName );

		try {
			File.WriteAllBytes( tPath, tData );
		} catch( IOException tException ) {
			Debug.Log( tException.Message );
			DebugScreen.Out( "File書き込みエラー:" + tException.Message );
			return false;
		}
		return true;
	}


	/// <summary>
	/// Stringで保存されているデータを取得
	/// </summary>
	/// <param name="tName">名前</param>
	/// <returns>Stringで保存されているデータ</returns>
	public static string LoadAllString( string tName )
	{
		// A missing file gives null rather than an empty string, which PN_SoundADXList.Load treats
		// the same as empty.
		byte[] tData = LoadAllBytes( tName );
		if( tData == null ) {
			return null;
		}
		return Encoding.UTF8.GetString( tData );
	}

	/// <summary>
	/// Byteで保存されているデータを取得
	/// </summary>
	/// <param name="tName">名前</param>
	/// <returns>Byteで保存されているデータ</returns>
	public static byte[] LoadAllBytes( string tName )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		if( !File.Exists( tPath ) ) {
			return null;
		}
		// Read errors are not caught here and propagate to the caller.
		return File.ReadAllBytes( tPath );
	}

	/// <summary>
	/// Byteで保存されているデータを取得(復号化を施す)
	/// </summary>
	/// <param name="tName">名前</param>
	/// <returns>Byteで保存されているデータ</returns>
	public static byte[] LoadAllBytes( string tName, string tKey, string tVector )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		if( !File.Exists( tPath ) ) {
			return null;
		}
		byte[] tData = File.ReadAllBytes( tPath );
		if( tData == null ) {
			return null;
		}

		//復号化
		if( !string.IsNullOrEmpty( tKey ) && !string.IsNullOrEmpty( tVector ) ) {
			float tTime = UnityEngine.Time.realtimeSinceStartup;
			tData = CryptoUtility.DecryptSimple(tData);
			Debug.Log( "復号化にかかった時間:" + ( UnityEngine.Time.realtimeSinceStartup - tTime ) );
			DebugScreen.Out( "復号化にかかった時間:" + ( UnityEngine.Time.realtimeSinceStartup - tTime ) );
		}
		return tData;


	}

	/// <summary>
	/// 削除
	/// </summary>
	/// <param name="tName">名前</param>
	/// <returns>成功したかどうか</returns>
	public static bool Remove( string tName )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		if( !File.Exists( tPath ) ) {
			// This returns false when there was no file. SaveAllBytes ignores that result.
			return false;
		}
		File.Delete( tPath );
		return true;
	}

	/// <summary>
	/// ファイルが存在する場合True
	/// </summary>
	public static bool IsExist( string tName )
	{

		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		if( !File.Exists( tPath ) ) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// ファイルが存在する場合ファイルサイズを
	/// ファイルが無い場合は-1
	/// </summary>
	public static Int32 GetSize( string tName )
	{
		string tPath = string.Empty;
		tPath = PN_Define.GetDataFolderPath() + tName;

		if( !File.Exists( tPath ) ) {
			return -1;
		}
		System.IO.FileInfo fi = new System.IO.FileInfo( tPath );
		// FileInfo.Length is a long, and the cast to Int32 is exact only for sizes below 2^31
		// bytes.
		return ( Int32 )fi.Length;

	}

	/// <summary>
	/// ファイルのフルパスを取得する
	/// </summary>
	/// <param name="tName">名前</param>
	public static string GetFullPath( string tName )
	{
		return ( PN_Define.GetDataFolderPath() + tName );
	}

	/// <summary>
	/// 動画を再生する
	/// </summary>
	/// <param name="tName">名前</param>
	public static bool PlayMovie( string tName, bool tIsCancelOnInput )
	{
		if( !IsExist( tName ) ) {
			return false;
		}

		bool tPlayResult = true;
		string tPath = PN_Define.GetDataFolderPath() + tName;
		DebugScreen.Out( "Play:" + tPath );
		tPlayResult = UnityEngine.Handheld.PlayFullScreenMovie( "file://" + tPath, UnityEngine.Color.black,
			( tIsCancelOnInput == true ) ? UnityEngine.FullScreenMovieControlMode.CancelOnInput : UnityEngine.FullScreenMovieControlMode.Hidden,
			UnityEngine.FullScreenMovieScalingMode.AspectFit );

		DebugScreen.Out( "動画再生結果:" + tPlayResult );

		return tPlayResult;
	}
}

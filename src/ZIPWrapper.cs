/*
 * Reads a ZIP archive held in a byte array, with an optional password, through SharpZipLib's
 * ZipInputStream. The static GetList walks every entry and records the name and size of each file
 * entry. The static GetData walks the entries until it finds the named file and reads its bytes.
 * The instance methods pass in the stored data and password, and each call opens a fresh stream
 * over the bytes and closes it before returning.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

public class ZIPWrapper
{
	public byte[] data = null;
	public string password = null;

	public class File
	{
		public string name = null;
		public int size = 0;
	}

	/// <summary>
	/// Cached listing, filled by GetList or IsExist. It stays null when the archive has no files or
	/// fails to parse, so IsExist then parses the archive again on every call.
	/// </summary>
	private File[] list = null;

	public ZIPWrapper (byte[] tData)
	{
		data = tData;
	}

	public ZIPWrapper (byte[] tData, string tPassword)
	{	
		data = tData;
		password = tPassword;
	}

	public File[] GetList ()
	{
		list = GetList (data, password);
		return list;
	}

	public bool IsExist (string tName)
	{
		if (list == null) {
			list = GetList (data, password);
		}
		if (list == null) {
			return false;
		}
		int i;
		int max = list.Length;
		for (i=0; i<max; i++) {
			if (list [i].name == tName) {
				break;
			}
		}
		if (i < max) {
			return true;
		}
		return false;
	}

	public byte[] GetData (string tName)
	{
		return GetData (data, password, tName);
	}

	public static File[] GetList (byte[] tData)
	{
		return GetList (tData, null);
	}

	public static File[] GetList (byte[] tData, string tPassword)
	{
		if (tData == null) {
			return null;
		}

		MemoryStream ms = new MemoryStream (tData);

		bool error = false;
		List<File> tFileList = new List<File> ();
		ZipInputStream zipStream = null;
		try {
			//アーカイブ内のファイル群
			zipStream = new ZipInputStream (ms);

			if (!string.IsNullOrEmpty (tPassword)) {
				zipStream.Password = tPassword;
			}

			for (;;) {
				ZipEntry entry = zipStream.GetNextEntry ();
				if (entry == null) {
					break;
				}
				if (entry.IsFile) {
					File tFile = new File ();
					tFile.name = entry.Name;
					tFile.size = (int)entry.Size;
					tFileList.Add (tFile);
				}
			} 
		} catch (ZipException ze) {
			Debug.Log ("ZIPError:" + ze.Message);
			error = true;
		}
		if (zipStream != null) {
			zipStream.Close ();
			zipStream = null;
		}
		ms.Close ();
		ms = null;
		if (error) {
			return null;
		}

		// An archive that holds only directories, or nothing at all, yields null rather than an
		// empty array.
		if (tFileList.Count == 0) {
			return null;
		}
		return tFileList.ToArray ();
	}

	public static byte[] GetData (byte[] tData, string tPassword, string tName)
	{
		if (tData == null || string.IsNullOrEmpty (tName)) {
			return null;
		}

		MemoryStream ms = new MemoryStream (tData);

		bool error = false;
		byte[] rData = null;
		ZipInputStream zipStream = null;
		try {
			//アーカイブ内のファイル群
			zipStream = new ZipInputStream (ms);

			if (!string.IsNullOrEmpty (tPassword)) {
				zipStream.Password = tPassword;
			}

			for (;;) {
				ZipEntry entry = zipStream.GetNextEntry ();
				if (entry == null) {
					break;
				}
				if (entry.IsFile && entry.Name == tName) {
					// A size of 0 or less, which includes an unknown size, logs an error and ends
					// the search, so the method returns null.
					if (entry.Size <= 0) {
						Debug.LogError ("Bad Table File : " + tName + "  Size is :" + entry.Size);
						break;
					}
					rData = new byte[entry.Size];
					int i = 0;
					int max = rData.Length;
					int tMax = max;
					int onesize;
					for (i=0; i<max; i++) {
						// Each read fills the unfilled tail of rData. With Size 10 and a first
						// read of 6 bytes, tMax drops to 4 and the next read starts at offset 6
						// and asks for 4 bytes. A read of 0 ends the loop early and leaves the
						// rest of rData as zeros.
						onesize = zipStream.Read (rData, (max - tMax), tMax);
						if (onesize <= 0) {
							break;
						}
						tMax -= onesize;
						if (tMax <= 0) {
							break;
						}
					}
					break;
				}
			} 
		} catch (ZipException ze) {
			Debug.Log ("ZIPError:" + ze.Message);
			error = true;
		}
		if (zipStream != null) {
			zipStream.Close ();
			zipStream = null;
		}
		ms.Close ();
		ms = null;
		if (error) {
			return null;
		}
		return rData;
	}
}

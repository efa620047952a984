/*
 * Encrypts and decrypts strings and bytes. Encrypt puts a 4-byte little-endian length before the
 * data and encrypts it with Rijndael in CBC mode with PKCS7 padding and 256-bit key and block; the
 * string forms wrap this in UTF-8 and Base64. Decrypt reverses these steps and uses the prefix to
 * extract the plaintext. The one-argument forms use the class's built-in key and vector.
 * EncryptSimple and DecryptSimple are a byte-wise add, rotate and XOR transform and its inverse,
 * and GetMD5Hash returns a lowercase hex digest.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// 暗号ユーティリティ
/// </summary>
public static class CryptoUtility {

    /// <summary>
    /// Key and vector are used as their UTF-8 bytes and must come to 32 bytes each to fit the
    /// 256-bit key and block size.
    /// </summary>
    private const string mKey = "REPLACE_WITH_32_CHAR_SECRET_KEY!";
    private const string mVector = "REPLACE_WITH_32_CHAR_INIT_VECTOR";

    /// <summary>
    /// Encryption
    /// </summary>
    public static string Encrypt(string tString) {
        return Encrypt(tString, mKey, mVector);
    }
    
    /// <summary>
    /// Encryption
    /// </summary>
    public static string Encrypt(string tString, string tKey, string tVector) {
        if (string.IsNullOrEmpty(tString)) {
            // Null or empty input returns null rather than an encrypted empty string.
            return null;
        }
		byte[] tmpBytes = Encoding.UTF8.GetBytes(tString);
		byte[] cryptoData = Encrypt(tmpBytes, tKey, tVector);
		return System.Convert.ToBase64String(cryptoData);
    }

    /// <summary>
    /// Encryption
    /// </summary>
	public static byte[] Encrypt(byte[] tSourceData, string tKey, string tVector) {
        byte[] wkData = new byte[4 + tSourceData.Length];

        long dlen = tSourceData.Length;
        
        // The source length is stored low byte first, e.g. 300 bytes gives 2C 01 00 00, so Decrypt
        // can find where the data ends in its larger output buffer.
        wkData[0] = (byte)(dlen & 0xFF);
        wkData[1] = (byte)((dlen >> 8) & 0xFF);
        wkData[2] = (byte)((dlen >> 16) & 0xFF);
        wkData[3] = (byte)((dlen >> 24) & 0xFF);
        Array.Copy(tSourceData, 0, wkData, 4, dlen);
        
        RijndaelManaged tRijndael = new RijndaelManaged();
        tRijndael.Padding = PaddingMode.PKCS7;
        tRijndael.Mode = CipherMode.CBC;
        tRijndael.KeySize = 256;
        // A 256-bit block is Rijndael-specific, since AES allows only 128, so the output can only
        // be read back by Rijndael with the same settings.
        tRijndael.BlockSize = 256;

        byte[] bKey = Encoding.UTF8.GetBytes(tKey);
        byte[] bVector = Encoding.UTF8.GetBytes(tVector);

        ICryptoTransform tEncryptor = tRijndael.CreateEncryptor(bKey, bVector);

        MemoryStream tMS = new MemoryStream();
        CryptoStream tCS = new CryptoStream(tMS, tEncryptor, CryptoStreamMode.Write);
        tCS.Write(wkData, 0, wkData.Length);
        // FlushFinalBlock writes the padded last block; ToArray must come after it to get the full
        // ciphertext.
        tCS.FlushFinalBlock();
        tCS.Close();

        byte[] cryptoData = tMS.ToArray();
        tMS.Close();

        tEncryptor.Dispose();

        tRijndael.Clear();

        return cryptoData;
    }

    /// <summary>
    /// Encryption Simple
    /// </summary>
    public static byte[] EncryptSimple(byte[] tData) {
        if (tData == null) {
            return null;
        }

        int data;
        int end = tData.Length;
        for (int p = 0; p < end; p++) {
            data = (int)tData[p];

            // Works in place and returns the same array. Per byte: add 5 mod 256, rotate left by
            // 2, XOR 0xAD; e.g. 0x00 becomes 0x05, then 0x14, then 0xB9.
            data = (data + 5) & 0xff;
            data = ((data << 2) & 0xFC) | ((data >> 6) & 0x3);
            data ^= 0xAD;

            tData[p] = (byte)data;
        }
        return tData;
    }

    /// <summary>
    /// Decrypt
    /// </summary>
    public static string Decrypt(string tString) {
        return Decrypt(tString, mKey, mVector);
    }

    /// <summary>
    /// Decrypt
    /// </summary>
    public static string Decrypt(string tString, string tKey, string tVector) {

        if (string.IsNullOrEmpty(tString)) {
            return null;
        }

        byte[] bCryptData;
        try {
            // Text that is not valid Base64 yields an empty string, unlike the null returned for
            // empty input.
            bCryptData = System.Convert.FromBase64String(tString);
        } catch (FormatException) {
            Debug.Log ("データが壊れています");
			return string.Empty;
        }
		byte[] tmpBytes = Decrypt(bCryptData, tKey, tVector);
		return Encoding.UTF8.GetString(tmpBytes);
    }

    /// <summary>
    /// Decrypt
    /// </summary>
    public static byte[] Decrypt(byte[] tCryptoData, string tKey, string tVector) {

        RijndaelManaged tRijndael = new RijndaelManaged();
        tRijndael.Padding = PaddingMode.PKCS7;
        tRijndael.Mode = CipherMode.CBC;
        tRijndael.KeySize = 256;
        tRijndael.BlockSize = 256;

        byte[] bKey = Encoding.UTF8.GetBytes(tKey);
        byte[] bVector = Encoding.UTF8.GetBytes(tVector);

        ICryptoTransform tEncryptor = tRijndael.CreateDecryptor(bKey, bVector);

        // Sized to the ciphertext length, which is at least the decrypted length because padding
        // is removed.
        byte[] tSourceData = new byte[tCryptoData.Length];
        MemoryStream tMC = new MemoryStream(tCryptoData);
		CryptoStream tCS = new CryptoStream(tMC, tEncryptor, CryptoStreamMode.Read);
        tCS.Read(tSourceData, 0, tSourceData.Length);
        tCS.Close();
        tMC.Close();
        tEncryptor.Dispose();
        tRijndael.Clear();

        long dlen = (long)tSourceData[0]
            | ((long)tSourceData[1]) << 8
            | ((long)tSourceData[2]) << 16
            | ((long)tSourceData[3]);
        // The length prefix selects the plaintext out of the larger decrypted buffer.
        byte[] wkData = new byte[dlen];
        Array.Copy(tSourceData, 4, wkData, 0, dlen);

        return wkData;
    }

    /// <summary>
    /// Decrypts the simple.
    /// </summary>
    /// <returns>The simple.</returns>
    /// <param name="tData">T data.</param>
    public static byte[] DecryptSimple(byte[] tData) {

        if (tData == null) {
            return null;
        }

        int data;
        int end = tData.Length;

        for (int p = 0; p < end; p++) {
            data = (int)tData[p];

            // Undoes EncryptSimple in reverse order: XOR 0xAD, rotate right by 2, subtract 5 with
            // wraparound; e.g. 0xB9 becomes 0x14, then 0x05, then 0x00. tData is modified in
            // place.
            data ^= 0xAD;
            data = ((data << 6) & 0xC0) | ((data >> 2) & 0x3f);
            data = (data - 5 + 256) & 0xff;

            tData[p] = (byte)data;
        }
        return tData;
    }
   	
	/// <summary>
	/// Gets the md5 hash.
	/// </summary>
	/// <returns>The md5 hash.</returns>
	/// <param name="tSource">T source.</param>
   	public static string GetMD5Hash(string tSource) {
   		return GetMD5Hash(Encoding.UTF8.GetBytes(tSource));
   	}
   	
   	/// <summary>
   	/// Gets the md5 hash.
   	/// </summary>
   	/// <returns>The md5 hash.</returns>
   	/// <param name="tData">T data.</param>
   	public static string GetMD5Hash(byte[] tData) {
   		MD5CryptoServiceProvider tMD5 = new MD5CryptoServiceProvider();
		byte[] bs = tMD5.ComputeHash(tData);
		tMD5.Clear();
		StringBuilder sb = new StringBuilder();
		foreach (byte b in bs) {
			// Each byte becomes two lowercase hex digits, so the 16-byte hash gives a 32-character
			// string.
			sb.Append(b.ToString("x2"));
		}
		return sb.ToString();
   	}
 }

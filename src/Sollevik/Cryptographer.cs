/*
 * Provides two reversible text transforms. AddNoise interleaves random filler characters, and
 * RemoveNoise strips them by replaying the same count sequence. Encrypt and Decrypt run AES over
 * UTF-8 text, taking the key and IV from one 32-character string and exchanging ciphertext as
 * Base64. The random generator and the filler alphabet are static and shared by all calls.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using System;

namespace Sollevik
{
    public static class Cryptographer
    {
        private static RNGCryptoServiceProvider random = new RNGCryptoServiceProvider();
        /// <summary>
        /// Filler alphabet for AddNoise. RemoveNoise never reads it, so changing it does not affect
        /// decoding of existing data.
        /// </summary>
        private static char[] characters = "$%#@!*abcdefghijklmnopqrstuvwxyz1234567890?;:ABCDEFGHIJKLMNOPQRSTUVWXYZ^&".ToCharArray();

        public static string AddNoise(string data)
        {
            var ret = new StringBuilder();
            // ctr is the filler count after each source character. Starting from -1 it runs
            // 1,0,2,1,3,2,…, rising by 2 on even indices and falling by 1 on odd ones until it
            // reaches 7. After that, odd indices add 2 and even ones subtract 1.
            var ctr = -1;
            for (var i = 0; i < data.Length; i++)
            {
                ret.Append(data[i]);
                var isOddChar = (i % 2 == 0);
                var isCtrLessThan7 = ctr < 7;
                if (isOddChar && isCtrLessThan7 || !isOddChar && !isCtrLessThan7)
                {
                    ctr += 2;
                }
                else
                {
                    ctr -= 1;
                }

                // Example: "ab" becomes 'a', one filler character, then 'b' with none, three
                // characters in all. Empty input returns an empty string.
                for (var j = 0; j < ctr; j++)
                {
                    int n = NextIndex(characters.Length);
                    ret.Append(characters[n]);
                }
            }
            return ret.ToString();
        }

        private static int NextIndex(int max)
        {
            byte[] buffer = new byte[4];
            // Rejection sampling: values at or above the largest multiple of max are redrawn so
            // that value % max is uniform. max must be positive.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                random.GetBytes(buffer);
                value = BitConverter.ToUInt32(buffer, 0);
            }
            while (value >= limit);
            return (int)(value % (uint)max);
        }

        public static string RemoveNoise(string data)
        {
            var ret = new StringBuilder();
            var ctr = 0;
            var numOfNoiseChar = -1;
            // Replays AddNoise's count sequence. After keeping a character it computes that
            // character's filler count and steps past those fillers, so i lands on the next real
            // character. Input not produced by AddNoise is not restored.
            for (var i = 0; i < data.Length; i += (numOfNoiseChar + 1))
            {
                ret.Append(data[i]);
                var isOddChar = (ctr % 2 == 0);
                var isCtrLessThan7 = numOfNoiseChar < 7;
                if (isOddChar && isCtrLessThan7 || !isOddChar && !isCtrLessThan7)
                {
                    numOfNoiseChar += 2;
                }
                else
                {
                    numOfNoiseChar -= 1;
                }
                ctr += 1;
            }
            return ret.ToString();
        }

        public static string Encrypt(string keyIv, string dataToEncrypt)
        {
            // Length counts characters. The first 16 become the key and the next 16 the IV, each
            // UTF-8 encoded, so ASCII text gives 16-byte halves and AES-128. On a wrong length it
            // logs and returns null.
            if (keyIv.Length != 32)
            {
                Debug.LogError("Key & Iv should be 32 bytes long. Got " + keyIv.Length);
                return null;
            }
            var key = keyIv.Substring(0, 16);
            var iv = keyIv.Substring(16, 16);
            byte[] bKey = Encoding.UTF8.GetBytes(key);
            byte[] bIV = Encoding.UTF8.GetBytes(iv);
            byte[] byteArray = Encoding.UTF8.GetBytes(dataToEncrypt);
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                using (var mStream = new MemoryStream())
                {
                    using (var encryptor = aes.CreateEncryptor(bKey, bIV))
                    {
                        using (var cStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
                        {
                            cStream.Write(byteArray, 0, byteArray.Length);
                            // FlushFinalBlock writes the last padded block; reading the
                            // MemoryStream before it would lose the tail of the ciphertext.
                            cStream.FlushFinalBlock();

                            byte[] response = mStream.ToArray();
                            return Convert.ToBase64String(response);
                        }
                    }
                }
            }
        }

        public static string Decrypt(string keyIv, string dataToDecrypt)
        {
            if (keyIv.Length != 32)
            {
                Debug.LogError("Key & Iv should be 32 bytes long");
                return null;
            }
            var key = keyIv.Substring(0, 16);
            var iv = keyIv.Substring(16, 16);
            byte[] bKey = Encoding.UTF8.GetBytes(key);
            byte[] bIV = Encoding.UTF8.GetBytes(iv);
            // FromBase64String throws on invalid Base64, and a wrong key or IV typically surfaces
            // as a padding exception at FlushFinalBlock. Neither is caught here.
            byte[] byteArray = Convert.FromBase64String(dataToDecrypt);
            using (AesCryptoServiceProvider aes = new AesCryptoServiceProvider())
            {
                using (var mStream = new MemoryStream())
                {
                    using (var encryptor = aes.CreateDecryptor(bKey, bIV))
                    {
                        using (var cStream = new CryptoStream(mStream, encryptor, CryptoStreamMode.Write))
                        {
                            cStream.Write(byteArray, 0, byteArray.Length);
                            cStream.FlushFinalBlock();

                            byte[] response = mStream.ToArray();
                            return Encoding.UTF8.GetString(response);
                        }
                    }
                }
            }
        }
    }
}

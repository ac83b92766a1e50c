/*
 * Encrypt and Decrypt form one pair: Encrypt picks a random IV, writes it ahead of the AES-CBC
 * ciphertext, and returns the Base64 text of both as UTF-8 bytes, while Decrypt undoes those steps
 * in reverse order. Both pair members log and return null on any exception. AESEncrypt128 and
 * AESDecrypt128 form a second pair, gated by UsingAES128, that uses a 16-character text key and a
 * fixed IV and stores no IV in its output. The two pairs' outputs cannot be read by each other.
 */
using System;
using System.Security.Cryptography;

namespace IxviLio
{
    public static class Crypto
    {
        /// <summary>
        /// The byte count of this key sets the AES key size; Aes accepts 16, 24 or 32 bytes, and
        /// any other length makes the Key setter throw, which both methods catch and turn into
        /// null.
        /// </summary>
        private static byte[] CryptKey  = System.Text.Encoding.ASCII.GetBytes("REPLACE_WITH_32_BYTE_SECRET_KEY!");

        public static byte[] Encrypt(byte[] source)
        {
            try
            {
                Aes aes = Aes.Create();
                aes.Mode = CipherMode.CBC;
                aes.Key = CryptKey;
                // A new random 16-byte IV is made on each call, so the same input encrypts
                // differently each time; it is written before the ciphertext so Decrypt can read
                // it back.
                aes.GenerateIV();

                UnityEngine.Debug.Log("TEST1: " + System.Text.Encoding.Default.GetString(aes.IV) + " / SIZE: " + aes.IV.Length.ToString());

                // Key를 가지고 Aes 암호화 객체 생성
                ICryptoTransform encryptor = aes.CreateEncryptor(aes.Key, aes.IV);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                ms.Write(aes.IV, 0, aes.IV.Length);
                // Disposing the CryptoStream flushes the final padded block into ms, so ToArray
                // must come after this block. For example, 20 input bytes pad to 32, plus 16 IV
                // bytes gives 48 bytes, which become 64 Base64 characters.
                using( var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write) )
                {
                    cs.Write(source, 0, source.Length);
                }

                string source_base64 = Convert.ToBase64String(ms.ToArray()); // Base64 형식으로 변환
                return System.Text.Encoding.UTF8.GetBytes(source_base64);
            }
            catch ( Exception ex )
            {
                UnityEngine.Debug.Log("Encrypt Error: " + ex.ToString());
                return null;
            }
        }

        public static byte[] Decrypt(byte[] source)
        {
            try
            {
                Aes aes = Aes.Create();
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = CryptKey;

                string source_utf8 = System.Text.Encoding.UTF8.GetString(source);
                byte[] source_base64 = Convert.FromBase64String(source_utf8);
                // A 128-bit block gives 16 bytes, the same IV length Encrypt wrote at the front.
                int ivSize = aes.BlockSize / 8;
                byte[] ivKey = new byte[ivSize];
                // Input under 16 bytes after Base64 decoding throws here and returns null.
                Buffer.BlockCopy(source_base64, 0, ivKey, 0, ivSize);

                // Key를 가지고 Aes 복호화 객체 생성
                ICryptoTransform decryptor = aes.CreateDecryptor(aes.Key, ivKey);

                System.IO.MemoryStream ms = new System.IO.MemoryStream();
                using( var cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write) )
                {
                    // The IV prefix is skipped; a wrong key or altered data fails the padding
                    // check when cs is disposed, which also returns null.
                    cs.Write(source_base64, ivSize, source_base64.Length - ivSize);
                }
                return ms.ToArray();
            }
            catch ( Exception ex )
            {
                UnityEngine.Debug.Log("Decrypt Error: " + ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// The flag is false by default, so both 128-bit methods return their input unchanged until
        /// it is set.
        /// </summary>
        public static bool UsingAES128 = false;
        static string sharedKey = "SHARED_KEY_16CH!";
        public static byte[] AESEncrypt128(byte[] Input, string customKey = null)
        {
            if( !UsingAES128 )
            {
                return Input;
            }

            string aesKey;
            // A custom key is used only at exactly 16 characters; non-ASCII characters give a
            // different UTF-8 byte count, and these methods have no catch, so any throw reaches
            // the caller.
            if( customKey != null && customKey.Length == 16 )
            {
                aesKey = customKey;
            }
            else
            {
                aesKey = sharedKey;
            }

            // The fixed IV means equal input and key always give equal output.
            var AES = new RijndaelManaged
            {
                KeySize = 128,
                BlockSize = 128,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = System.Text.Encoding.UTF8.GetBytes(aesKey),
                IV = new byte[128 / 8]
            };

            var encrypt = AES.CreateEncryptor(AES.Key, AES.IV);
            byte[] xBuff = null;
            using( var ms = new System.IO.MemoryStream() )
            {
                using( var cs = new CryptoStream(ms, encrypt, CryptoStreamMode.Write) )
                {
                    cs.Write(Input, 0, Input.Length);
                }
                xBuff = ms.ToArray();
            }
            return System.Text.Encoding.UTF8.GetBytes(Convert.ToBase64String(xBuff));
        }

        public static byte[] AESDecrypt128(byte[] Input, string customKey = null)
        {
            if( !UsingAES128 )
            {
                return Input;
            }

            string aesKey;
            if( customKey != null && customKey.Length == 16 )
            {
                aesKey = customKey;
            }
            else
            {
                aesKey = sharedKey;
            }

            var AES = new RijndaelManaged
            {
                KeySize = 128,
                BlockSize = 128,
                Mode = CipherMode.CBC,
                Padding = PaddingMode.PKCS7,
                Key = System.Text.Encoding.UTF8.GetBytes(aesKey),
                IV = new byte[128 / 8]
            };

            // The no-argument overload uses the Key and IV already set on AES.
            var decrypt = AES.CreateDecryptor();
            byte[] xBuff = null;
            using( var ms = new System.IO.MemoryStream() )
            {
                using( var cs = new CryptoStream(ms, decrypt, CryptoStreamMode.Write) )
                {
                    // Input must be the UTF-8 Base64 text that AESEncrypt128 returns; anything
                    // else throws a FormatException.
                    var xXml = System.Convert.FromBase64String(System.Text.Encoding.UTF8.GetString(Input));
                    cs.Write(xXml, 0, xXml.Length);
                }
                xBuff = ms.ToArray();
            }
            return xBuff;
        }
    }
}

/*
 * Encrypts and decrypts strings with AES. The key is fixed at construction, and each Encode picks
 * a random IV that travels in front of the cipher text. Decode splits the IV back off, so only
 * text produced by Encode under the same key string decodes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>
    /// Reversible encryption of a string: AES-256-CBC keyed by the SHA-256 of the key string,
    /// a random IV before the cipher text, the whole as Base64
    /// </summary>
    public class CryptoP2
    {
        private byte[] m_Key;

        public CryptoP2(string inKey)
        {
            using (SHA256 tmpSHA256 = SHA256.Create())
            {
                // SHA-256 always gives 32 bytes, so any key string, even an empty one, yields a
                // 256-bit AES key.
                m_Key = tmpSHA256.ComputeHash(Encoding.UTF8.GetBytes(inKey));
            }
        }

        public string Encode(string inPlain)
        {
            using (Aes tmpAes = Aes.Create())
            {
                tmpAes.Key = m_Key;
                tmpAes.GenerateIV();
                using (MemoryStream tmpStream = new MemoryStream())
                {
                    tmpStream.Write(tmpAes.IV, 0, tmpAes.IV.Length);
                    // The CryptoStream is disposed before ToArray, because disposing writes the
                    // padded final block. For example, 5 plain bytes give a 16-byte IV plus 16
                    // cipher bytes, which is 44 Base64 characters.
                    using (CryptoStream tmpCrypto = new CryptoStream(tmpStream, tmpAes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] tmpPlain = Encoding.UTF8.GetBytes(inPlain ?? string.Empty);
                        tmpCrypto.Write(tmpPlain, 0, tmpPlain.Length);
                    }
                    return Convert.ToBase64String(tmpStream.ToArray());
                }
            }
        }

        public string Decode(string inEncoded)
        {
            byte[] tmpData = Convert.FromBase64String(inEncoded);
            using (Aes tmpAes = Aes.Create())
            {
                tmpAes.Key = m_Key;
                // The block size of AES is 128 bits, so the first 16 bytes are taken as the IV and
                // the rest are decrypted.
                byte[] tmpIV = new byte[tmpAes.BlockSize / 8];
                Array.Copy(tmpData, tmpIV, tmpIV.Length);
                tmpAes.IV = tmpIV;
                using (ICryptoTransform tmpDecryptor = tmpAes.CreateDecryptor())
                {
                    byte[] tmpPlain = tmpDecryptor.TransformFinalBlock(tmpData, tmpIV.Length, tmpData.Length - tmpIV.Length);
                    return Encoding.UTF8.GetString(tmpPlain);
                }
            }
        }
    }
}

using System.Security.Cryptography;
using System.Text;

namespace JallaRa.Network.Utility
{
    /// <summary>
    /// MD5 helpers: the raw 16-byte digest for password fields, lowercase hex text for checks.
    /// </summary>
    public static class XQMD5
    {
        /// <summary>
        /// The 16-byte MD5 digest of the text's UTF-8 bytes.
        /// </summary>
        public static byte[] getMd5Hash(string input)
        {
            return MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty));
        }

        public static string GetByteMd5String(byte[] data)
        {
            return ToHex(MD5.HashData(data ?? new byte[0]));
        }

        /// <summary>
        /// The MD5 of a file's content, as lowercase hex.
        /// </summary>
        public static string GetMD5HashFromFile(byte[] content)
        {
            return GetByteMd5String(content);
        }

        private static string ToHex(byte[] hash)
        {
            StringBuilder sb = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}

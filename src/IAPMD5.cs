/*
 * Hashes a byte array with MD5 and writes each of the 16 digest bytes as two uppercase hex digits.
 */
using System.Security.Cryptography;
using System.Text;

// 儲值驗證用 MD5
public class IAPMD5
{
    // 傳回 32 字元的大寫十六進位字串
    public static string ToMD5(byte[] data)
    {
        using (MD5 md5 = MD5.Create())
        {
            StringBuilder builder = new StringBuilder();
            foreach (byte b in md5.ComputeHash(data))
            {
                // X2 pads each byte to two digits, so byte 10 becomes 0A, not A.
                builder.Append(b.ToString("X2"));
            }
            return builder.ToString();
        }
    }
}

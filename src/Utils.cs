/*
 * Hashes a string's UTF-8 bytes with MD5 into 32 uppercase hex characters without dashes.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class Utils
{
    public static MD5 md5 = MD5.Create();

    public static string GetMd5(string source)
    {
        using (MD5 hasher = MD5.Create())
        {
            return BitConverter.ToString(hasher.ComputeHash(Encoding.UTF8.GetBytes(source))).Replace("-", string.Empty).ToUpper();
        }
    }
}

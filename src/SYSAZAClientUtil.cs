using System.Security.Cryptography;
using System.Text;

public class SYSAZAClientUtil
{
    /// <summary>
    /// SHA-1 of the UTF-8 bytes of input, as 40 lower-case hex digits.
    /// </summary>
    public static string HashSHA1(string input)
    {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(input));
        StringBuilder result = new StringBuilder(hash.Length * 2);
        foreach (byte b in hash)
        {
            result.Append(b.ToString("x2"));
        }
        return result.ToString();
    }
}

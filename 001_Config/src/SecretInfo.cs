using System.Security.Cryptography;
using System.Text;

// Hashes of the account secrets sent to the servers.
public static class SecretInfo
{
    // The MD5 of the UTF-8 text as 32 lower-case hex digits.
    public static string ToMd5(string text)
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes(text ?? string.Empty));
        StringBuilder sb = new StringBuilder(32);
        foreach (byte b in hash)
        {
            sb.Append(b.ToString("x2"));
        }
        return sb.ToString();
    }
}

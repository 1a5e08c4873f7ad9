using System.Security.Cryptography;
using System.Text;

public static class Md5Utils
{
    /// <summary>
    /// The MD5 of the text's UTF-8 bytes, in lower-case hex.
    /// </summary>
    public static string GetMD5(string input)
    {
        using (var md5 = MD5.Create())
        {
            var builder = new StringBuilder();
            foreach (var b in md5.ComputeHash(Encoding.UTF8.GetBytes(input)))
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}

using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

/// <summary>
/// Encryptor class
/// </summary>
public class Encryptor
{
    private static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

    /// <summary>
    /// Encrypt the given string using DES.  The string can be decrypted using 
    /// Decrypt().
    /// </summary>
    /// <param name="originalString">A plain string to encrypt.</param>
    public static string Encrypt(string originalString)
    {
        if (String.IsNullOrEmpty(originalString))
        {
            return null;
        }

        using DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        using ICryptoTransform transform = cryptoProvider.CreateEncryptor(bytes, bytes);
        using MemoryStream memoryStream = new MemoryStream();
        using CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
        using StreamWriter writer = new StreamWriter(cryptoStream);
        writer.Write(originalString);
        writer.Flush();
        cryptoStream.FlushFinalBlock();
        writer.Flush();

        return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
    }

    /// <summary>
    /// Decrypt the given string.  Assumes the string was encrypted using the Encrypt(), using an identical
    /// private key.
    /// </summary>
    /// <param name="cryptedString">The encrypted string to decrypt.</param>
    public static string Decrypt(string cryptedString)
    {
        if (String.IsNullOrEmpty(cryptedString))
        {
            return null;
        }

        using DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
        using ICryptoTransform transform = cryptoProvider.CreateDecryptor(bytes, bytes);
        using MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
        using CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Read);
        using StreamReader reader = new StreamReader(cryptoStream);
        return reader.ReadToEnd();
    }
}

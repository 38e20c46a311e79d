/*
 * Encrypts strings to Base64 and decrypts them back with AES in CBC mode with PKCS7 padding. The
 * key and IV come from static fields, and InitDefaultKeyIV must fill those fields before either
 * method is called. Each call builds its own Aes instance, and because the IV never changes, equal
 * plaintexts encrypt to equal strings.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System;

public class AES
{
    private static byte[] KeyByte;
    private static byte[] IVByte;

  
    /// <summary>
    /// 加密方法
    /// </summary>
    /// <param name="plainText">需要加密的内容</param>
    public static string EncryptString(string plainText)
    {
        string result;
        using (var aesAlg = System.Security.Cryptography.Aes.Create())
        {
            aesAlg.Key = KeyByte;
            aesAlg.IV = IVByte;
            aesAlg.Padding = PaddingMode.PKCS7;
            aesAlg.Mode = CipherMode.CBC;
            var encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

            using (var msEncrypt = new MemoryStream())
            {
                // StreamWriter writes the text as UTF-8. For example, "hello" is 5 bytes, which
                // padding fills to one 16-byte block, giving 24 Base64 characters.
                using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                using (var swEncrypt = new StreamWriter(csEncrypt))
                    swEncrypt.Write(plainText);
                // This read happens only after the using block closes the CryptoStream, because
                // closing it writes the final padded block.
                result = Convert.ToBase64String(msEncrypt.ToArray());
            }
        }
        //返回加密后的字符串
        return result;
    }

    /// <summary>
    /// 解密方法
    /// </summary>
    /// <param name="cipherText">需要解密的内容</param>
    public static string DecryptString(string cipherText)
    {
        string result = null;
        using (var aesAlg = System.Security.Cryptography.Aes.Create())
        {
            aesAlg.Key = KeyByte;
            aesAlg.IV = IVByte;
            aesAlg.Padding = PaddingMode.PKCS7;
            aesAlg.Mode = CipherMode.CBC;
            var decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

            using (var msDecrypt = new MemoryStream(Convert.FromBase64String(cipherText)))
            using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
            using (var srDecrypt = new StreamReader(csDecrypt))
                result = srDecrypt.ReadToEnd();
        }
        //返回解密后的字符串
        return result;
    }

    public static void InitDefaultKeyIV()
    {
        // Both strings are 16 ASCII characters, so each gives 16 bytes: a 128-bit key and an IV
        // one AES block long.
        KeyByte = Encoding.UTF8.GetBytes("abcdefghijklmnop");
        IVByte = Encoding.UTF8.GetBytes("0000000000000000");
    }
}

/*
 * Encrypts a string with DES under the provider's default CBC mode and PKCS7 padding, using the
 * constant's UTF-8 bytes as both key and IV, and returns the ciphertext as Base64.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class DESEncry
{
    //密钥
    private const string secretKey="CHANGEME";

    /// <summary>
    /// 加密过程
    /// </summary>
    /// <param name="str">明文</param>
    /// <returns>密文</returns>
    public static string Encry(string str) {
        //密钥字节
        byte[] keys = Encoding.UTF8.GetBytes(secretKey);

        //明文转为UTF8字节
        byte[] values = Encoding.UTF8.GetBytes(str);
        // DES takes exactly 8 key bytes and an 8-byte IV, so CreateEncryptor throws unless the
        // constant encodes to 8 bytes.
        DESCryptoServiceProvider des=new DESCryptoServiceProvider();

        //内存流
        MemoryStream ms=new MemoryStream();

        //加密流
        CryptoStream cs=new CryptoStream(ms, des.CreateEncryptor(keys,keys), CryptoStreamMode.Write);

        //将字节写入加密流
        cs.Write(values, 0, values.Length);

        //通知调整
        cs.FlushFinalBlock();

        //将内存流转为字节
        byte[] bytes = ms.ToArray();

        //释放资源
        cs.Close();
        ms.Close();
       return Convert.ToBase64String(bytes);                   
    }
}

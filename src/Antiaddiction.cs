using UnityEngine;
using System;
using Modules;
using UnityEngine.Networking;
using JallaRa.Network.Utility;
using ClientData;
using LitJson;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Holds the identifiers and signing helpers used for anti-addiction reporting.
/// </summary>
public class Antiaddiction : CSingleton<Antiaddiction>
{
  
    public static string antiaddictionUrl = "http://203.0.113.40:7002/";
    //数据上报开关
    int ct;
    // 设备标识（安卓以及iOS上报相应的）
    private string di = "";
    // 游戏在各发行渠道的唯一标识，值来源于游戏配置文件	
    private string pi = "";
    // 随机数，为32位字符串
    private string si = "";


    // 初始化
    public void Init(int ct, string di, string pi)
    {
        this.ct = ct;
        this.di = di;
        this.pi = pi;
        // si is a new GUID written without separators: 32 hex characters, created again on every
        // Init.
        this.si = Guid.NewGuid().ToString("N");
    }


    public void ListenDropNotie()
    {
        // Only one drop callback is kept on the client, so this replaces any handler set earlier.
        CSingleton<ClientAntiAddiction>.Singleton.dropCallBack = ShowDropNotice;
    }

    void ShowDropNotice(ushort errorCode)
    {
        // The error code is used directly as the localization key for the message text.
        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(errorCode.ToString()), null);
    }

    public void SendUserAction(int bt)
    {
    }

    public long TimeStamp
    {
        // Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional seconds
        // to the nearest value instead of truncating them.
        get { return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds); }
    }

    /// <summary>
    /// md5签名
    /// </summary>
    public string Md5(string signStr)
    {
        // Produces the lowercase 32-character hex MD5 of the UTF-8 bytes of the input.
        MD5 md5Hasher = MD5.Create();
        // Convert the input string to a byte array and compute the hash.
        byte[] data = md5Hasher.ComputeHash(Encoding.UTF8.GetBytes(signStr));
        // Create a new Stringbuilder to collect the bytes
        // and create a string.
        StringBuilder sBuilder = new StringBuilder();
        // Loop through each byte of the hashed data 
        // and format each one as a hexadecimal string.
        for (int i = 0; i < data.Length; i++)
        {
            sBuilder.Append(data[i].ToString("x2"));
        }
        // Return the hexadecimal string.
        return sBuilder.ToString();
    }
}

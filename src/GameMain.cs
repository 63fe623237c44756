using SimpleJSON;
using UnityEngine;

/// <summary>
/// The boot behaviour on the root object of the first scene. It points the anti-addiction
/// report at the address in the package settings and listens for the server's anti-addiction
/// notice, then adds the hot-fix entry
/// <see cref="Main"/>, which reads the package settings (server list), sets GameDefine.Mono and
/// creates, starts and ticks the game's modules (Update, LateUpdate, OnGUI) through
/// <see cref="MonoHandle"/>, publishing them in Common.AppInterface.
/// </summary>
public class GameMain : MonoBehaviour
{
    void Awake()
    {
        Antiaddiction.antiaddictionUrl = JSON.Parse(PackageConfig.Singleton.GetPackageInfo().ftpPackageInfo)["antiaddictionUrl"];
        Antiaddiction.Singleton.ListenDropNotie();
        gameObject.AddComponent<Main>();
    }
}

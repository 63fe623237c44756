using UnityEngine;
using JallaRa;
using Litjson;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData.Follow;

/// <summary>
/// The static field makes a direct reference to CGameClient.
/// </summary>
public class AOTType : MonoBehaviour
{
    private static CGameClient _unused = new CGameClient();
}

/*
 * Declares a component holding one static CGameClient instance, created at type initialization.
 */
using UnityEngine;
using JallaRa;
using LitJson;
using JallaRa.Network;
using JallaRa.Network.Utility;

public class AOTType : MonoBehaviour
{
    private static CGameClient _unused = new CGameClient();
}

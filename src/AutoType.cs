/*
 * Declares a component holding one static CTrace instance, created at type initialization.
 */
using UnityEngine;
using JallaRa;
using LitJson;
using JallaRa.Network;
using JallaRa.Network.Utility;

public class AutoType : MonoBehaviour
{
    public static CTrace autoType1 = new CTrace();
}

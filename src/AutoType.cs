using UnityEngine;
using JallaRa;
using Litjson;
using JallaRa.Network;
using JallaRa.Network.Utility;
using ClientData.Follow;

public class AutoType : MonoBehaviour
{
    /// <summary>
    /// The static field makes a direct reference to CTrace.
    /// </summary>
    public static CTrace autoType1 = new CTrace();
}

#if UNITY_HOTFIXMAIN
using System;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;
using YooAsset;
using Debug = UnityEngine.Debug;
using Object = System.Object;

#if UNITY_HOTFIXMAIN
public partial class YooAssetPreDownloadConfig
{
    
}
#endif
#endif

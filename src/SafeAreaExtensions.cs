using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extension form of SafeArea.AddComponent, for callers that write trans.AddComponent(ESafeArea.Left).
/// </summary>
public static class SafeAreaExtensions
{
    public static void AddComponent(this Transform trans, ESafeArea eSafeArea, List<string> listAutoSetNodes = null, bool IsAllOffset = false, ESafeAreaOffset offset = ESafeAreaOffset.All)
    {
        SafeArea.AddComponent(trans, eSafeArea, listAutoSetNodes, IsAllOffset, offset);
    }
}

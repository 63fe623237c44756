using UnityEngine;

/// <summary>
/// The goods-item slot type of the game's fixed (AOT) part, which Lua scripts and AOT prefabs
/// refer to; GoodsItemCtrl is the full slot built on it.
/// </summary>
public class XLuaGoodsItemCtrl : MonoBehaviour
{
}

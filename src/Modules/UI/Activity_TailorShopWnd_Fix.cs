/*
 * Sets a static flag that stays true once the messenger broadcasts "RestartGame", after Awake has
 * registered the listener.
 */
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
public class Activity_TailorShopWnd_Fix :MonoBehaviour
{
    public static bool IsCleanLuaData;
    public void Awake()
    {
        Messenger.AddListener("RestartGame", ReStartGame);
        
    }

    void ReStartGame()
    {
        IsCleanLuaData = true;
    }
}
}

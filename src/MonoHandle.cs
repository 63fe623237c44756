/*
 * Owns the game's modules and relays Unity's frame callbacks to them. Start keeps the host
 * behaviour, initializes shared game definitions and runs InitModule. InitModule creates the
 * modules only on the first call, then starts each one and publishes them through AppInterface. A
 * later Start restarts and republishes the same instances. Update, OnGUI and LateUpdate loop over
 * the modules in creation order, and Update also ticks the bundle loader and downloader.
 */
using System.Collections.Generic;
using UnityEngine;
using Dance;
using Room;
using Common;
using Modules.Network;
using Modules.UI;
using SelectRole;
using JallaRa.Network.Utility;
using BGM;
using WeddingSite;

public class MonoHandle
{
    MonoBehaviour _mono;
    
    IGUIModule _gui;
    INetworkModule _network;
    IDanceModule _dance;
    IRoomModule _room;
    ISelectRoleModule _selectRole;
    IBGMModule _gameBGM;
    IWeddingSiteModule _weddingSite;

    /// <summary>
    /// Filled only by GenerateInstance, in creation order. That order decides the order of every
    /// Start, Update, OnGUI and LateUpdate call.
    /// </summary>
    List<IModule> _iModules = new List<IModule>();

    static void ClearAllNotification()
    {
    }
    public void Start(MonoBehaviour mono)
    {
        _mono = mono;

        ClearAllNotification();

        GameDefine.Init(this._mono);

        InitModule();
        
        Hotfix2Lua.Init();
    }

    void InitModule()
    {
        // The list is empty only on the first call, so repeated Starts reuse the modules instead
        // of making duplicates.
        if (_iModules.Count == 0)
        {
            _gui = GenerateInstance<GUIModule>();
            _network = GenerateInstance<NetworkModule>();
            _dance = GenerateInstance<DanceModule>();
            _room = GenerateInstance<RoomModule>();
            _selectRole = GenerateInstance<SelectRoleModule>();
            _gameBGM = GenerateInstance<BGMModule>();
            _weddingSite = GenerateInstance<WeddingSiteModule>();
        }
        
        foreach (var iModule in _iModules)
        {
            iModule.Start();
        }

        // Assigned after every module has started.
        AppInterface.GUIModule = _gui;
        AppInterface.NetworkModule = _network;
        AppInterface.DanceModule = _dance;
        AppInterface.RoomModule = _room;
        AppInterface.SelectRoleModule = _selectRole;
        AppInterface.BGMModule = _gameBGM;
        AppInterface.WeddingSiteModule = _weddingSite;
    }

    public void Update()
    {
        foreach (var iModule in _iModules)
        {
            iModule.Update();
        }
        
        GameDefine.Update();
        
        // The bundle loader and downloader tick after all modules and GameDefine.
        BundleLoader.Singleton.Update();
        BundleDownloader.Singleton.Update();
    }
    
    public void OnGUI()
    {
        foreach (var iModule in _iModules)
        {
            iModule.OnGUI();
        }
    }

    public void LateUpdate()
    {
        foreach (var iModule in _iModules)
        {
            iModule.LateUpdate();
        }
    }

    /// <summary>
    /// Needs a public parameterless constructor on T, and registers the instance before returning
    /// it.
    /// </summary>
    T GenerateInstance<T>() where T : IModule
    {
        T m = (T)System.Activator.CreateInstance(typeof(T));
        _iModules.Add(m);
        return m;
    }
}

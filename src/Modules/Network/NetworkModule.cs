/*
 * Creates the main client and the PVP client once, publishes each through AppInterface and its
 * CSingletonBase singleton, then calls Init on it; LateUpdate then pumps both clients every frame.
 * Start must run before LateUpdate, because LateUpdate calls Update on both handles without null
 * checks. IsConnectGate reports false until Start has created the main client.
 */
using UnityEngine;

using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using System;
using System.Text;

using Modules;
using Common;

namespace Modules.Network
{
    /// <summary>
    /// 网络模块
    /// </summary>
    public class NetworkModule : IModule, INetworkModule
    {
        private ClientHandle _clientHandle;
        private PVPClientHandle _pvpClientHandle;

        private StringBuilder netLogBuilder = new StringBuilder();
        private string netLogPath = Environment.CurrentDirectory + "\\" + "NetworkLog.log";

        public void Start()
        {
            // Creation is guarded, so a second Start keeps the existing handles but registers them
            // again and calls Init on them again.
            if(_clientHandle == null)
                _clientHandle = new ClientHandle();         // 客户端网络

            // Each handle is registered in both places before its Init is called.
            Common.AppInterface.ClientHandle =   _clientHandle;
            CSingletonBase<CClientCore>.Singleton = _clientHandle;
            _clientHandle.Init();

            if(_pvpClientHandle == null)
                _pvpClientHandle = new PVPClientHandle();

            Common.AppInterface.PVPClientHandle = _pvpClientHandle;
            CSingletonBase<CPVPClientCore>.Singleton = _pvpClientHandle;
         
            _pvpClientHandle.Init();
        }

        public void Update()
        {

        }

        public void OnGUI()
        {

        }

        /// <summary>
        /// Both clients are advanced from LateUpdate; the Update hook stays empty.
        /// </summary>
        public void LateUpdate()
        {
            _clientHandle.Update();
            _pvpClientHandle.Update();
        }

        private void cbTraceUpdate(DateTime a_dataTime, ETracerLevel a_level, string a_context, string a_file, int a_line)
        {
            netLogBuilder.Length = 0;
            netLogBuilder.Append(a_dataTime.ToString("[yyyy-MM-dd HH:mm:ss]"));
            netLogBuilder.Append("[" + a_level.ToString() + "]");
            netLogBuilder.Append(a_context);
            netLogBuilder.Append("[" + a_file + "(" + a_line.ToString() + ")]");
        }

        public bool IsConnectGate()
        {
            // A null handle means Start has not run yet, which counts as not connected.
            if (_clientHandle != null)
            {
                return _clientHandle.IsConnected();
            }

            return false;
        }
    }

}

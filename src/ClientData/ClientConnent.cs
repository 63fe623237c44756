/*
 * Connects to and disconnects from the server through the shared ClientHandle and passes the
 * results to the UI. Connect flags login to enter the game directly, then connects. If a
 * connection already exists, it broadcasts a successful GameMsg_Connect at once instead.
 * Connection results go out as Str_OnConnectRes and drops as Str_OnDisconnect, with the wait
 * overlay shown and hidden around them. The register, clear and update hooks do nothing.
 */
using JallaRa;
using JallaRa.Network.Utility;
using Common;
using static Common.AppInterface;
using UnityEngine;
using Common.Messenger;

namespace ClientData
{
    /// <summary>
    /// 处理连接服务器相关
    /// </summary>
    public class ClientConnent : CSingleton<ClientConnent>, IClentDataProcesser
    {
        public const string Str_OnDisconnect = "OnDisconnect";              // 断开连接通知
        public const string Str_OnConnectRes = "OnConnectRes";              // 连接回调

        #region Event Register
        public void RegisterMessage()
        {
        }

        public void RemoveMessage()
        {
        }
        #endregion Event Register
        #region Data Interface
        public void ClearData()
        {
        }
        #endregion Data Interface

        public void Update()
        {
        }

        #region Network Methods

        public bool IsConnented
        {
            get
            {
                return ClientHandle.IsConnected();
            }
        }

        public void Connect(string _host, int _port)
        {
            // The flag is set even when already connected.
            CSingleton<ClientLogin>.Singleton.IsDirectEnterGame = true;
            ConnentServer(_host, _port);
        }

        private void ConnentServer(string _host, int _port)
        {
            // When already connected, listeners get an immediate success, and no overlay is shown.
            if (IsConnented)
            {
                GameMsg_Connect msg = new GameMsg_Connect(true);
                Messenger<GameMsg_Connect>.Broadcast(Str_OnConnectRes, msg);
                return;
            }

            Debug.Log($"serverid={_host},port={_port}");

            ClientHandle.Connect(_host, _port, OnConnentCallBack, OnDisconnectCallBack);

            // The overlay is hidden in OnConnentCallBack, whether or not m_bSucceed is true.
            UIMessageMgr.ShowMsgWait(true);
        }

        private void OnConnentCallBack(GameMsg_Connect msg)     //连接回调
        {
            UnityEngine.Debug.LogWarning("Server Connent Succeed: " + msg.m_bSucceed);
            Messenger<GameMsg_Connect>.Broadcast(Str_OnConnectRes, msg);

            UIMessageMgr.ShowMsgWait(false);
        }

        private void OnDisconnectCallBack(GameMsg_Disconnect msg)   //针对登录状态，出现断连，走重连机制
        {
            UnityEngine.Debug.LogWarning("Server OnDisconnect!! ");
            // This overlay, with its reconnect text, stays up; this method does not hide it.
            UIMessageMgr.ShowMsgWait(true, Localization.Get("服务器开了个小差，正在重新登录..."));  //防止玩家点击UI加入动画
            Messenger.Broadcast(Str_OnDisconnect);
        }

        //用于游戏内业务层主动断开连接，目前用于退出游戏与退回到登录界面
        public void DisConnent()
        {
            // Does nothing when there is no open connection.
            if (IsConnented)
            {
                ClientHandle.DisConnect();
                ClientHandle = null;
            }
        }
        #endregion Network Methods
    }
}

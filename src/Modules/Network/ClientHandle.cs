/*
 * Adapts the CClientCore network client to the IClientLib and IModule interfaces; its Start, OnGUI
 * and LateUpdate hooks do nothing.
 */
using Common;

namespace Modules.Network
{
    /// <summary>
    /// 客户端处理
    /// </summary>
    public class ClientHandle : JallaRa.CClientCore, IClientLib, IModule
    {
        public ClientHandle() : base()
        {

        }
        public void Start()
        {

        }
        public void OnGUI()
        {

        }
        public void LateUpdate()
        {
        }
    }
}

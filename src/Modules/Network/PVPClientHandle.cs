/*
 * Adapts the CPVPClientCore client to the IPVPClientHandle and IModule interfaces; its Start,
 * OnGUI and LateUpdate hooks do nothing.
 */
using Common;

namespace Modules.Network
{
    /// <summary>
    /// PVP客户端
    /// </summary>
    public class PVPClientHandle : JallaRa.CPVPClientCore, IPVPClientHandle, IModule
    {
        public PVPClientHandle() : base()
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

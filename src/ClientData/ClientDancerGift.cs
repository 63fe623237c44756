/*
 * Both message hooks are empty, so registering or removing messages does nothing.
 */
namespace ClientData
{
    public class ClientDancerGift : JallaRa.Network.Utility.CSingleton<ClientDancerGift>
    {
        public void RegisterMessage()
        {
        }

        public void RemoveMessage()
        {
        }
    }
}

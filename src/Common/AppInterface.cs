namespace Common
{
    /// <summary>
    /// Where the running game publishes its modules. The boot code (MonoHandle) and NetworkModule
    /// assign these once the modules exist; everything else reads them, so each stays null until
    /// its owner has set it.
    /// </summary>
    public static class AppInterface
    {
        public static IClientLib ClientHandle;
        public static IPVPClientHandle PVPClientHandle;
        public static INetworkModule NetworkModule;
        public static IGUIModule GUIModule;
        public static IRoomModule RoomModule;
        public static IDanceModule DanceModule;
        public static IBGMModule BGMModule;
        public static ISelectRoleModule SelectRoleModule;
        public static IWeddingSiteModule WeddingSiteModule;
    }
}

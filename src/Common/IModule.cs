namespace Common
{
    /// <summary>
    /// A game module: MonoHandle creates it, calls Start once (again after a restart), then
    /// Update, LateUpdate and OnGUI every frame.
    /// </summary>
    public interface IModule
    {
        void Start();
        void Update();
        void LateUpdate();
        void OnGUI();
    }

    /// <summary>
    /// The network module; it publishes the game and PVP connections in AppInterface.
    /// </summary>
    public interface INetworkModule : IModule
    {
    }
}

namespace JallaRa.Network.Utility
{
    /// <summary>
    /// A shared instance that its owner publishes (e.g. NetworkModule.Start sets the client
    /// handles); null until set.
    /// </summary>
    public class CSingletonBase<T> where T : class
    {
        public static T Singleton { get; set; }
    }
}

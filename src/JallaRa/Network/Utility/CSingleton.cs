using System;

namespace JallaRa.Network.Utility
{
    /// <summary>
    /// One shared instance per type, made on first use (a non-public parameterless constructor
    /// is fine).
    /// </summary>
    public class CSingleton<T> where T : class
    {
        private static T s_Singleton;
        private static readonly object s_Lock = new object();

        public static T Singleton
        {
            get
            {
                if (s_Singleton == null)
                {
                    lock (s_Lock)
                    {
                        if (s_Singleton == null)
                        {
                            s_Singleton = (T)Activator.CreateInstance(typeof(T), true);
                        }
                    }
                }
                return s_Singleton;
            }
        }
    }
}

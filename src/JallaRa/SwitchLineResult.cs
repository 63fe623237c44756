namespace JallaRa
{
    /// <summary>
    /// Server answer to a line (server) switch request; read from a byte.
    /// </summary>
    public enum SwitchLineResult : byte
    {
        Success = 0,
        ServerNotExists = 1,
        ServerFull = 2,
        ServerNotMatchInstaller = 3,
    }
}

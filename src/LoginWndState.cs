/// <summary>
/// Which panel the login window shows (broadcast as OnLoginStateChange).
/// </summary>
public enum LoginWndState
{
    NONE = 0,
    Main = 1,
    Login = 2,
    Regist = 3,
    ChangeCount = 4,
    NoCount = 5,
    SDKSet = 6,
    Loading = 7,
}

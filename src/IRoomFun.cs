/// <summary>
/// The room selection window as its search and password dialogs see it.
/// </summary>
public interface IRoomFun
{
    void EnterRoom(uint roomId, string pwd = "", uint roleId = 0, bool isHome = false);
    void EnterYachtRoom(uint roomid);
}

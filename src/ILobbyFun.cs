/// <summary>
/// A lobby window that the password and search dialogs ask to enter a room.
/// </summary>
public interface ILobbyFun
{
    void EnterRoom(uint roomId, string pwd);
}

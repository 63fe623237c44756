using System.Collections.Generic;
using ClientData;

namespace Common
{
    /// <summary>
    /// The wedding-site module: the marry room hands it copies of the room's players.
    /// </summary>
    public interface IWeddingSiteModule : IModule
    {
        void BeginWeddingSite(List<RoomPlayerData> players);
        void EndWeddingSite();
    }
}

/*
 * Carries participant role IDs, the local player's index, the invitee count and the game type.
 */
using System.Collections.Generic;

namespace Modules.UI
{
    public class AllPlayerInfo
    {
        public List<uint> allPlayers;
        public int MySelfIndex;
        public int inviterCount; //互动类玩法 邀约的人数，不包括发起人自己，除去发起人自己的参与人总数
        public eGamesType GameType;//游戏玩法类型

    }
}

/*
 * Gates and drives a ride on the stage copter using shared server-time stamps. Init must run
 * first, because it finds the copter, its seat and its Animation, and stretches the clip to last
 * flyTime seconds. CanFly checks a personal cooldown and whether a room flight is still running.
 * Fly seats a player at the clip start, while KeepFly seats one partway through a flight already
 * under way.
 */
using Dance.Behavior;
using UnityEngine;
namespace Room
{
    using Network = JallaRa.Network;

    public class CopterCtrl
    {
        private GameObject copterObj;
        private Transform sitDownPos;
        private Animation copterAnim;
        private RoomPlayer flyingPlayer;
        public void Init(GameObject stage)
        {
            copterObj = stage.transform.Find("AniFurniture/copter").gameObject;
            sitDownPos = copterObj.transform.Find("Dummy001/gua_01/Pos");
            copterAnim = copterObj.GetComponent<Animation>();
            // Speed is clip length divided by flyTime, so a 30 s clip plays at 0.5 and lasts 60 s;
            // flyTime's initializer has already run at construction, so it is 60 here.
            copterAnim[copterAnim.clip.name].speed = copterAnim.clip.length / flyTime;
            copterAnim.Stop();
        }

        public bool CanFly()
        {
            int serverTime = Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime;
            // Seconds left of the personal cooldown, e.g. last ride 970, cooldown 60, server time
            // 1000 gives 30, so the tip shows 30 and the ride is refused.
            int lastTime = Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.SelfLastCopterTime + SelfCDTime - serverTime;
            if(lastTime > 0)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("距离下次乘坐倒计时{0}秒"), lastTime.ToString()));
                return false;
            }

            lastTime = Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.LastRoomCopterBeginTime + flyTime - serverTime;
            if (lastTime > 0)
            {
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("距离下次飞行倒计时{0}秒"), lastTime.ToString()));
                return false;
            }

            return true;
        }
        private static int SelfCDTime =  60;


        public void Fly(RoomPlayer player)
        {
            player.SitDownCopter(sitDownPos, copterAnim, 0f);
        }

        private int flyTime = 60;
        public void KeepFly(RoomPlayer player)
        {
            // Seconds since the room flight began, e.g. begin 1000 and now 1030 gives 30, so the
            // player joins with 30 s already played; at 59 only 1 s would remain and nothing
            // happens.
            float rest = Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.SavedServerTime - Network.Utility.CSingleton<ClientData.ClientParty>.Singleton.LastRoomCopterBeginTime;

            //当剩余大于flyTime 时，不做处理。fly动画表现会出现bug.
            if(flyTime > rest && flyTime - rest > 2f)
            {
                player.SitDownCopter(sitDownPos, copterAnim, rest);
            }
        }
    }
}

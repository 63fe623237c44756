/*
 * An IdolRoom for the playoff model that preloads the competition song choice into the current
 * room and hides the practice-room camera once the stage has loaded.
 */
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Room
{
    public sealed class IdolPlayoffRoom : IdolRoom
    {
        public IdolPlayoffRoom():base(eRoomModel.IdolPlayoffRoom)
        {
            // Each entry overwrites the same fields, so the last entry in competeMusicList wins;
            // an empty list leaves earlier values unchanged.
            foreach (ClientIdolMusicInfo list in CSingleton<ClientIdol>.Singleton.competeMusicList)
            {
                CSingleton<ClientRoom>.Singleton.songIdOnSetWnd = list.musicId;
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameMode = list.mode;
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseGameLevel = list.level;
                CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSongId = list.musicId;
            }
        }

        protected override void LoadStageComplete()
        {
            base.LoadStageComplete();
            // Runs after the base stage load, when StageObject exists; a missing camera is
            // skipped.
            Transform cameraLianxishi = StageObject.transform.Find("Camera_ouxiang_lianxishi");

            if (null != cameraLianxishi)
            {
                cameraLianxishi.gameObject.SetActive(false);
            }
        }
    }
}

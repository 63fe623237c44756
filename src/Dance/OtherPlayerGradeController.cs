/*
 * Shows hit-grade effects above other players during a dance. The lazily created singleton's Init
 * makes a PlayerGrade for each dancer that is neither the local player nor an NPC, then subscribes
 * to the grade message. ShowGrade routes each message by role id to that player's PlayerGrade,
 * which restarts the effect for the grade. Dispose releases each player's effect assets and
 * unsubscribes, so each Init needs a matching Dispose.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class OtherPlayerGradeController
    {
        static OtherPlayerGradeController m_instance;
        /// <summary>
        /// Created on first access and then kept; Dispose does not clear it, so a later Init reuses
        /// the same object with a new list.
        /// </summary>
        public static OtherPlayerGradeController instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new OtherPlayerGradeController();
                }
                return m_instance;
            }
        }

        List<PlayerGrade> playerGradeList;

        /// <summary>
        /// Replaces any earlier list without disposing the entries in it.
        /// </summary>
        public void Init(List<DancerController> players)
        {
            playerGradeList = new List<PlayerGrade>();
            for (int i = 0; i < players.Count; ++i)
            {
                // Skips the local player and NPCs, so their grades are never shown here.
                if (players[i].playerData.roleId != ClientData.ClientPlayer.Singleton.RoleInfo.RoleID && !players[i].playerData.isNpc)
                {
                    PlayerGrade grade = new PlayerGrade(players[i].playerData.roleId, players[i].ModelTrans, players[i].BoneHead);
                    playerGradeList.Add(grade);
                }
            }
            Common.Messenger.Messenger<int, int>.AddListener(Common.Messenger.MessengerEventDef.ShowOtherPlayerGrade, ShowGrade);
        }

        public void Dispose()
        {
            if (playerGradeList != null)
            {
                foreach (var grade in playerGradeList)
                {
                    if (grade != null)
                    {
                        grade.Dispose();
                    }
                }
            }
            Common.Messenger.Messenger<int, int>.RemoveListener(Common.Messenger.MessengerEventDef.ShowOtherPlayerGrade, ShowGrade);
        }

        /// <summary>
        /// The int roleid is compared with the uint roleId after both are widened to long, so a
        /// negative id never matches. Only the first matching player is shown.
        /// </summary>
        void ShowGrade(int roleid,int grade)
        {
            if (playerGradeList != null)
            {
                foreach (var item in playerGradeList)
                {
                    if (item.roleId == roleid)
                    {
                        item.Show(grade);
                        break;
                    }
                }
            }

        }
        
    }

    /// <summary>
    /// One set of five grade effects for one player, parented under a holder object that follows a
    /// target transform.
    /// </summary>
    public class PlayerGrade
    {
        public uint roleId;
        public GameObject miss;
        public GameObject cool;
        public GameObject great;
        public GameObject perfect;
        public GameObject sPerfect;
        /// <summary>
        /// Creates a holder GameObject named after the role id under parent, following target with
        /// a 0.3 upward offset on all three axes. Each of the five assets loads on its own; its
        /// callback places the prefab instance at the holder's origin, hidden, so each field stays
        /// null until its load finishes.
        /// </summary>
        public PlayerGrade(uint roleId, Transform parent, Transform target)
        {
            this.roleId = roleId;

            GameObject go = new GameObject(roleId.ToString());
            go.transform.SetParent(parent);
            FollowPosition fp = go.AddComponent<FollowPosition>();
            fp.targetTrans = target;
            fp.offsetPos = new Vector3(0, 0.3f, 0);
            fp.x = true;
            fp.y = true;
            fp.z = true;

            missAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene_Dance, "scene_note_Miss");
            missAsset.Load(() =>
            {
                miss = UnityEngine.Object.Instantiate(missAsset.Prefab) as GameObject;
                miss.transform.SetParent(go.transform);
                miss.transform.localPosition = Vector3.zero;
                miss.SetActive(false);
            });

            coolAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene_Dance, "scene_note_cool");
            coolAsset.Load(() =>
            {
                cool = UnityEngine.Object.Instantiate(coolAsset.Prefab) as GameObject;
                cool.transform.SetParent(go.transform);
                cool.transform.localPosition = Vector3.zero;
                cool.SetActive(false);
            });

            greatAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene_Dance, "scene_note_Great");
            greatAsset.Load(() =>
            {
                great = UnityEngine.Object.Instantiate(greatAsset.Prefab) as GameObject;
                great.transform.SetParent(go.transform);
                great.transform.localPosition = Vector3.zero;
                great.SetActive(false);
            });

            perfectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene_Dance, "scene_note_Perfect");
            perfectAsset.Load(() =>
            {
                perfect = UnityEngine.Object.Instantiate(perfectAsset.Prefab) as GameObject;
                perfect.transform.SetParent(go.transform);
                perfect.transform.localPosition = Vector3.zero;
                perfect.SetActive(false);
            });

            sPerfectAsset = new Common.EffectAssetItem(Common.EffectAssetHelp.Subfolder_Scene_Dance, "scene_note_SPerfect");
            sPerfectAsset.Load(() =>
            {
                sPerfect = UnityEngine.Object.Instantiate(sPerfectAsset.Prefab) as GameObject;
                sPerfect.transform.SetParent(go.transform);
                sPerfect.transform.localPosition = Vector3.zero;
                sPerfect.SetActive(false);
            });
        }


        /// <summary>
        /// Indices 2 to 5 select cool, great, perfect and sPerfect; any other value, including 0, 1
        /// or a negative number, shows miss. Turning the object off and then on restarts the effect
        /// even while it is still visible from the last hit.
        /// </summary>
        public void Show(int gradeIndex)
        {
            switch (gradeIndex)
            {
                case 2:
                    cool.SetActive(false);
                    cool.SetActive(true);
                    return;
                case 3:
                    great.SetActive(false);
                    great.SetActive(true);
                    return;
                case 4:
                    perfect.SetActive(false);
                    perfect.SetActive(true);
                    return;
                case 5:
                   sPerfect.SetActive(false);
                    sPerfect.SetActive(true);
                    return;
                default:
                    miss.SetActive(false);
                    miss.SetActive(true);
                    return;

            }
        }

        private Common.EffectAssetItem missAsset;
        private Common.EffectAssetItem coolAsset;
        private Common.EffectAssetItem greatAsset;
        private Common.EffectAssetItem perfectAsset;
        private Common.EffectAssetItem sPerfectAsset; 

        /// <summary>
        /// Releases the five asset items loaded in the constructor.
        /// </summary>
        public void Dispose()
        {
            missAsset.Destroy();
            coolAsset.Destroy();
            greatAsset.Destroy();
            perfectAsset.Destroy();
            sPerfectAsset.Destroy();
        }
    }

}

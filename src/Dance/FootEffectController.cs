/*
 * Shows a leveled foot effect under each character and recycles the effect objects. Init creates
 * four per-level queues, picks a prefab by dance mode, starts loading it, and subscribes to show
 * and hide messages keyed by role ID. When loading finishes, the prefab is instantiated under
 * root, its children Lv1 to LvN become templates, and the whole object is hidden. Showing takes an
 * object from the level's queue or clones a template, and hiding or switching level returns it to
 * that queue. Destroy returns shown effects to their queues, then destroys every pooled object,
 * the templates and the asset.
 */
using Common;
using Common.Messenger;
using System.Collections.Generic;
using UnityEngine;

namespace Dance
{
    public class FootEffectController
    {
        private Transform root = null;
        private EffectAssetItem footEffAsset = null;
        private GameObject footEffObj = null;
        private List<GameObject> footEffList = new List<GameObject>();
        private System.Action loadFinishCallback = null;
        /// <summary>
        /// Hidden effect objects ready for reuse, one queue per level, keyed in Init.
        /// </summary>
        private Dictionary<eFootEffectLevelType, Queue<GameObject>> footEffQueueDic = new Dictionary<eFootEffectLevelType, Queue<GameObject>>(new FootEffectLevelTypeEnumComplarer());
        /// <summary>
        /// Holds at most one shown effect per role ID.
        /// </summary>
        private Dictionary<uint, FootEffData> currShowDic = new Dictionary<uint, FootEffData>();

        public void Init(Transform parent, eDanceGameMode danceMode, System.Action callback)
        {
            this.root = parent;
            this.loadFinishCallback = callback;

            // Init must run only once per instance, since adding these keys again throws.
            footEffQueueDic.Add(eFootEffectLevelType.Level1, new Queue<GameObject>());
            footEffQueueDic.Add(eFootEffectLevelType.Level2, new Queue<GameObject>());
            footEffQueueDic.Add(eFootEffectLevelType.Level3, new Queue<GameObject>());
            footEffQueueDic.Add(eFootEffectLevelType.Level4, new Queue<GameObject>());

            switch (danceMode)
            {
                case eDanceGameMode.Bubble:
                case eDanceGameMode.BubbleGuide:
                case eDanceGameMode.SpiritOrdeal:
                case eDanceGameMode.StarlightTheatreBubble:
                case eDanceGameMode.PeakMatchBubble:
                case eDanceGameMode.Track:
                case eDanceGameMode.StarlightTheatreTrack:
                case eDanceGameMode.PeakMatchTrack:
                case eDanceGameMode.IdolBubble:
                case eDanceGameMode.IdolTrack:
                case eDanceGameMode.RoomDanceTaiko:
                case eDanceGameMode.GALSAVAN:
                case eDanceGameMode.DanceBall:
                    {
                        footEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "Bubble_Foot");
                    }
                    break;
                case eDanceGameMode.Audition:
                case eDanceGameMode.StarlightTheatreAudition:
                case eDanceGameMode.PeakMatchAudition:
                case eDanceGameMode.PeakMatchGALSAVAN:
                case eDanceGameMode.AuditionGuide:
                case eDanceGameMode.SpiritChallengeWith:
                case eDanceGameMode.IdolAudition:
                case eDanceGameMode.IdolDynamic:
                case eDanceGameMode.PeakMatchDynamic:
                case eDanceGameMode.BurstAu:
                    {
                        footEffAsset = new EffectAssetItem(EffectAssetHelp.Subfolder_Scene, "AU_Foot");
                    }
                    break;
            }

            // Loading completes in OnLoadFinished, which then runs the callback.
            footEffAsset.Load(OnLoadFinished);

            Messenger<uint, byte, Transform>.AddListener("ShowCharacterFootEff", OnShowFootEff);
            Messenger<uint>.AddListener("HideCharacterFootEff", OnHideFootEff);
        }

        private void OnLoadFinished()
        {
            footEffObj = Object.Instantiate(footEffAsset.Prefab) as GameObject;
            footEffObj.transform.parent = root;

            footEffList.Clear();
            for (int i = 0; i < footEffObj.transform.childCount; i++)
            {
                // Entry i is the template for level i + 1, so the children must be named Lv1, Lv2
                // and so on up to the child count.
                footEffList.Add(footEffObj.transform.Find("Lv" + (i + 1).ToString()).gameObject);
            }
            // The templates stay inside this hidden object and are only cloned.
            footEffObj.SetActive(false);

            if (loadFinishCallback != null)
                loadFinishCallback();
        }

        public void Destroy()
        {
            root = null;

            Dictionary<uint, FootEffData>.Enumerator cc = currShowDic.GetEnumerator();
            while (cc.MoveNext())
            {
                // Shown effects go back into the queues first, so the loop below destroys them
                // too.
                footEffQueueDic[cc.Current.Value.levelType].Enqueue(cc.Current.Value.effObj);
            }
            currShowDic.Clear();

            Dictionary<eFootEffectLevelType, Queue<GameObject>>.Enumerator enumerator = footEffQueueDic.GetEnumerator();

            while (enumerator.MoveNext())
            {
                foreach (GameObject obj in enumerator.Current.Value)
                {
                    Object.Destroy(obj);
                }

                enumerator.Current.Value.Clear();
            }

            footEffQueueDic.Clear();
            footEffList.Clear();

            Object.Destroy(footEffObj);

            footEffAsset.Destroy();
            footEffAsset = null;

            Messenger<uint, byte, Transform>.RemoveListener("ShowCharacterFootEff", OnShowFootEff);
            Messenger<uint>.RemoveListener("HideCharacterFootEff", OnHideFootEff);
        }

        private void OnShowFootEff(uint roleID, byte levelType, Transform targetTrans)
        {
            eFootEffectLevelType type = eFootEffectLevelType.Level1;
            // Levels above the number of loaded templates are clamped to the top one: with four
            // templates, level 7 becomes Level4. Before loading finishes the count is 0, so every
            // request maps to None.
            if (levelType >= footEffList.Count)
            {
                type = (eFootEffectLevelType)footEffList.Count;
            }
            else
            {
                type = (eFootEffectLevelType)levelType;
            }

            // None returns before the role's current effect is touched, so an effect already shown
            // stays.
            if (type == eFootEffectLevelType.None)
                return;

            if (currShowDic.ContainsKey(roleID))
            {
                FootEffData data = currShowDic[roleID];
                // Asking again for the level already shown does nothing.
                if (type == data.levelType)
                    return;

                data.effObj.SetActive(false);
                data.effObj.transform.parent = root;

                footEffQueueDic[data.levelType].Enqueue(data.effObj);

                data.effObj = null;

                currShowDic.Remove(roleID);
            }

            FootEffData newData = new FootEffData();
            newData.levelType = type;
            newData.roleID = roleID;

            if (footEffQueueDic[newData.levelType].Count > 0)
            {
                newData.effObj = footEffQueueDic[newData.levelType].Dequeue();
            }
            else
            {
                // The template index is the level minus one, matching the Lv child names.
                newData.effObj = Object.Instantiate(footEffList[(byte)newData.levelType - 1]);
            }

            // The local transform is reset so the effect sits at the target's origin whatever pose
            // it had before.
            newData.effObj.transform.parent = targetTrans;
            newData.effObj.transform.localRotation = Quaternion.identity;
            newData.effObj.transform.localScale = Vector3.one;
            newData.effObj.transform.localPosition = Vector3.zero;
            newData.effObj.SetActive(true);

            currShowDic.Add(roleID, newData);
        }

        public void OnHideFootEff(uint roleID)
        {
            // Unknown role IDs are ignored.
            if (currShowDic.ContainsKey(roleID))
            {
                FootEffData data = currShowDic[roleID];

                data.effObj.SetActive(false);
                // Reparented to root so it no longer follows the character's transform while
                // pooled.
                data.effObj.transform.parent = root;

                footEffQueueDic[data.levelType].Enqueue(data.effObj);

                data.effObj = null;

                currShowDic.Remove(roleID);
            }
        }

        private class FootEffData
        {
            public uint roleID;
            public eFootEffectLevelType levelType;
            public GameObject effObj;
        }

        public enum eFootEffectLevelType : byte
        {
            /// <summary>
            /// None means no effect; Level1 to Level4 match the template children Lv1 to Lv4.
            /// </summary>
            None = 0,
            /// <summary>
            /// 初级
            /// </summary>
            Level1 = 1,
            /// <summary>
            /// 中级
            /// </summary>
            Level2 = 2,
            /// <summary>
            /// 高级
            /// </summary>
            Level3 = 3,
            /// <summary>
            /// 特级
            /// </summary>
            Level4 = 4,
            Max,
        }

        public class FootEffectLevelTypeEnumComplarer : IEqualityComparer<eFootEffectLevelType>
        {
            public bool Equals(eFootEffectLevelType x, eFootEffectLevelType y)
            {
                return x == y;
            }

            /// <summary>
            /// Hashes each level to its byte value, so every level gets a distinct hash.
            /// </summary>
            public int GetHashCode(eFootEffectLevelType x)
            {
                return (byte)x;
            }
        }
    }
}

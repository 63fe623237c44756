/*
 * Shows a floating label over a model that tracks a 3D position through UIFollow3DPosition. Show
 * writes the name, optionally through a format string, and remembers the NPC id. When chat is
 * requested, a timed loop starts: a random chat line for that NPC appears after 1 second, hides 4
 * seconds later, and shows again 4 seconds after that. Separately, a Messenger event sets an
 * exclamation or question icon, and only the label whose stored NPC id matches the event reacts.
 */
using System.Collections.Generic;
using System.Linq;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_Billboard_ModelName : MonoBehaviour
    {
        [SerializeField]
        private UILabel lbl_Name;

        [SerializeField]
        private GameObject obj_NpcWords;

        [SerializeField]
        private UILabel lbl_NpcWords;

        [SerializeField] private UISprite m_TopSprite;

        /// <summary>
        /// Zero means no NPC, so ShowNpcContent skips the chat lookup and top-icon events for real
        /// NPCs never match.
        /// </summary>
        private uint NPC_ID;
        private GameObject m_Obj;
        /// <summary>
        /// Caches the GameObject on first read so later calls reuse the stored reference.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null)
                    m_Obj = gameObject;

                return m_Obj;
            }
        }

        private UIFollow3DPosition followPos;

        /// <summary>
        /// Looks up the follow component lazily and turns on auto-scale once, on the first access
        /// only.
        /// </summary>
        public UIFollow3DPosition FollowPos
        {
            get
            {
                if (null == followPos)
                {
                    followPos = cachedGameObject.GetComponent<UIFollow3DPosition>();
                    followPos.isAutoScale = true;
                }
                    
                return followPos;
            }
        }

        private string formatStr;

        /// <summary>
        /// The listener added here is removed in OnDestroy with the same key and handler, so a
        /// destroyed label never receives icon events.
        /// </summary>
        private void Awake()
        {
            Common.Messenger.Messenger<uint, eNPCTopIconState, bool>.AddListener("OnShowJapanNPCTopSprite", SetNpcTopSptiteState);
        }

        private void OnDestroy()
        {
            Common.Messenger.Messenger<uint, eNPCTopIconState, bool>.RemoveListener("OnShowJapanNPCTopSprite", SetNpcTopSptiteState);
        }

        /// <summary>
        /// NPC_ID is stored first so icon events and the chat loop use the new id. The label snaps
        /// to its target before it is activated. For example, formatStr "[{0}]" with name "Guard"
        /// gives "[Guard]"; a null or empty formatStr shows the name unchanged.
        /// </summary>
        public void Show(string name, string formatStr = null, bool HaveNPCWords = false,uint npcID = 0)
        {
            NPC_ID = npcID;
            FollowPos.QuickUpdate();
            this.formatStr = formatStr;
            if (string.IsNullOrEmpty(formatStr))
                lbl_Name.text = name;
            else
                lbl_Name.text = string.Format(formatStr, name);

            cachedGameObject.SetActive(true);

            if (HaveNPCWords)
            {
                obj_NpcWords.SetActive(true);
                // Starts the chat loop. ShowNpcContent and HideNpcContent each cancel the other's
                // pending call before scheduling the next one, so repeated Show calls fall back
                // into one cycle.
                Invoke("ShowNpcContent", 1);
            }
        }
        /// <summary>
        /// A none state hides the icon whatever isShow is. Unknown states leave the sprite as it
        /// was.
        /// </summary>
        private void SetNpcTopSptiteState(uint npcID, eNPCTopIconState _state, bool isShow)
        {
            if(npcID == NPC_ID)
            {
                switch (_state)
                {
                    case eNPCTopIconState.none:
                        m_TopSprite.gameObject.SetActive(false);
                        break;
                    // Each visible state sets its own sprite name.
                    case eNPCTopIconState.Exclamationmark:
                        m_TopSprite.gameObject.SetActive(isShow);
                        m_TopSprite.spriteName = "sign_Exclamationmark";
                        break;
                    case eNPCTopIconState.Questionmark:
                        m_TopSprite.gameObject.SetActive(isShow);
                        m_TopSprite.spriteName = "sign_Questionmark";
                        break;
                    default:
                        break;
                }
            }
        }

        void ShowNpcContent()
        {
            if (NPC_ID != 0)
            {
                // Collects every chat row for this NPC. Random.Range with ints excludes the upper
                // bound, so with 3 rows the index is 0, 1 or 2.
                List<Item_t_home_npc> t_world_npcs = Config_t_home_npc.Singleton.Array.Where(x => x.f_NpcID == NPC_ID).ToList();
                int result = Config_t_home_npc.Singleton.Array.Where(x => x.f_NpcID == NPC_ID).ToList().Count;
                int random = UnityEngine.Random.Range(0, result);
                // With no rows, Range(0, 0) returns 0, which fails this test. The bubble is then
                // hidden and nothing is rescheduled, so the loop ends.
                if (random >= t_world_npcs.Count)
                {
                    obj_NpcWords.SetActive(false);
                    return;
                }
                if (false == lbl_NpcWords.transform.parent.gameObject.activeSelf)
                {
                    lbl_NpcWords.transform.parent.gameObject.SetActive(true);
                }
                lbl_NpcWords.text = t_world_npcs[random].f_Chat;
            }

            if (IsInvoking("HideNpcContent"))
            {
                CancelInvoke("HideNpcContent");
            }
            Invoke("HideNpcContent", 4);
        }

        void HideNpcContent()
        {
            if (true == lbl_NpcWords.transform.parent.gameObject.activeSelf)
            {
                lbl_NpcWords.transform.parent.gameObject.SetActive(false);
            }

            if (IsInvoking("ShowNpcContent"))
            {
                CancelInvoke("ShowNpcContent");
            }
            Invoke("ShowNpcContent", 4);
        }

        public void Hide()
        {
            cachedGameObject.SetActive(false);
        }
        public void SetActive(bool state)
        {
            cachedGameObject.SetActive(state);
        }
    }
}

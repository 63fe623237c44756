/*
 * Lists the selectable dance game modes in a centered scroll grid, as clones of a hidden template,
 * and tracks which mode is centered. InitAllItems rebuilds the clones and takes the current mode
 * from the room info. Scroll momentum then updates the mode from the centered item and broadcasts
 * RefreshSettingRoomSongs when it changes. IsEndMove is false while the view moves and true once
 * it stops, and centering is switched off during a rebuild and back on at the next drag.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    internal class ModeContentGrid : MonoBehaviour
    {
        public Dance.eDanceGameMode CurrDanceGameMode
        {
            get { return m_CurrDanceGameMode; }
            set { m_CurrDanceGameMode = value; }
        }

        [SerializeField] private GameObject m_ItemGo;
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private UIScrollView m_Panel;
        private List<GameObject> m_ListGos = new List<GameObject>();

        private Dance.eDanceGameMode m_CurrDanceGameMode = Dance.eDanceGameMode.Bubble;
        /// <summary>
        /// Starts true and is set to false by ClearTexture.
        /// </summary>
        [HideInInspector] public bool canAutoSeleteMode = true;

        [HideInInspector] public int totalModelCount;

        public bool IsEndMove = true;
        UICenterOnChild centerOnChild;

        /// <summary>
        /// The scroll callbacks are wired in Awake, while the center-on-child component is looked
        /// up in Start.
        /// </summary>
        private void Awake()
        {
            m_Panel.onStoppedMoving = ScrollViewStopMoving;
            m_Panel.onMomentumMove = ScrollViewMoving;
            m_Panel.onDragStarted = ScrollViewMoveStart;
            IsEndMove = true;
        }


        private void Start()
        {
            if (null == centerOnChild)
            {
                centerOnChild = m_Grid.gameObject.GetComponent<UICenterOnChild>();
            }

            m_ItemGo.SetActive(false);
        }

        /// <summary>
        /// Modes are visited in enum order from Bubble while their integer value is below 8.
        /// DanceBall is always skipped. If the Track function is switched off, the loop stops at
        /// Track, dropping Track and every later mode. totalModelCount counts only the clones
        /// actually made.
        /// </summary>
        public void InitAllItems()
        {
            // Centering is off while the items are rebuilt; ScrollViewMoveStart turns it back on.
            if (null != centerOnChild)
            {
                centerOnChild.enabled = false;
            }

            for (int i = 0; i < m_ListGos.Count; i++)
            {
                Destroy(m_ListGos[i]);
                m_ListGos[i] = null;
            }

            m_ListGos.Clear();

            totalModelCount = 0;
            for (Dance.eDanceGameMode i = Dance.eDanceGameMode.Bubble; (int)i < 8; i++)
            {
                if (!ClientPlayer.Singleton.isSystemOpen(EFunctionSwitch.EFunctionSwitch_Track) && Dance.eDanceGameMode.Track == i)
                {
                    break;
                }
                if(i == Dance.eDanceGameMode.DanceBall)
                {
                    continue;
                }
                totalModelCount++;
                GameObject go = Instantiate(m_ItemGo);
                RoomModeItem item = go.GetComponent<RoomModeItem>();
                if (null != item)
                {
                    item.InitInfo(i);
                }

                m_Grid.AddChild(go.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                m_ListGos.Add(go);
            }

            m_Grid.repositionNow = true;

            // The current mode is taken from the room rather than from the centered item, so the
            // rebuild sends no broadcast.
            m_CurrDanceGameMode = ClientRoom.Singleton.CurrRoomInfo.chooseGameMode;
        }

        void ScrollViewMoveStart()
        {
            IsEndMove = false;
            centerOnChild.enabled = true;
        }

        void ScrollViewStopMoving()
        {
            IsEndMove = true;
        }

        /// <summary>
        /// Only momentum updates the mode; drag start and stop change only IsEndMove. This reads
        /// the scroll view's own center-on-child rather than the cached field.
        /// </summary>
        void ScrollViewMoving()
        {
            Debug.Log("ScrollViewMoving");
            IsEndMove = false;
            RoomModeItem item = m_Panel.centerOnChild.centeredObject.GetComponent<RoomModeItem>();
            if (null != item && item.m_DanceGameMode != m_CurrDanceGameMode)
            {
                m_CurrDanceGameMode = item.m_DanceGameMode;
                Messenger<bool>.Broadcast("RefreshSettingRoomSongs", true);
            }
        }

        /// <summary>
        /// Clears each clone, then disables auto mode selection.
        /// </summary>
        public void ClearTexture()
        {
            for (int i = 0; i < m_ListGos.Count; i++)
            {
                m_ListGos[i].GetComponent<RoomModeItem>().Clear();
            }

            canAutoSeleteMode = false;
        }
    }
}

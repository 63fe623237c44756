/*
 * Builds a scrollable grid of scene items for room creation and tracks which scene is centered.
 * InitAllItems replaces the clones of a hidden template with one clone per scene. The scroll
 * view's drag, momentum and stop callbacks then keep m_CurrSceneId equal to the centered item's
 * scene and broadcast RefreshCreateRoomSceneName whenever it changes. isMoving is true from drag
 * start until scrolling stops.
 */
using System.Collections.Generic;
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    internal class CreateRoomContentGrid : MonoBehaviour
    {
        public uint CurrSceneId
        {
            get { return m_CurrSceneId; }
            set { m_CurrSceneId = value; }
        }

        [SerializeField] private GameObject m_ItemGo;
        [SerializeField] private UIGrid m_Grid;
        [SerializeField] private UIScrollView m_Panel;
        private List<GameObject> m_ListGos = new List<GameObject>();
        private List<Item_t_scene> m_list;

        /// <summary>
        /// Replaced by the first scene's id in InitAllItems.
        /// </summary>
        private uint m_CurrSceneId = 10001;
        public int totalSceneCount;

        public bool isMoving = false;

        /// <summary>
        /// The template item is hidden; each clone is activated individually in InitAllItems.
        /// </summary>
        private void Start()
        {
            m_Panel.onDragStarted = ScrollViewDragStart;
            m_Panel.onMomentumMove = ScrollViewMoving;
            m_Panel.onStoppedMoving = ScrollViewStoppedMove;
            m_ItemGo.SetActive(false);
        }

        /// <summary>
        /// The list must hold at least one scene, since list[0] is read. Old clones are destroyed
        /// first, then one clone is added per scene, so totalSceneCount ends equal to list.Count
        /// (for example, 4 scenes give 4 items). The grid repositions on its next update through
        /// repositionNow.
        /// </summary>
        public void InitAllItems(List<Item_t_scene> list)
        {
            m_list = list;
            isMoving = false;
            for (int i = 0; i < m_ListGos.Count; i++)
            {
                Destroy(m_ListGos[i]);
                m_ListGos[i] = null;
            }

            totalSceneCount = 0;

            m_ListGos.Clear();

            m_CurrSceneId = list[0].f_SceneID;

            foreach (Item_t_scene tModeItem in list)
            {
                totalSceneCount++;
                GameObject go = Instantiate(m_ItemGo);
                UI_CreateRoomItem item = go.GetComponent<UI_CreateRoomItem>();
                if (null != item)
                {
                    item.InitInfo(tModeItem);
                }

                // The local transform is reset after parenting, so each clone takes the grid's
                // position, rotation and scale before repositioning.
                m_Grid.AddChild(go.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.SetActive(true);
                m_ListGos.Add(go);
            }

            m_Grid.repositionNow = true;
        }

        void ScrollViewDragStart()
        {
            isMoving = true;
            CheckRoomInfo();
        }

        void ScrollViewMoving()
        {
            isMoving = true;
            CheckRoomInfo();
        }

        /// <summary>
        /// The check runs before isMoving is cleared, so a listener of the broadcast still sees the
        /// view as moving.
        /// </summary>
        void ScrollViewStoppedMove()
        {
            CheckRoomInfo();
            isMoving = false;
        }

        /// <summary>
        /// Reads the item under the center-on-child component. A broadcast is sent only when the
        /// centered scene differs, so repeated callbacks on the same item send nothing.
        /// </summary>
        private void CheckRoomInfo()
        {
            UI_CreateRoomItem item = m_Panel.centerOnChild.centeredObject.GetComponent<UI_CreateRoomItem>();
            if (null != item && m_CurrSceneId != item.m_SceneId)
            {
                m_CurrSceneId = item.m_SceneId;
                Messenger.Broadcast("RefreshCreateRoomSceneName");
            }
        }

        /// <summary>
        /// Clears every created item, expecting each clone to carry UI_CreateRoomItem.
        /// </summary>
        public void ClearTexture()
        {
            for (int i = 0; i < m_ListGos.Count; i++)
            {
                m_ListGos[i].GetComponent<UI_CreateRoomItem>().Clear();
            }
        }
    }
}

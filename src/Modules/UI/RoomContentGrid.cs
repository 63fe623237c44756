/*
 * Builds and tracks the scroll grid of dance scene entries used to pick a room scene. InitAllItems
 * rebuilds one SceneItem clone per Dance scene config and sets the scene id range and the starting
 * selection. The scroll view callbacks hooked in Awake then keep IsEndMove and CurrSceneId in step
 * with the centred entry, broadcasting a refresh when the selection changes. ClearTexture releases
 * the entry icons.
 */
namespace Modules.UI
{
    using UnityEngine;
    using System.Collections.Generic;
    using ClientData;
    using JallaRa.Network.Utility;
    using Common.Messenger;

    class RoomContentGrid : MonoBehaviour
    {
	    #region ui
	    [SerializeField]
	    private GameObject m_ItemGo;
	    [SerializeField]
	    private UIGrid m_Grid;
	    [SerializeField]
	    private UIScrollView m_Panel;
		#endregion


        /// <summary>
        /// False from drag start and during momentum, true once the scroll view stops.
        /// </summary>
        public bool IsEndMove = true;


        [HideInInspector]
        public bool canAutoSelectScene = true;

        private List<GameObject> m_ListGos = new List<GameObject>();

        [HideInInspector]
        public int maxSceneId = -1;

        [HideInInspector]
        public int minSceneId = 20000;

        private int m_CurrSceneId;
        public int CurrSceneId
        {
            get { return m_CurrSceneId; }
            set { m_CurrSceneId = value; }
        }

        [HideInInspector]
        public UICenterOnChild centerOnChild;

        [HideInInspector]
        public int totalRoomCount;

        /// <summary>
        /// Base scene id; maxSceneId becomes this plus the entry count, e.g. 6 Dance scenes give
        /// 20006.
        /// </summary>
        public const int beginIndex = 20000;

        void Awake()
        {
            IsEndMove = true;

            m_Panel.onStoppedMoving = ScrollViewStopMoving;
            m_Panel.onMomentumMove = ScrollViewMoving;
            m_Panel.onDragStarted = ScrollViewMoveStart;
        }

        void Start()
        {
            if(null == centerOnChild)
            {
                centerOnChild = m_Grid.gameObject.GetComponent<UICenterOnChild>();
            }

            // The template is hidden, so each clone starts inactive and is activated explicitly in
            // InitAllItems.
            m_ItemGo.SetActive (false);
        }

        public void InitAllItems()
        {
            if ( null != centerOnChild )
            {
                // Centering stays off through the rebuild and is switched back on only when a drag
                // starts.
                centerOnChild.enabled = false;                
            }

            for ( int i = 0; i < m_ListGos.Count; i ++)
            {
                Destroy( m_ListGos[i] );
                m_ListGos[i] = null;
            }
            m_ListGos.Clear();

            // Reset here and recounted by the loop, because maxSceneId is derived from it
            // afterwards.
            totalRoomCount = 0;

            m_Panel.ResetPosition();
			foreach ( Item_t_scene vConfigElem in Config_t_scene.Singleton.GetRoomDatasByType( (int)SceneType.Dance ) )
            {
                ++totalRoomCount;
                GameObject itemGo = GameObject.Instantiate( m_ItemGo );
                SceneItem item = itemGo.GetComponent<SceneItem>();
                if ( null != item )
                {
                    item.InitInfo( vConfigElem );
                }
                m_Grid.AddChild( itemGo.transform );
                itemGo.transform.localPosition = Vector3.zero;
                itemGo.transform.localEulerAngles = Vector3.zero;
                itemGo.transform.localScale = Vector3.one;
                itemGo.SetActive( true );
                m_ListGos.Add( itemGo );
            }

            m_Grid.repositionNow = true;
            // A random-song room starts the selection at beginIndex; otherwise it starts at the
            // room's chosen scene.
            m_CurrSceneId = CSingleton<ClientRoom>.Singleton.IsRandomSong ? beginIndex : CSingleton<ClientRoom>.Singleton.CurrRoomInfo.chooseSceneId;
            maxSceneId = beginIndex + totalRoomCount;
        }

        void ScrollViewMoveStart ()
        {
            IsEndMove = false;
            centerOnChild.enabled = true;
        }

        void ScrollViewStopMoving ()
        {
            IsEndMove = true;
        }

        void ScrollViewMoving()
        {
            IsEndMove = false;
            SceneItem item = m_Panel.centerOnChild.centeredObject.GetComponent<SceneItem>();
            if(null != item)
            {
                if(m_CurrSceneId != (int)item.m_RoomId)
                {
                    m_CurrSceneId = (int)item.m_RoomId;
                    // Ids at or below beginIndex are clamped to beginIndex before the refresh is
                    // broadcast.
                    if(m_CurrSceneId <= beginIndex)
                        m_CurrSceneId = beginIndex;
                    Messenger.Broadcast("RefreshSettingRoomDanceRoomScene");
                }
            }
        }

        public void ClearTexture()
        {
            for(int index = 0; index < m_ListGos.Count; ++index)
            {
                m_ListGos[index].GetComponent<SceneItem>().Clear();
            }
            // Also turns off automatic scene selection once the icons are released.
            canAutoSelectScene = false;
        }
    }
}

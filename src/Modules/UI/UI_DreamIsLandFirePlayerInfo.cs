/*
 * Drives one player slot of the fireworks matching view. Each instance takes its slot number from
 * its GameObject name in Awake and subscribes to the ClientDreamIsLand singleton's events, then
 * removes the same handlers in OnDestroy. Events that carry a slot number update only the matching
 * slot, while the others apply to every slot. The slot switches between a filled node showing
 * head, name and self marker, and an empty node with an optional matching indicator. A UI effect
 * loads asynchronously in Start, and its requested visibility is stored separately so that
 * requests made before the load are kept.
 */
using System;
using ClientData;
using Common;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class UI_DreamIsLandFirePlayerInfo : MonoBehaviour
    {
        [SerializeField]
        private UISprite m_FireWorksSprite;

        [SerializeField]
        private GameObject m_nodeHasPlayer;

        [SerializeField]
        private HeadItem m_HeadItem;

        [SerializeField]
        private UILabel m_PlayerNameLabel;

        [SerializeField]
        private UISprite m_CaptionSpirit;

        [SerializeField]
        private UILabel m_IsSelfSpirit;

        [SerializeField]
        private GameObject m_NodeNoPlayer;

        [SerializeField]
        private GameObject m_MatchIngSpirit;

        [SerializeField]
        private Transform m_FireworksEffectObjParent;

        private GameObject m_FireworksEffectObj;

        private EffectAssetItem m_FireworksEffectAssset;

        /// <summary>
        /// Last visibility asked for through SetFireworksEffectShow. It is applied to the effect
        /// when loading finishes and defaults to hidden.
        /// </summary>
        private bool m_FireworksEffectVisible;

        /// <summary>
        /// Slot number parsed from the GameObject name, so an object named "2" handles events for
        /// slot 2. Int32.Parse throws if the name is not an integer.
        /// </summary>
        private int index;

        private void Awake()
        {
            index = Int32.Parse(gameObject.name);
            CSingleton<ClientDreamIsLand>.Singleton.OnFireMatchSuccessInfo += SetMatchSuccessInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireMatchSuccessResInfo += SetMatchSuccessInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkPlayerInfoShow += SetPlayerInfoShow;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworksEffectShow += SetFireworksEffectShow;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkMatchPlayerIdleInfo += IdleShow;

            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkWaitMatchInfo += SetWaitMatchInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkSprite += SetFireWorksSprite;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkShow += FireworkShow;
        }

        private void Start()
        {
            // The effect loads asynchronously, so m_FireworksEffectObj stays null until the
            // callback runs; SetFireworksEffectShow before then only records the requested state.
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI_DreamIsLand, "UIFX_menghuandao_Start_001",
                m_FireworksEffectObjParent, true, Vector3.zero,
                (effectAsset, obj) =>
                {
                    m_FireworksEffectAssset = effectAsset;
                    m_FireworksEffectObj = obj;
                    // The effect starts as SetFireworksEffectShow last asked, hidden if it has
                    // not been called yet.
                    obj.SetActive(m_FireworksEffectVisible);
                });
        }

        private void OnDestroy()
        {
            GameHelper.UnLoadEffect(m_FireworksEffectAssset, m_FireworksEffectObj);
            CSingleton<ClientDreamIsLand>.Singleton.OnFireMatchSuccessInfo -= SetMatchSuccessInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireMatchSuccessResInfo -= SetMatchSuccessInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkPlayerInfoShow -= SetPlayerInfoShow;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworksEffectShow -= SetFireworksEffectShow;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkMatchPlayerIdleInfo -= IdleShow;

            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkWaitMatchInfo -= SetWaitMatchInfo;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkSprite -= SetFireWorksSprite;
            CSingleton<ClientDreamIsLand>.Singleton.OnFireworkShow -= FireworkShow;
        }


        /// <summary>
        /// Fills the slot from role data only when the event's slot number equals this one. The
        /// self marker shows only when the role ID matches the local player's, and the caption
        /// sprite is always hidden here.
        /// </summary>
        public void SetMatchSuccessInfo(int index, RoleInfoData data)
        {
            if (this.index != index)
            {
                return;
            }

            m_nodeHasPlayer.SetActive(true);
            m_NodeNoPlayer.SetActive(false);
            m_IsSelfSpirit.gameObject.SetActive(data.RoleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            m_CaptionSpirit.gameObject.SetActive(false);
            m_HeadItem.InitInfo(data.RoleID, data.RoleSex, data.HeadFrame);
            string tempStr = data.RoleName;
            m_PlayerNameLabel.text =tempStr;
        }

        /// <summary>
        /// Works like the RoleInfoData overload, but takes sex, head frame and name from a
        /// fireworks result and casts the numeric sex to Sex_Type.
        /// </summary>
        public void SetMatchSuccessInfo(int index, uint roleid, DreamIslandFireWorkResult res)
        {
            if (this.index != index)
            {
                return;
            }

            m_nodeHasPlayer.SetActive(true);
            m_NodeNoPlayer.SetActive(false);
            m_IsSelfSpirit.gameObject.SetActive(roleid == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID);
            m_CaptionSpirit.gameObject.SetActive(false);
            m_HeadItem.InitInfo(roleid, (Sex_Type)res.m_nSex, res.m_nHeadFrame);
            string tempStr = res.m_strName;
            m_PlayerNameLabel.text =tempStr;
        }

        /// <summary>
        /// Returns the slot to the empty state with the matching indicator off. Slot 0 ignores this
        /// event and keeps whatever it currently shows.
        /// </summary>
        public void IdleShow()
        {
            if (index == 0)
            {
                return;
            }

            m_nodeHasPlayer.SetActive(false);
            m_NodeNoPlayer.SetActive(true);
            m_MatchIngSpirit.SetActive(false);
        }

        /// <summary>
        /// A slot number of -1 targets every slot, while any other value updates only the slot with
        /// that number. For example, 3 reaches only the slot named 3, and -1 reaches all slots.
        /// </summary>
        public void SetWaitMatchInfo(int index)
        {
            if (index != -1 && index != this.index)
            {
                return;
            }

            m_nodeHasPlayer.SetActive(false);
            m_NodeNoPlayer.SetActive(true);
            m_MatchIngSpirit.SetActive(true);
        }

        /// <summary>
        /// Applies one value to the filled node, the empty node and the matching indicator alike.
        /// </summary>
        public void SetPlayerInfoShow(bool show)
        {
            m_nodeHasPlayer.SetActive(show);
            m_NodeNoPlayer.SetActive(show);
            m_MatchIngSpirit.SetActive(show);
        }

        /// <summary>
        /// Records the request before touching the object, because the effect may not be loaded
        /// yet. Start's load callback reads the stored value.
        /// </summary>
        public void SetFireworksEffectShow(bool show)
        {
            m_FireworksEffectVisible = show;
            if (m_FireworksEffectObj != null)
            {
                m_FireworksEffectObj.SetActive(show);
            }
        }

        /// <summary>
        /// Toggles the whole slot. Its event subscriptions stay in place, so handlers still update
        /// its children while it is hidden.
        /// </summary>
        private void FireworkShow(bool isShow)
        {
            gameObject.SetActive(isShow);
        }

        
        /// <summary>
        /// Normal invites show the "firework" sprite, and every other invite type shows
        /// "firework2".
        /// </summary>
        public void SetFireWorksSprite(EDreamIslandInviteType type)
        {
            m_FireWorksSprite.spriteName = (type == EDreamIslandInviteType.EDreamIslandInviteType_GameFireWorkNormal) ? "firework" : "firework2";
        }
    }
}

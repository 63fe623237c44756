/*
 * Shows one ring as a selectable cell in the church ring window, with its name, icon, star row,
 * special-effect marker, and buttons to equip, remove, upgrade stars or explain how it unlocks.
 * Show binds the ring and the window, claims the window's usedItem and currentItem when the ring
 * is in use, starts the icon load, then refreshes the open, used and background state. Selection
 * is shared with the window's other ring cells through currentItem. Equip requests go through the
 * ClientCouple singleton, with 0 meaning no ring. The upgrade button hands the current and next
 * ring configs to the star-upgrade window through its static fields before opening it.
 */
#region using

using Common;
using System;
using JallaRa.Network.Utility;
using UnityEngine;

#endregion

namespace Modules.UI
{
    public class UI_Cell_ChruchRingItem : MonoBehaviour
    {
        [SerializeField] public GameObject m_BtnUse;
        [SerializeField] public GameObject m_BtnSetDown;
        [SerializeField] GameObject m_BtnLStar;
        [SerializeField] UITexture m_TxIcon;
        [SerializeField] UILabel m_LabelName;
        [SerializeField] public UITextureEx bg;
        [SerializeField] GameObject m_StarGroud;
        [SerializeField] GameObject m_BtnGroup;
        [SerializeField] UILabel m_LabelHint;
        [SerializeField] GameObject m_StartUsing;
        [SerializeField] GameObject m_SpecialEffect;
        [SerializeField] GameObject m_BtnHint;
        /// <summary>
        /// Read by RefreshBG to pick the background. ClickSelf and Show set it, and the previous
        /// current item has it cleared when another cell is chosen.
        /// </summary>
        public bool isSelected;
        MainImageAssetItem m_IconElem;
        public ClientData.Ring ring;
        UI_ChurchRingWnd m_ringWnd;
        GameObject m_Obj;

        private uint m_RingStar;
        void Awake()
        {
            UIEventListener.Get(m_BtnLStar).onClick = ClickLstarBtn;
            UIEventListener.Get(m_BtnUse).onClick = ClickUseBtn;
            UIEventListener.Get(m_BtnHint).onClick = ClickHintBtn;
            // The cell's own GameObject is registered too, so clicking the cell selects the ring
            // and opens its preview.
            UIEventListener.Get(cachedGameObject).onClick = ClickSelf;
            UIEventListener.Get(m_BtnSetDown).onClick = ClickSetDownBtn;
        }

        public GameObject cachedGameObject
        {
            get
            {
                if (m_Obj == null) m_Obj = gameObject;
                return m_Obj;
            }
        }

        public void Show(ClientData.Ring ring, UI_ChurchRingWnd ringWnd)
        {
            this.ring = ring;
            m_ringWnd = ringWnd;
            if (ring.isUse)
            {
                m_ringWnd.usedItem = this;
                m_ringWnd.currentItem = this;
                isSelected = true;
            }

            cachedGameObject.SetActive(true);
            m_LabelName.text = ring.data.f_RingName;

            MainImageAssetItem iconElem = new MainImageAssetItem("RingIcon/", ring.data.f_RingIcon, false, false);
            m_IconElem = iconElem;
            // The callback captures the local iconElem, so it always assigns the texture of the
            // element created in this call.
            iconElem.Load(() => { m_TxIcon.mainTexture = iconElem.TexObject; });

            // The special-effect marker is shown only when the config value is exactly 1.
            if (ring.data.f_SpecialEffect == 1)
            {
                m_SpecialEffect.SetActive(true);
            }
            else
            {
                m_SpecialEffect.SetActive(false);
            }
            RefeshIsOpenUI();
            RefeshIsUsedUI();
            RefreshBG();
        }

        /// <summary>
        /// 刷新使用状态
        /// </summary>
        public void RefeshIsUsedUI()
        {
            // A locked ring leaves both buttons as they were. RefeshIsOpenUI hides their group in
            // that case.
            if (ring.isOpen)
            {
                if (ring.isUse)
                {
                    m_BtnSetDown.SetActive(true);
                    m_BtnUse.SetActive(false);
                }
                else
                {
                    m_BtnUse.SetActive(true);
                    m_BtnSetDown.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 刷新是否屏蔽
        /// </summary>
        public void RefeshIsOpenUI()
        {
            var count = m_StarGroud.transform.childCount;
            if (ring.isOpen)
            {
                m_TxIcon.color = Color.white;
                // The star-upgrade button disappears once the ring's star count equals maxStar.
                if (ring.data.f_RingStar == ring.maxStar)
                {
                    m_BtnLStar.SetActive(false);
                }
                else
                {
                    m_BtnLStar.SetActive(true);
                }
                // Shows the first f_RingStar star children and hides the rest. For example, with 5
                // children and 3 stars, children 0 to 2 are shown and 3 and 4 are hidden.
                for (int i = 0; i < count; i++)
                {
                    if (i < ring.data.f_RingStar)
                    {
                        m_StarGroud.transform.GetChild(i).gameObject.SetActive(true);
                    }
                    else
                    {
                        m_StarGroud.transform.GetChild(i).gameObject.SetActive(false);
                    }
                }
                m_BtnGroup.SetActive(true);
                m_BtnHint.SetActive(false);
            }
            else
            {
                m_TxIcon.color = Color.gray;
                for (int i = 0; i < count; i++)
                {
                    m_StarGroud.transform.GetChild(i).gameObject.SetActive(false);
                }
                m_BtnHint.SetActive(true);
                m_BtnGroup.SetActive(false);
            }
            // The grid is repositioned after star visibility changes so the visible stars are laid
            // out again.
            m_StarGroud.GetComponent<UIGrid>().Reposition();
        }

        public void HideUI()
        {
            cachedGameObject.gameObject.SetActive(false);
            CleanData();
        }
        private void CleanData()
        {
            // Releases the loaded icon and clears the texture so a hidden cell keeps no image. The
            // ring field itself is kept.
            if (m_IconElem != null)
            {
                m_IconElem.Destroy();
                m_IconElem = null;
                m_TxIcon.mainTexture = null;
            }
            m_ringWnd = null;
        }
        void ClickLstarBtn(GameObject go)
        {

            // The static fields are assigned before the window is opened. nextRing is the config
            // entry at the next index, so index 4 looks up entry 5.
            UI_RingLStarsWnd.currentRing = ring.data;
            UI_RingLStarsWnd.nextRing = Config_t_marry_ring.Singleton.GetConfig((ushort)(ring.data.f_IndexID + 1));
            UIManager.ShowUISync(UIFlag.ui_church, UIFlag.ui_ring_star, UIFlag.ui_church_ring);
        }

        void ClickSetDownBtn(GameObject go)
        {
            // Sends 0 only when this ring is the one in use. Unlike the other handlers, this one
            // does not touch the window's selection.
            if (ring.isUse)
            {
                CSingleton<ClientData.ClientCouple>.Singleton.SendMsgRingEquip(0);
            }
        }

        void ClickUseBtn(GameObject go)
        {
            // Only the previous current item is deselected. This cell becomes currentItem, but its
            // own isSelected and background are not changed here.
            if (m_ringWnd.currentItem != null)
            {
                m_ringWnd.currentItem.isSelected = false;
                m_ringWnd.currentItem.RefreshBG();
            }
            m_ringWnd.currentItem = this;
            CSingleton<ClientData.ClientCouple>.Singleton.SendMsgRingEquip(ring.data.f_IndexID);
        }
        void ClickHintBtn(GameObject go)
        {
            // Finds the first config entry whose f_RequirementsForActivation equals this ring's
            // f_IndexID and names that ring and its star count. If no entry matches, a generic
            // localized error message is shown.
            foreach (var item in Config_t_marry_ring.Singleton.Array)
            {
                if (item.f_RequirementsForActivation == ring.data.f_IndexID)
                {
                    UIMessageMgr.ShowMessageBoxOnlyOK(string.Format(Localization.Get("前一个戒指:{0}，升到{1}星后，自动激活"), item.f_RingName, item.f_RingStar));
                    return;
                }
            }
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("未知错误"));
        }

        void ClickSelf(GameObject obj)
        {
            // Clearing the old selection before marking this cell keeps only one ring cell with
            // the selected background.
            if (m_ringWnd.currentItem != null)
            {
                m_ringWnd.currentItem.isSelected = false;
                m_ringWnd.currentItem.RefreshBG();
            }
            m_ringWnd.currentItem = this;

            isSelected = true;
            RefreshBG();

            m_ringWnd.ShowRingPreview(this);
        }

        public void RefreshBG()
        {
            // Does nothing before a ring is assigned. Index 2 of SpriteName_ItemBG is the selected
            // background and index 0 the normal one.
            if (ring != null)
            {
                if (isSelected)
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[2]);
                }
                else
                {
                    bg.SetMainTexture("CommonTex", BagWndData_Def.SpriteName_ItemBG[0]);
                }
            }
        }
    }
}

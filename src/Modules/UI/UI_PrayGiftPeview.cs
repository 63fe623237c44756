/*
 * Fills the prayer gift window each time it is shown. OnShowWnd asks Config_t_pray for the reward
 * items matching the player's sex and ClientActivity's ShowPrayIndex. It clones FlowerPrefab once
 * per item and files each clone under the flower, question or ordinary container by its reward
 * type. Each clone's drag is tied to the scroll view above its container, so dragging a cell
 * scrolls that list. The close button hides the window by the id set in SetWndFlag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network.Utility;
//领取祈福礼物界面
namespace Modules.UI
{
    public class UI_PrayGiftPeview : UIWndBase
    {
        [SerializeField]
        private GameObject m_BtnFlowerClose;
        [SerializeField]
        private GameObject FlowerPrefab;
        [SerializeField]
        private GameObject FlowerParent;
        [SerializeField]
        private GameObject QuestionParent;
        [SerializeField]
        private GameObject OrdinaryParent;
        [SerializeField]
        private UITextureEx m_SpriteBG;

        protected override void SetWndFlag()
        {
            this.m_UIID = UIFlag.ui_activity_pray_gift;
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(this.m_BtnFlowerClose).onClick = OnClickClose;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            List<PrayItem> allFlowerList = Config_t_pray.Singleton.ChangePrayItemsByid(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, CSingleton<ClientActivity>.Singleton.ShowPrayIndex);
            m_SpriteBG.SetMainTexture("CommonTex", "panel_bg_new_big");
            int count = allFlowerList.Count;
            for (int i = 0; i < count; i++)
            {
                GameObject parentObj = null;
                switch (allFlowerList[i].type)
                {
                    case ePrayRewardType.Flower:
                        parentObj = FlowerParent;
                        break;
                    case ePrayRewardType.Question:
                        parentObj = QuestionParent;
                        break;
                    case ePrayRewardType.Ordinary:
                        parentObj = OrdinaryParent;
                        break;
                    // Any reward type outside the three known ones falls back to the ordinary
                    // container, so parentObj is never null below.
                    default:
                        parentObj = OrdinaryParent;
                        break;
                }
                var go = UnityEngine.Object.Instantiate<GameObject>(FlowerPrefab, parentObj.transform); ;
                // UI_PrayItem.Show decides the cell's icon, counts and received marker from the
                // PrayItem.
                go.GetComponent<UI_PrayItem>().Show(allFlowerList[i]);
                go.SetActive(true);
                UIDragScrollView mComponent = go.GetComponent<UIDragScrollView>();
                // GetComponentInParent checks the container itself first and then its ancestors,
                // so the nearest enclosing scroll view is used.
                mComponent.scrollView = parentObj.transform.GetComponentInParent<UIScrollView>();
            }
        }
        private void OnClickClose(GameObject go)
        {
            UIManager.HideUIWnd(this.m_UIID);
        }
    }
}

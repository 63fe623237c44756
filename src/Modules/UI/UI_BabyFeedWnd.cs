/*
 * Lets the player feed a baby with items, raising growth value at stage 1 and vitality value at
 * other stages. OnShowWnd renders the baby model into a texture sized by stage, shows the current
 * value and fills the grid from the stage's item assignment list. Each item reports clicks through
 * IHandler.OnClick, which checks ownership and the vitality cap and sends a one-item feed request.
 * It then refreshes the row, value and eating animation, or closes the window when the baby grows
 * into a child.
 */
using System;
using ClientData;
using UnityEngine;
using JallaRa.Network.Utility;

namespace Modules.UI {
    public class UI_BabyFeedWnd : UI_AutoSortDepthWnd, UI_BabyFeedItem.IHandler {
        protected override UIFlag UIFlag => UIFlag.ui_baby_feed;

        [SerializeField] UITexture m_textureModel;
        [SerializeField] BackAndForthWindow m_anim;
        [SerializeField] UI_BabyFeedItem m_objItem;
        [SerializeField] UIScrollView m_scroll;
        [SerializeField] UIGrid m_grid;
        [SerializeField] UILabel m_labelName;
        [SerializeField] UILabel m_labelValue;
        [SerializeField] UI_BabyTexture m_babyTexture;
        [SerializeField] GameObject m_helpBtn;

        public static void Create(uint babyID) {
            UIManager.ShowUISync(UIFlag.ui_baby_house, UIFlag.ui_baby_feed, UIFlag.none, exData: babyID);
        }

        public override void InitWndOnAwake() {
            base.InitWndOnAwake();
            // Clicking the blurred background texture closes the window.
            UIEventListener.Get(m_textureModel.gameObject).onClick = (go) => Hide();
            UIEventListener.Get(m_helpBtn).onClick = (go) => {
                string desc;
                if (m_isChild) {
                    desc = Localization.Get("喂养儿童宝宝，可以[ff0000]恢复[-]活力值。活力值，可用于学习、旅行。");
                } else {
                    desc = Localization.Get("喂养婴儿宝宝，可以[ff0000]增加[-]成长值。成长值升满后，婴儿宝宝自动成长为儿童宝宝。");
                }
                UIMessageMgr.ShowMessageBoxOnlyOK(desc);
            };
            // The blurred screenshot is taken once at awake, not on each show.
            m_textureModel.mainTexture = UI_VagueBackgroundWnd.GetVagueScreenShot(gameObject);
        }

        uint m_babyID;
        bool m_isChild;

        public override void OnShowWnd(UIWndData wndData) {
            base.OnShowWnd(wndData);
            m_babyID = (uint)wndData.ExData;
            JallaRa.BabyInfo babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
            m_babyTexture.BabyRenderer.CreateModel(babyInfo);
            // Removes the vehicle costume from the rendered model before it is shown.
            m_babyTexture.BabyRenderer.ShowingBaby.PutOffOneCostume(ClientData.ItemCloth_3rdType.Vehicle);
            m_isChild = babyInfo.EnumStage == JallaRa.BabyInfo.Stage.Child;
            // Child models get a 210 x 420 texture and other stages 360 x 720.
            var size = m_isChild ? 210 : 360;
            m_babyTexture.UITextureObj.SetDimensions(size, size * 2);
            m_anim.Show();
            m_labelName.text = babyInfo.ColoredName;
            ResetValue();
            // Stage 1 uses assignment list 5 and every other stage uses list 6, the same split
            // ResetValue makes between growth and vitality.
            int assignmentType = babyInfo.m_nStage == 1 ? 5 : 6;
            var assignment = Config_t_item.Singleton.GetAssignmentList((ushort)assignmentType);
            for (int i = 0; i < assignment.Count; i++) {
                var eleGo = m_objItem.Instantiate<UI_BabyFeedItem>(m_grid.transform);
                eleGo.ShowAndReset(assignment[i].f_ItemID, this);
            }
            // The zero-delay Invoke defers the grid layout until after the items above are
            // instantiated.
            Invoke("ResetScroll", 0f);
        }

        void ResetValue() {
            var constant = Config_t_baby_constant.Singleton.Array[0];
            var babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
            // Stage 1 shows growth against f_GrowthValue, and every other stage shows vitality
            // against f_VitalityValue; both limits come from the first constant row.
            if (babyInfo.m_nStage == 1) {
                // 婴儿
                var growUpValue = constant.f_GrowthValue;
                var valueFormat = Localization.Get("成长值：{0}/{1}");
                m_labelValue.text = string.Format(valueFormat, babyInfo.m_nValue, growUpValue);
            } else {
                // 儿童
                var valueMax = constant.f_VitalityValue;
                var valueFormat = Localization.Get("活力值：{0}/{1}");
                m_labelValue.text = string.Format(valueFormat, babyInfo.m_nValue, valueMax);
            }
        }

        void ResetScroll() {
            m_grid.Reposition();
            m_scroll.ResetPosition();
        }

        public void Hide() {
            m_anim.Hide();
            m_anim.OnHide = Close;
        }

        public override void OnHideWnd() {
            base.OnHideWnd();
            Hide();
        }

        void UI_BabyFeedItem.IHandler.OnClick(UI_BabyFeedItem self) {
            if (CSingleton<ClientItem>.Singleton.GetItemAllCount(self.ItemId) > 0) {
                var babyInfo = CSingleton<ClientBaby>.Singleton.GetBabyByID(m_babyID);
                // Only the stage 2 cap is checked here: vitality at or above f_VitalityValue stops
                // the request, while stage 1 growth is not checked on the client.
                if (babyInfo.m_nStage == 2) {
                    var constant = Config_t_baby_constant.Singleton.Array[0];
                    var valueMax = constant.f_VitalityValue;
                    if (babyInfo.m_nValue >= valueMax) {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("活力值已满"));
                        return;
                    }
                }
                // grow2Child reports that this feed moved the baby into the child stage, and the
                // window then closes instead of refreshing a list and label built for the previous
                // stage.
                CSingleton<ClientBaby>.Singleton.Feed(babyInfo.m_nID, self.ItemId, 1, (uint msgcode, bool grow2Child) => {
                    if (msgcode == 0) {
                        if (grow2Child) {
                            UIMessageMgr.ShowMessageTips(Localization.Get("已成长为儿童"));
                            Close();
                        } else {
                            self.ResetSelf();
                            ResetValue();
                            m_babyTexture.BabyRenderer.PlayEatAnim(babyInfo.EnumStage == JallaRa.BabyInfo.Stage.Child);
                            UIMessageMgr.ShowMessageTips(Localization.Get("喂养成功"));
                        }
                    } else {
                        UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msgcode.ToString()));
                    }
                });
            } else {
                // When the item is not owned, this opens quick-buy for one of it and refreshes the
                // row through ResetSelf afterwards.
                UI_QuickBuyWnd.CreateWnd(self.ItemId, 1, self.ResetSelf);
            }
        }
    }
}

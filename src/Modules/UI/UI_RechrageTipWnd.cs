/*
 * Tells the player how many gems they have and how many more they need, and suggests one recharge
 * tier from the recharge config. The window receives a CurGemInfo as its extra data on show, and
 * the getRechageId property picks the tier for both the button label and the charge itself. The
 * charge button starts the recharge through ClientVIP, the other button opens the VIP recharge
 * page, and each button closes the window.
 */
using Common;
using ClientData;
using System.Linq;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_RechrageTipWnd : UI_AutoSortDepthWnd
    {
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_BtnCharge;

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_BtnOther;

        [UnityEngine.SerializeField]
        private UnityEngine.GameObject m_Close;

        [UnityEngine.SerializeField]
        private UILabel m_Content;

        [UnityEngine.SerializeField]
        private UILabel m_ChargeLabel;

        [UnityEngine.SerializeField]
        private UITextureEx bg_new;

        protected ClientData.CurGemInfo chargeInfo;

        private uint rechargeId;

        protected override UIFlag UIFlag { get { return UIFlag.ui_rechrage_tips; } }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            bg_new.SetMainTexture("CommonTex","panel_bg_new");
            UIEventListener.Get(m_BtnCharge).onClick = ClickCharge;
            UIEventListener.Get(m_BtnOther).onClick = ClickOther;
            UIEventListener.Get(m_Close).onClick = ClickCancel;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            chargeInfo = (CurGemInfo)wndData.ExData;
            OnShowWndEx();
        }

        protected virtual void OnShowWndEx()
        {
            m_Content.text = string.Format(Localization.Get("您所剩钻石{0}个，还需要{1}个钻石可以进行购买。\n以下为您推荐合适充值档位"), chargeInfo.hasGemCount, chargeInfo.needGemCount);
            // When no tier is found, the id is 0 and the charge label keeps its prefab text.
            uint feIndex = this.getRechageId;
            if (feIndex != 0)
            {
                Item_t_Recharge m = Enumerable.FirstOrDefault(Config_t_Recharge.Singleton.Array,
                    (Item_t_Recharge c) => { return c.f_ID == feIndex; });
                string text = string.Format(Localization.Get("充值{0}"), m.f_ShowPrice);
                m_ChargeLabel.text = text;
            }
        }

        /// <summary>
        /// Keeps the tiers of type 1 that give at least the needed gems, narrows them to IDs 1001
        /// to 1008, falls back to ID 1008 when that leaves none, and returns the one with the
        /// fewest diamonds. For example, if 1002 gives 600 and 1005 gives 3000 and both qualify, it
        /// returns 1002. It also stores the result in rechargeId.
        /// </summary>
        public uint getRechageId
        {
            get
            {
                uint minId = 1001;
                uint maxId = 1008;

                var list = Config_t_Recharge.Singleton.Array.Where((Item_t_Recharge c) => { return c.f_RechargeDiamonds >= chargeInfo.needGemCount && c.f_GsType == 1; }).ToList();
                if (list.Count > 0)
                {
                    list = list.Where((Item_t_Recharge c) => { return (c.f_ID >= minId && c.f_ID <= maxId); }).ToList();
                    if (list.Count == 0)
                    {
                        list = Config_t_Recharge.Singleton.Array.Where((Item_t_Recharge c) => { return c.f_ID == maxId; }).ToList();
                    }
                    var min = list.Min(
                 (Item_t_Recharge c2) => { return c2.f_RechargeDiamonds; });
                    var m = list.FirstOrDefault(
                        (Item_t_Recharge c) => { return c.f_RechargeDiamonds == min; });
                    if (m != null)
                    {
                        rechargeId = m.f_ID;
                        return rechargeId;
                    }
                }
                //没有满足条件的
                else
                {
                    var m = Config_t_Recharge.Singleton.Array.Where((Item_t_Recharge c) => { return c.f_ID == maxId; }).FirstOrDefault();
                    rechargeId = m.f_ID;
                    return rechargeId;
                }
                return 0;
            }
        }

        private void ClickCharge(UnityEngine.GameObject go)
        {
            // The tier is chosen again at click time, using the same chargeInfo as on show.
            rechargeId = this.getRechageId;
            if (rechargeId != 0)
            {
                CSingleton<ClientVIP>.Singleton.Charge(rechargeId);
            }
            else
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("未找到合适充值档位"));
            }
            Close();
        }

        private void ClickOther(UnityEngine.GameObject go)
        {
            UI_VIPWnd.Create(UI_VIPWnd.Widget.Recharge);
            Close();
        }

        private void ClickCancel(UnityEngine.GameObject go)
        {
            Close();
        }

        void OnDestroy()
        {
        }
    }
}

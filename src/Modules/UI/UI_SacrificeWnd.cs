/*
 * Runs the offering window, where items are spent on the guardian god's exp. Showing it loads
 * three background textures, seeds two exp bars from the current group's god data, and passes this
 * window to each SacrificeItemCtrl. Those items call SendMsgAddGodExp. The reply either shows an
 * error tip or calls SacrificeRes on every item. While listeners are registered, exp push
 * notifications refresh both bars.
 */
using Common;
using ClientData;
using UnityEngine;
using JallaRa;
using JallaRa.Network;
using JallaRa.Network.Utility;
using Common.Messenger;

namespace Modules.UI
{
    // 供奉界面
    public sealed class UI_SacrificeWnd : UI_GuardianAngleParentWnd
    {
        #region inspector
        [SerializeField]
        private UILabel tipsLbl;
        [SerializeField]
        private UITexture texBg_01;
        [SerializeField]
        private UITexture texBg_02;
        [SerializeField]
        private UITexture texBg_03;
        [SerializeField]
        private BossExpCtrl expRinglike;        // 境界叠加式经验条
        [SerializeField]
        private BossExpCtrl expStrip;           // 持续进度式经验条
        [SerializeField]
        private SacrificeItemCtrl[] sacrificeItemArray;
        #endregion
        /// <summary>
        /// There is one loader per background texture. Each is created on first ShowBg, then
        /// destroyed and nulled on hide.
        /// </summary>
        private MainImageAssetItem assetItem_01;
        private MainImageAssetItem assetItem_02;
        private MainImageAssetItem assetItem_03;

        protected override UIFlag UIFlag { get { return UIFlag.ui_sacrifice; } }

        public override void RegisterMessage()
        {
            base.RegisterMessage();

            Messenger<GameMsg_S2C_God_AddExpRes>.AddListener("AddGodExpRes", SendMsgAddGodExpRes);
            Messenger<uint, uint, ushort>.AddListener("NotifyRefresnGodExpAndLevel", this.OnRefreshBossExp);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();

            Messenger<GameMsg_S2C_God_AddExpRes>.RemoveListener("AddGodExpRes", SendMsgAddGodExpRes);
            Messenger<uint, uint, ushort>.RemoveListener("NotifyRefresnGodExpAndLevel", this.OnRefreshBossExp);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            this.ShowBg();
            this.ShowInfo();

            SafeArea.AddComponent(this.transform.Find("Panel/AchorTL"), ESafeArea.Left);
            SafeArea.AddComponent(this.transform.Find("Panel/AchorR"), ESafeArea.Right);
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Each texture is detached before its loader is destroyed. The field is nulled so the
            // next show builds a new loader.
            if(null != assetItem_01)
            {
                this.texBg_01.mainTexture = null;
                assetItem_01.Destroy();
                assetItem_01 = null;
            }
            if (null != assetItem_02)
            {
                this.texBg_02.mainTexture = null;
                assetItem_02.Destroy();
                assetItem_02 = null;
            }
            if (null != assetItem_03)
            {
                this.texBg_03.mainTexture = null;
                assetItem_03.Destroy();
                assetItem_03 = null;
            }
        }

        private void ShowBg()
        {
            // The tip text goes through Localization.Get and carries NGUI colour tags around its
            // first part.
            this.tipsLbl.text = Localization.Get("[FF0000]长按[-]可持续供奉");
            if (null == this.assetItem_01)
            {
                this.assetItem_01 = new MainImageAssetItem("UI_BG/", "GuardianAngle_1");
            }
            if (null == this.assetItem_02)
            {
                this.assetItem_02 = new MainImageAssetItem("UI_BG/", "GuardianAngle_2");
            }
            if (null == this.assetItem_03)
            {
                this.assetItem_03 = new MainImageAssetItem("UI_BG/", "GuardianAngle_3");
            }

            // The three loads are independent. Each callback assigns only its own texture, in
            // whatever order the loads finish.
            this.assetItem_01.Load(() =>
            {
                this.texBg_01.mainTexture = this.assetItem_01.TexObject;
            });
            this.assetItem_02.Load(() =>
            {
                this.texBg_02.mainTexture = this.assetItem_02.TexObject;
            });
            this.assetItem_03.Load(() =>
            {
                this.texBg_03.mainTexture = this.assetItem_03.TexObject;
            });
        }

        public void ShowInfo()
        {
            // Seeds both bars from the cached group info, so they show the current god id, exp and
            // level before any push arrives.
            this.OnRefreshBossExp(CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodId,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodExp,
                CSingleton<ClientDanceRegiment>.Singleton.CurrDanceGroupInfo.BaseInfo.m_nGodLv);

            if (null != this.sacrificeItemArray)
            {
                for (int i = 0, length = this.sacrificeItemArray.Length; i < length; ++i)
                {
                    // Items receive this window so they can call SendMsgAddGodExp on it.
                    this.sacrificeItemArray[i].ShowInfo(this);
                }
            }
        }

        public void OnRefreshBossExp(uint godId, uint exp, ushort level)
        {
            // Both bars receive the same id, exp and level.
            this.expRinglike.OnRefreshInfo(godId, exp, level);

            this.expStrip.OnRefreshInfo(godId, exp, level);
        }

        public void SendMsgAddGodExp(uint itemId, byte count)
        {
            // count is a byte, so one request carries at most 255 items.
            GameMsg_C2S_God_AddExp godExp = new GameMsg_C2S_God_AddExp();
            godExp.itemId = itemId;
            godExp.itemCount = count;
            JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceRegiment>.Singleton.SendMsgAddGodExp(godExp);

            // The wait indicator stays up until SendMsgAddGodExpRes hides it.
            UIMessageMgr.ShowMsgWait();
        }

        private void SendMsgAddGodExpRes(GameMsg_S2C_God_AddExpRes res)
        {
            // A non-zero code shows a tip looked up by the code's text. A null reply or code 0
            // takes the success branch and notifies each item.
            if (null != res && !res.m_nMsgCode.Equals(0u))
            {
                UIMessageMgr.ShowMessageTipsById(res.m_nMsgCode.ToString());
            }
            else
            {
                if (null != sacrificeItemArray)
                {
                    for (int i = 0, length = sacrificeItemArray.Length; i < length; ++i)
                    {
                        sacrificeItemArray[i].SacrificeRes();
                    }
                }
            }

            // Hidden on both branches, so a failed request does not leave the wait indicator
            // showing.
            UIMessageMgr.ShowMsgWait(false);
        }
    }
}

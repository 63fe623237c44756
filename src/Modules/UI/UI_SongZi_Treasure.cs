/*
 * Runs the main treasure activity window, with its key count, clear countdown, five best
 * magnifications and rebate purchase. OnShowWnd asks the server for collection info and lays
 * currency icons over the description text. The reply, InitInfo, sets the keys and the clear time,
 * fills the five magnification buttons sorted from highest to lowest, and starts a one-second
 * countdown. Results drawn in the open window add new values to the same sorted list. Picking a
 * button shows its rebate; buying sends the chosen magnification; a clear message sets all buttons
 * back to 100. OnHideWnd stops the countdown.
 */
using ClientData;
using Common;
using Common.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    public class UI_SongZi_Treasure : UIWndBase, UI_Cell_SongZITreaSure_Item.IHandler
    {
        [SerializeField]
        GameObject m_BtnHide;
        [SerializeField]
        public UILabel lblContent;
        [SerializeField]
        public UILabel lblClearTimes;
        [SerializeField]
        UITextureEx Bg;
        [SerializeField]
        UITextureEx Bg_Songzi;
        [SerializeField]
        UITextureEx Bg_Title;
        [SerializeField]
        GameObject m_Btn_Lottery;
        [SerializeField]
        GameObject m_Btn_BuyGem;
        [SerializeField]
        UILabel m_KeyCount;
        [SerializeField]
        UILabel m_BuyGemDoubled;
        [SerializeField]
        UILabel m_CanGetGemCount;
        [SerializeField]
        GameObject m_Btn_Obj;
        [SerializeField]
        UIGrid m_Btn_Grid;
		[SerializeField]
		UIScrollView m_Btn_Scroll;
        /// <summary>
        /// Added to the computed glyph positions to place the two currency icons.
        /// </summary>
        public Vector2 offsetPos1 = new Vector2(20, 4);
        public Vector2 offsetPos2 = new Vector2(10, 4);
        public UISprite spCurrency1;
        public UISprite spCurrency2;
        List<UI_Cell_SongZITreaSure_Item> itemList = new List<UI_Cell_SongZITreaSure_Item>();

        private UI_SpiritWhellFortune whellWnd;

        uint needPrices;
        ClientData.MallCurrencyType currencyType;

        /// <summary>
        /// Server clear time, compared with server time each second; 0 skips the countdown text.
        /// </summary>
        uint leftTimeing;
        byte haveKeyCount;

        /// <summary>
        /// Magnifications in hundredths, kept sorted from high to low; the button at position i
        /// shows entry i.
        /// </summary>
        List< uint > listTimes;
        /// <summary>
        /// Set when a button is picked and sent by the buy button.
        /// </summary>
        uint curSelectTimes;
        StringBuilder builder = new StringBuilder();
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnHide).onClick = OnClickHide;
            UIEventListener.Get(m_Btn_Lottery).onClick = OnClickLottery;
            UIEventListener.Get(m_Btn_BuyGem).onClick = OnClickBuyGem;
            Bg.SetMainTexture("Activity/Bg/", "bg_songzi_treasure", true, false, false);
            Bg_Songzi.SetMainTexture("Activity/TextureBg/", "title_songzi_treasure", true, true, false);
            Bg_Title.SetMainTexture("Activity/TextureBg/", "songzi_treasure_info", true, true, false);

           
        }

        public static bool CreateUI()
        {
            UIManager.ShowUISync(UIFlag.ui_songzi_treasure);
            return true;
        }

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_songzi_treasure;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
			// The reply comes back through Str_GetPinenutsCollectionInfoRes to InitInfo.
			CSingleton<ClientActivity>.Singleton.SendMsgGetPinenutsCollectionInfo();
            ShowContentInfo();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetPinenutsCollectionInfoRes>.AddListener("Str_GetPinenutsCollectionInfoRes", InitInfo);
            Messenger<uint, byte>.AddListener("Str_ShowSongZiTreasureStrMagnification", ResetLeftButton);
            Messenger<bool>.AddListener("Str_ShowSongZiTreasureSureCharge", SureCharge);
            Messenger<bool>.AddListener("Str_ClearSongZiMag", ClearAllButtonInfo);
            Messenger<EADType>.AddListener("Str_ActivityADRes", ActivityADRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetPinenutsCollectionInfoRes>.RemoveListener("Str_GetPinenutsCollectionInfoRes", InitInfo);
            Messenger<uint, byte>.RemoveListener("Str_ShowSongZiTreasureStrMagnification", ResetLeftButton);
            Messenger<bool>.RemoveListener("Str_ShowSongZiTreasureSureCharge", SureCharge);
            Messenger<bool>.RemoveListener("Str_ClearSongZiMag", ClearAllButtonInfo);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ActivityADRes);
        }

        void ClearAllButtonInfo(bool arg1)
        {
            // A new empty list, so later draws start a fresh ranking.
            listTimes = new List<uint>();
            ClearAllTimes();
        }
        void ClearAllTimes()
        {

            for (int i = 0; i < itemList.Count; i++)
            {
                // 100 is the value the divide-by-100 formatting shows as 1.
                itemList[i].Show(this, 100, i);

            }
           
        }

        void SureCharge(bool arg1)
        {
            if (arg1)
            {
                // The recharge item comes from the first rebate config row.
                uint chargeId = Config_t_rebate_config.Singleton.Array[0].f_RechargeID;
                CSingleton<ClientData.ClientVIP>.Singleton.Charge(chargeId);
            }
        }

        /// <summary>
        /// The key label updates on every draw, but a value already in the list is dropped.
        /// Otherwise it is added, the list is re-sorted, and the buttons are refilled. Example: the
        /// list is {300, 200} and 250 arrives, giving {300, 250, 200}; buttons 0 to 2 show those
        /// values and buttons 3 and 4 show 100.
        /// </summary>
        void ResetLeftButton(uint arg1, byte keycount)
        {
            haveKeyCount = keycount;
            m_KeyCount.text = keycount.ToString();
            if (listTimes.Contains(arg1))
            {
                return;
            }
            listTimes.Add(arg1);
            // Comparing u1 to u rather than u to u1 reverses the order, giving highest first.
            listTimes.Sort((u, u1) => { return u1.CompareTo(u); });
            for (int i = 0; i < itemList.Count; ++i)
            {
                itemList[i].Show(this, i < listTimes.Count ? listTimes[i] : 100, i);
            }
        }

        /// <summary>
        /// Shows the chosen multiplier and the diamonds it would give. Example: CurTimes 150 gives
        /// 1.5, and a recharge of 65 diamonds gives Ceiling(97.5) = 98. Only the clicked button is
        /// then marked as selected.
        /// </summary>
        public void OnClickSelf(UI_Cell_SongZITreaSure_Item w)
        {
            curSelectTimes = w.CurTimes;

            uint chargeId = Config_t_rebate_config.Singleton.Array[0].f_RechargeID;
            // Finds the recharge row whose id matches the rebate config's recharge id.
            Item_t_Recharge needInfo = Config_t_Recharge.Singleton.Array.FirstOrDefault((c) => { return c.f_ID == chargeId; });
            double times = System.Math.Round(w.CurTimes / 100.0, 2);
            string str = Localization.Get("返利{0}倍");
            m_BuyGemDoubled.text = string.Format(str, times.ToString());
            m_CanGetGemCount.text = Math.Ceiling(times * needInfo.f_RechargeDiamonds).ToString();
            if (w != null)
            {
                for (int i = 0; i < itemList.Count; i++)
                {
                    // Only the clicked button gets true.
                    bool flag = w == itemList[i];
                    itemList[i].Reset(flag);
                }

            }
        }

        void OnClickLottery(GameObject go)
        {
            // Opens the box window over this one and passes the key count as ExData, which the
            // other window unboxes as a byte.
            UIManager.ShowUISync(UIFlag.ui_songzi_treasure, UIFlag.ui_songzi_treasure_open, UIFlag.none, false, haveKeyCount);
        }

        void OnClickBuyGem(GameObject go)
        {
            CSingleton<ClientActivity>.Singleton.SendMsgGetRebateMagChange(curSelectTimes);
        }

        void ActivityADRes(EADType type)
        {
            if (type == ClientData.EADType.EADType_PinenutsCollect)
            {
                AdDataInfo Info = CSingleton<ClientData.ClientActivity>.Singleton.GetAdInfo(type);
                // Adds the count of the first reward in the ad config, cast to byte.
                haveKeyCount += (byte)Info.m_AdConfig.m_listRewardMale[0].m_nCount;
                m_KeyCount.text = haveKeyCount.ToString();
            }
        }

        void InitInfo(GameMsg_S2C_GetPinenutsCollectionInfoRes res)
        {
            haveKeyCount = res.m_nCount;
            m_KeyCount.text = haveKeyCount.ToString();
            leftTimeing = res.m_nTime;
            InitLeftButtons(res);
            // Runs InitLeftTime right away and then every second until OnHideWnd cancels it.
            InvokeRepeating("InitLeftTime", 0, 1);
        }

        void InitLeftTime()
        {
            if (leftTimeing == 0)
            {
                return;
            }
            // Seconds left: both times go through CommonFunc's integer form and are subtracted,
            // and GetTime reads the result as seconds.
            int timing = (int)CommonFunc.ConvertDateTimeInt(CommonFunc.ConvertIntDateTime(leftTimeing)) - (int)CommonFunc.ConvertDateTimeInt(CSingleton<ClientPlayer>.Singleton.CurDtServerTime);
            string path = Localization.Get("清空倒计时：{0}");
            lblClearTimes.text = string.Format(path, GetTime(timing));
        }
        /// <summary>
        /// Formats seconds as hh:mm:ss, for example 3725 becomes 01:02:05. Hours are not capped, so
        /// 90000 becomes 25:00:00.
        /// </summary>
        string GetTime(int time)
        {
            // Empties the shared builder before reuse.
            builder.Remove(0, builder.Length);
            builder.Append(string.Format("{0:D2}:", time / 3600));
            time %= 3600;
            builder.Append(string.Format("{0:D2}:", time / 60));
            time %= 60;
            builder.Append(string.Format("{0:D2}", time));
            return builder.ToString();
         }
        void InitLeftButtons(GameMsg_S2C_GetPinenutsCollectionInfoRes res)
        {
            // Takes the server's list itself and sorts it in place, high to low.
            listTimes = res.m_listStrMagnification;
            listTimes.Sort((u, u1) => { return u1.CompareTo(u); });
            int target = 0;
            // Builds or reuses five buttons and reads listTimes for each index, so the server list
            // needs at least five entries.
            for (int i = 0; i < 5; i++)
            {
                UI_Cell_SongZITreaSure_Item item;
                if (itemList.Count < target + 1)
                {
                    item = GameObject.Instantiate(m_Btn_Obj.gameObject, m_Btn_Grid.transform).GetComponent<UI_Cell_SongZITreaSure_Item>();
                    item.gameObject.SetActive(true);
                    itemList.Add(item);
                }
                else
                {
                    item = itemList[target];
                }
                item.gameObject.name = target.ToString();
                item.Show(this,listTimes[i],target);
               ++target;
            }
            m_Btn_Grid.GetComponent<UIGrid>().Reposition();
        }

        void ShowContentInfo()
        {
            // Each #### marks where a currency icon is laid over the text.
            string s = Localization.Get("查看完整广告可获得####，使用####可以抽取倍率，[FFB840FF]钥匙每天最多可获取20个。[-]最多可保存5个不重复的最高爆率，使用倍率充值后所有倍率记录将消失。");
            s = string.Format(s, needPrices);
            spCurrency1.spriteName = "btn_key";
            spCurrency2.spriteName = "btn_key";
            string symbol = "    ";
            // The first and last placeholders' indices are taken before the replace; four spaces match four
            // characters, so later indices do not shift.
            int index0 = s.IndexOf("####");
            int index1 = s.LastIndexOf("####");
            s = s.Replace("####", symbol);
            lblContent.text = s;
            // UpdateNGUIText prepares NGUI's print state from the label, so the character
            // positions below match the rendered label. ApplyOffset moves them into the label's
            // local space.
            string processStr = this.lblContent.processedText;
            this.lblContent.UpdateNGUIText();
            NGUIText.PrintExactCharacterPositions(processStr, mTempVerts, mTempIndices);
            this.lblContent.ApplyOffset(mTempVerts, 0);
            Vector2 pos;
            Vector2 pos0;
            // Turns each string index into its position in the printed index buffer, since the
            // printed text can hold fewer glyphs than the string, for example where color tags are
            // removed.
            for (int i = 0; i < mTempIndices.buffer.Length; i++)
            {
                if (mTempIndices.buffer[i] == index0)
                {
                    index0 = i;
                    break;
                }
            }
            for (int i = 0; i < mTempIndices.buffer.Length; i++)
            {
                if (mTempIndices.buffer[i] == index1)
                {
                    index1 = i;
                    break;
                }
            }
            // Vertices come in pairs per glyph, so index*2-2 and index*2-1 belong to the glyph
            // just before the placeholder. Its second vertex gives x, and the mean of the two
            // gives the vertical middle.
            pos.x = mTempVerts[index1 * 2 - 1].x;
            pos.y = (mTempVerts[index1 * 2 - 2].y + mTempVerts[index1 * 2 - 1].y) * 0.5f;
            pos0.x = mTempVerts[index0 * 2 - 1].x;
            pos0.y = (mTempVerts[index0 * 2 - 2].y + mTempVerts[index0 * 2 - 1].y) * 0.5f;
            // Each icon sits on its own placeholder, with its own offset.
            spCurrency1.cachedTransform.localPosition = pos0 + offsetPos1;
            spCurrency2.cachedTransform.localPosition = pos + offsetPos2;
            // The buffers are static and shared, so they are emptied after each use.
            mTempVerts.Clear();
            mTempIndices.Clear();

        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Stops the repeating countdown started by InitInfo.
            if (IsInvoking("InitLeftTime"))
            {
                CancelInvoke("InitLeftTime");
            }
        }

        void OnClickHide(GameObject go)
        {
            UIManager.HideUIWnd(UIID);
        }
        static BetterList<Vector3> mTempVerts = new BetterList<Vector3>();
        static BetterList<int> mTempIndices = new BetterList<int>();
    }
}

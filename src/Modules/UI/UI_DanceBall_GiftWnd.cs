/*
 * Shows dance-ball gift rewards, each unlocked by a point threshold, and sends claim requests.
 * Init reads party data from ClientDanceBall, fills the title, score and end date, colours the
 * claim button by whether any gift can be claimed, creates the wrap-content cells once, and sets
 * the item range. OnInitializeItem fills each pooled cell with its config row. After the show
 * animation, IEMonoStartEnd waits until the scroll bar leaves 1, then RefreshSlider scrolls toward
 * the first unclaimed gift. Claims go out through OnClickGet for every eligible gift, or through
 * SendMsgGift for one. Each reward response reruns Init.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;

namespace Modules.UI
{

    public class UI_DanceBall_GiftWnd : UI_AutoSortDepthWnd
    {
        #region 布局
        [SerializeField]
        UITextureEx texBg;
        [SerializeField]
        UITextureEx texBg2;
        [SerializeField]
        UITextureEx texContent;
        [SerializeField]
        UITextureEx texScore;
        [SerializeField]
        UITextureEx texTitle;
        [SerializeField]
        GameObject btnClose;
        [SerializeField]
        UISprite btnGet;
        [SerializeField]
        UILabel lblTitle;
        [SerializeField]
        UILabel lblScore;
        [SerializeField]
        UILabel lblTime;
        [SerializeField]
        UIWrapContentHelper contentHelper;
        [SerializeField]
        GameObject cellPrefab;
        [SerializeField]
        UIScrollView scrollView;

        [SerializeField]
        UILabel lbl_receiveBtn;
        #endregion

        //-----------------------------------------------------------------------------------------
        public static void CreateWnd()
        {
            UIManager.ShowUISync(UIFlag.ui_dance_ball, UIFlag.ui_dance_ball_gift, UIFlag.none, false);
        }

        //-----------------------------------------------------------------------------------------
        #region 数据
        List<UI_Cell_DanceBall_Gift> listGifts = new List<UI_Cell_DanceBall_Gift>();    //界面对象列表
        /// <summary>
        /// Party data from ClientDanceBall; m_nGiftIDs holds reward IDs already claimed and
        /// m_nScore the current points.
        /// </summary>
        DancePartyRoleInfo party;
        List<Item_t_ball_gift> configGifts = new List<Item_t_ball_gift>(); //配置表中的当前有效全部数据
        int nowConfigCount;
        bool isBoy;
        uint curScore;
        /// <summary>
        /// Set true on show and on each reward response, and passed to every cell's Show.
        /// </summary>
        bool isResetPanel;

        /// <summary>
        /// Outline colours for the claim label: orange when something can be claimed, grey
        /// otherwise.
        /// </summary>
        Color32 orange=new Color32(183, 119, 30, 255);
        Color32 grey=new Color32(111, 111, 111, 255);
        #endregion
        //-----------------------------------------------------------------------------------------
        #region 引导

        #endregion
        //-----------------------------------------------------------------------------------------
        protected override Modules.UI.UIFlag UIFlag
        {
            get
            {
                return Modules.UI.UIFlag.ui_dance_ball_gift;
            }
        }
        //-----------------------------------------------------------------------------------------
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            // Listeners are bound once in awake; contentHelper calls OnInitializeItem whenever a
            // pooled cell needs new data.
            UIEventListener.Get(btnClose).onClick=OnClickClose;
            UIEventListener.Get(btnGet.gameObject).onClick = OnClickGet;
            contentHelper.onInitItem = OnInitializeItem;

            // Children are found by path, so renaming them in the prefab breaks these safe-area
            // anchors.
            SafeArea.AddComponent(transform.Find("Panel/BtnClose"), ESafeArea.Left);
            SafeArea.AddComponent(transform.Find("Panel/panel/BtnGet"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel/Score"), ESafeArea.Right);
            SafeArea.AddComponent(transform.Find("Panel/TopLeft"), ESafeArea.Left, null, false, ESafeAreaOffset.All);
        }

        //-----------------------------------------------------------------------------------------
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Common.Messenger.Messenger<GameMsg_S2C_DanceParty_GiftRewardRes>.AddListener("str_CallDancePartyGiftRewardRes", OnGiftRewardRes);
        }

        //-----------------------------------------------------------------------------------------
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Common.Messenger.Messenger<GameMsg_S2C_DanceParty_GiftRewardRes>.RemoveListener("str_CallDancePartyGiftRewardRes", OnGiftRewardRes);
        }

        //-----------------------------------------------------------------------------------------
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            texBg.SetMainTexture("DanceBall/", "bg_dance_ball_gift", true);
            texBg2.SetMainTexture("DanceBall/", "bg_dance_ball_gift_bottom", true);
            texContent.SetMainTexture("DanceBall/", "dance_ball_gift_title", true,true);
            texScore.SetMainTexture("DanceBall/", "bg_dance_ball_score", true);
            texTitle.SetMainTexture("DanceBall/", "bg_dance_ball_gift_title", true);
            isResetPanel = true;
            Init();
        }
        //-----------------------------------------------------------------------------------------
        //播放完后续动画后,执行的方法
        public override void OnReadShow()
        {
            base.OnReadShow();
            StartCoroutine(IEMonoStartEnd());
        }

        //-----------------------------------------------------------------------------------------
        IEnumerator IEMonoStartEnd()
        {
            //重置完成前,白屏存在,每帧让出;动画必须之前重置,重置最后一个动画会闪
            while(contentHelper.ScrollBarValue==1)
            {
                yield return null;
            }
            
            // After this flag is set, any later Init refreshes the slider immediately instead of
            // waiting for the show animation.
            isSliderStart=true;
            RefreshSlider();
        }

        //-----------------------------------------------------------------------------------------
        bool isSliderStart;
        float slider;
        private void Init()
        {
            party = CSingleton<ClientDanceBall>.Singleton.m_party;
            lblTitle.text = Config_t_ball_constant.Singleton.Array[0].f_GiftSlogan;
            curScore = party.m_nScore;
            lblScore.text = curScore.ToString();

            configGifts = Config_t_ball_gift.Singleton.GetCurGifts();
            nowConfigCount = configGifts.Count;

            if (nowConfigCount == 0)
            {
                Debug.LogError("dance ball gift data count error!");
            }
            // With nothing claimed and the score below the first gift's points, the button is
            // dimmed without a scan. Otherwise GetGiftIDs decides, white and orange when at least
            // one gift is eligible.
            if (party.m_nGiftIDs.Count == 0 && nowConfigCount > 0 && curScore < configGifts[0].f_Point)
            {
                btnGet.color = Color.black;
                lbl_receiveBtn.effectColor = grey;
            }
            else
            {
                var ids = GetGiftIDs();
                btnGet.color = ids.Count > 0 ? Color.white : Color.black;
                lbl_receiveBtn.effectColor = ids.Count > 0 ? orange : grey;
            }
            isBoy = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy;
            if (configGifts.Count > 0)
            {
                // Parses the first gift's end time string with DateTime.Parse and shows it as
                // year.month.day.
                lblTime.text = System.DateTime.Parse(configGifts[0].f_RewardEndTIme).ToString("yyyy.MM.dd");
            }

            // Cells are instantiated only once, so listGifts does not gain duplicates when Init
            // reruns after a reward response.
            if (!contentHelper.WasInitPrefab)
            {
                var go = contentHelper.PrepareCell(cellPrefab);
                for (int i = 0, len = go.Count; i < len; i++)
                {
                    UI_Cell_DanceBall_Gift gift = go[i].GetComponent<UI_Cell_DanceBall_Gift>();
                    listGifts.Add(gift);
                }
            }
            contentHelper.SetItemRange(nowConfigCount);
            contentHelper.SetScrollBarIsShow(true);
            contentHelper.ResetPanelAndClildPos();

            if(isSliderStart)
            {
                RefreshSlider();
            }
        }

        //-----------------------------------------------------------------------------------------
        private void RefreshSlider()
        {
            float v = 0;

            for (int i = 0, len = configGifts.Count; i < len; i++)
            {
                var id = configGifts[i].f_RewardID;

                if (!party.m_nGiftIDs.Contains(id))
                {
                    // Targets the first unclaimed gift: 0 if it is the first, else i / len * 2 +
                    // 0.08. With 10 gifts and i = 3, that is 0.3 * 2 + 0.08 = 0.68. If every gift
                    // is claimed, v stays 0.
                    v = i == 0 ? i : (float)i / len * 2 + 0.08f;
                    break;
                }
            }
            // A value equal to the last one is nudged by 0.0001, so each call passes a value that
            // differs from the previous one.
            slider=v.CompareTo(slider) == 0 ? slider + 0.0001f : v;
            contentHelper.SetScrollBarValue(slider);
        }

        //-----------------------------------------------------------------------------------------
        private List<uint> GetGiftIDs()
        {
            List<uint> ids = new List<uint>();
            for (int i = 0, len = configGifts.Count; i < len; i++)
            {
                var _i = configGifts[i];
                // A gift is eligible when it is not yet claimed and the current score reaches its
                // point threshold.
                if (!party.m_nGiftIDs.Contains(_i.f_RewardID) && curScore >= _i.f_Point)
                {
                    ids.Add(_i.f_RewardID);
                }
            }
            return ids;
        }

        //-----------------------------------------------------------------------------------------
        private void OnInitializeItem(GameObject go, int wrapIndex, int minIndex, int maxIndex)
        {
            // wrapIndex selects the pooled cell and minIndex the config row; rows past the config
            // count hide the cell, and minIndex 0 marks the first row.
            if (nowConfigCount > minIndex)
            {
                listGifts[wrapIndex].Show(minIndex == 0, configGifts[minIndex], curScore, party.m_nGiftIDs, isBoy, isResetPanel, this);
            }
            else
            {
                listGifts[wrapIndex].Hide();
            }
        }
        //-----------------------------------------------------------------------------------------
        public override void OnHideWnd()
        {
            base.OnHideWnd();
        }
        #region 事件处理
        //-----------------------------------------------------------------------------------------
        //单条领取返回前,防止点击,领取指定奖励ID
        public void SendMsgGift(uint giftIds)
        {
            // Sends only if the ID is currently eligible, as a one-item list.
            if (GetGiftIDs().Contains(giftIds))
            {
                List<uint> id = new List<uint>();
                id.Add(giftIds);
                CSingleton<ClientDanceBall>.Singleton.SendMsgGiftReward(id);
            }
        }

        //-----------------------------------------------------------------------------------------
        private void OnClickClose(GameObject go)
        {
            this.Close();
        }

        //-----------------------------------------------------------------------------------------
        private void OnClickGet(GameObject go)
        {
            List<uint> ids = GetGiftIDs();
            if (ids.Count > 0)
            {
                CSingleton<ClientDanceBall>.Singleton.SendMsgGiftReward(ids);
            }
            else
            {
                // With no eligible gift, a tip is shown instead of a request.
                UIMessageMgr.ShowMessageTips(Localization.Get("当前没有奖励可领取"));
            }
        }
        #endregion

        //-----------------------------------------------------------------------------------------
        void OnGiftRewardRes(GameMsg_S2C_DanceParty_GiftRewardRes msg)
        {
            // Rebuilds the whole panel from the party data held by ClientDanceBall.
            isResetPanel = true;
            Init();
        }
    }
}

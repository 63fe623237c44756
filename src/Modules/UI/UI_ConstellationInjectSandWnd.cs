/*
 * Lets the player inject owned gold star sand into one constellation star. On show, it reads the
 * star ID and a clickable flag, counts the owned sand, fills the name, counter and fill sprite,
 * lists the light rewards for the player's sex and captures a blurred screenshot as background. A
 * tap adds one unit and sends it at once; holding the button adds units at shrinking intervals in
 * Update and sends the total on release. A server result clears the pending count and re-reads
 * holdings; once the star is finished, the reward window is shown and this window closes after
 * that one does.
 */
using ClientData;
using Common;
using Common.Messenger;
using UnityEngine;
using System.Collections;
using JallaRa;
using JallaRa.Network.Utility;
using System.Collections.Generic;

namespace Modules.UI
{
    public class UI_ConstellationInjectSandWnd : UIWndBase
    {
        [SerializeField] private GameObject m_SpGold;
        [SerializeField] private BackAndForthWindow m_animWindow;
        [SerializeField] private GameObject m_BtnClose;
        [SerializeField] private GameObject m_BtnInject;
        [SerializeField] private UITexture m_TxBG;
        [SerializeField] private UILabel m_LabelName;
        [SerializeField] private UILabel m_LabelStarCount;
        [SerializeField] private UILabel m_LabelInjectCount;
        [SerializeField] private UISprite m_SpriteStar;
        [SerializeField] private UIGrid m_grid;
        [SerializeField] private UIScrollView m_scrollView;
        [SerializeField]
        private UI_AdWnd m_ADWnd;

        /// <summary>
        /// Owned gold star sand, read on show and after each server result.
        /// </summary>
        uint m_GoldStarSandCount;
        ClientStarData m_StarData;
        Content m_content;
        /// <summary>
        /// Units added but not yet sent; they are shown as taken from the owned count and added to
        /// the star's progress.
        /// </summary>
        uint m_InjectStarCount;
        /// <summary>
        /// Seconds between increments while the button is held; starts at 0.8 on each press.
        /// </summary>
        float timeOfAdd = 0.8f;
        /// <summary>
        /// Cleared when a release sends a batch, so the click that follows the same release injects
        /// nothing more; set again on the next press.
        /// </summary>
        bool isOnClick = true;                      //禁止连续注入星辰

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_constellation_inject_sand;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_BtnClose).onClick = OnClickBtnClose;
            UIEventListener.Get(m_BtnInject).onClick = OnClickBtnInject;
            UIEventListener.Get(m_BtnInject).onPress = OnPressBtnInject;
            UIEventListener.Get(m_SpGold).onClick = OnClickGold;
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_StarSign_InjectSandRes>.AddListener("OnInjectStarSandRes", OnInjectStarSandRes);
            Messenger<EADType>.AddListener("Str_ActivityADRes", OnActivityADRes);
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_StarSign_InjectSandRes>.RemoveListener("OnInjectStarSandRes", OnInjectStarSandRes);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", OnActivityADRes);
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            // Unboxing cast: ExData must hold a Content; it is read before base.OnShowWnd runs.
            m_content = (Content)wndData.ExData;
            base.OnShowWnd(wndData);

            m_GoldStarSandCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldStar));

            uint starID = m_content.StarID;
            m_StarData = CSingleton<ClientStarSign>.Singleton.GetStarData(starID);

            m_LabelName.text = m_StarData.Config.f_StarName;
            RefreshLabel();

            // Male and female roles read different reward strings from the star config.
            List<GameHelper.RewardItem> reward = GameHelper.ParseRewards(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? m_StarData.Config.f_LightRewardM : m_StarData.Config.f_LightRewardF);
            for (int i = 0; i < reward.Count; i++)
            {
                var item = GoodsItemCtrl.Create(m_grid.gameObject);
                item.Show(reward[i], false, false, true);
                item.AddScrollView(m_scrollView);
            }
            m_grid.Reposition();

            UICoroutine.uiCoroutine.StartCoroutine(LoadBlurBG());

            //按钮点击状态
            m_BtnInject.GetComponent<UISprite>().color = m_content.CanClick ? Color.white : Color.black;
            m_BtnInject.GetComponent<BoxCollider>().enabled = m_content.CanClick;
            m_ADWnd.m_CanClickEx = m_content.CanClick;
        }

        private void RefreshLabel()
        {
            // InjectOneStar keeps pending at or below owned, so this unsigned difference does not
            // wrap.
            m_LabelStarCount.text = (m_GoldStarSandCount - m_InjectStarCount).ToString();
            // Example: current 7, pending 3, required 10 gives 10 >= 10, so the whole "10/10" is
            // red; below the goal the count is blue and "/10" red.
            if (m_StarData.CurrentCount + m_InjectStarCount >= m_StarData.Config.f_StarSandNum)
            {
                m_LabelInjectCount.text = string.Format("[ff4040]{0}/{1}", m_StarData.CurrentCount + m_InjectStarCount, m_StarData.Config.f_StarSandNum.ToString());
            }
            else
            {
                m_LabelInjectCount.text = string.Format("[0000CD]{0}[-][ff4040]/{1}[-]", m_StarData.CurrentCount + m_InjectStarCount, m_StarData.Config.f_StarSandNum.ToString());
            }
            // Fill is progress over requirement, for example 7/10 gives 0.7.
            m_SpriteStar.fillAmount = (m_StarData.CurrentCount + m_InjectStarCount) / (float)m_StarData.Config.f_StarSandNum;
        }

        /// <summary>
        /// Turns on the blur, waits until the frame is rendered, captures the layer's camera at
        /// full screen into the background, then turns the blur off; ReadyShow stays false
        /// meanwhile.
        /// </summary>
        IEnumerator LoadBlurBG()
        {
            ReadyShow = false;
            RapidBlurEffect.RenderStart();
            yield return new WaitForEndOfFrame();
            m_TxBG.mainTexture = CommonFunc.CaptureCamera(NGUITools.FindCameraForLayer(gameObject.layer), new Rect(0, 0, Screen.width, Screen.height));
            RapidBlurEffect.RenderEnd();
            ReadyShow = true;
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            m_StarData = null;
            if (m_TxBG.mainTexture != null)
            {
                // The captured texture is destroyed and cleared on every hide.
                Object.Destroy(m_TxBG.mainTexture);
                m_TxBG.mainTexture = null;
            }
        }

        /// <summary>
        /// Adds one pending unit if sand remains and the star would not pass its requirement.
        /// Example: owned 5, pending 5 sets pending to 5 and stops; current 8, required 10, pending
        /// 2 gives 11 &gt; 10, so nothing is added.
        /// </summary>
        private void InjectOneStar()
        {
            if (m_InjectStarCount + 1 > m_GoldStarSandCount)
            {
                m_InjectStarCount = m_GoldStarSandCount;
                return;
            }
            if (m_InjectStarCount + 1 + m_StarData.CurrentCount > m_StarData.Config.f_StarSandNum)
            {
                return;
            }
            m_InjectStarCount++;

            RefreshLabel();

            if (m_InjectStarCount + m_StarData.CurrentCount > m_StarData.Config.f_StarSandNum)
            {
                beginInject = false;
            }
        }

        private void SendInjectMsg(uint count)
        {
            UIMessageMgr.ShowMsgWait(true);
            CSingleton<ClientStarSign>.Singleton.InjectStarSand(m_StarData.ID, count);
        }

        bool beginInject = false;
        float pressTime = 0;
        /// <summary>
        /// While held, the time adds up and each time it reaches the interval the interval halves
        /// and one unit is added: 0.8, 0.4, 0.2, 0.1, 0.05, 0.025, then 0.0125 is raised to 0.02.
        /// </summary>
        private void Update()
        {
            if (beginInject)
            {
                pressTime += Time.deltaTime;
                if (pressTime >= timeOfAdd)
                {
                    timeOfAdd = timeOfAdd * 0.5f;
                    pressTime = 0f;
                    InjectOneStar();
                    if (timeOfAdd < 0.02f)
                    {
                        timeOfAdd = 0.02f;
                    }
                }
            }
        }

        private bool IsEnoughResource()
        {
            if (m_GoldStarSandCount <= 0)
            {
                UIMessageMgr.ShowMessageTips(Localization.Get("EStarSignError_ResourceNotEnough"));
                return false;
            }
            return true;
        }

        /// <summary>
        /// A press resets the timer, interval, pending count and click flag; a release checks for
        /// sand and sends any pending units.
        /// </summary>
        private void OnPressBtnInject(GameObject go, bool isPress)
        {
            beginInject = isPress;
            if (isPress)
            {
                timeOfAdd = 0.8f;
                pressTime = 0f;
                m_InjectStarCount = 0;
                isOnClick = true;
            }
            else
            {
                //判断星辰沙数量不符合要求，则不发送
                if (!IsEnoughResource()) return;

                if (m_InjectStarCount > 0)
                {
                    isOnClick = false;
                    SendInjectMsg(m_InjectStarCount);
                    m_InjectStarCount = 0;
                }
            }
        }

        private void OnClickBtnInject(GameObject go)
        {
            //判断星辰沙数量不符合要求，则不发送
            if (!isOnClick || !IsEnoughResource()) return;

            InjectOneStar();

            if (m_InjectStarCount > 0)
            {
                SendInjectMsg(m_InjectStarCount);
                m_InjectStarCount = 0;
            }
        }

        private void OnClickBtnClose(GameObject go)
        {
            // Plays the hide animation, and Close is set as its completion callback.
            m_animWindow.Hide();
            m_animWindow.OnHide = Close;
        }

        private void OnClickGold(GameObject go)
        {
            UI_ItemInfoWnd.Create(ClientItemData.CreateItem(8));
        }

        private void OnInjectStarSandRes(GameMsg_S2C_StarSign_InjectSandRes msg)
        {
            m_InjectStarCount = 0;
            m_GoldStarSandCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.GoldStar));
            RefreshLabel();

            // The wait indicator is hidden before the result code is checked; a nonzero code shows
            // its localized message and stops.
            UIMessageMgr.ShowMsgWait(false);
            if (msg.m_nMsgCode != 0)
            {
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()));
                return;
            }
            if (msg.m_record.bFinished)
            {
                UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_constellation_inject_sand, msg.m_listRewards);
                // When the reward window closes, the handler broadcasts that the star is full and
                // hides this window.
                Messenger.AddListener("ItemRewardWndClose", OnRewardWndCloseHandle);
            }
        }

        private void OnRewardWndCloseHandle()
        {
            // The handler removes itself first so it runs once per finished star.
            Messenger.RemoveListener("ItemRewardWndClose", OnRewardWndCloseHandle);

            Messenger<uint>.Broadcast("InjectStarSandFull", m_StarData.ID);
            UIManager.HideUIWnd(UIID);
        }

        private void OnActivityADRes(EADType adType)
        {
            // An ad result sends an injection sized by the first male reward entry of the ad's
            // config.
            AdDataInfo info = CSingleton<ClientActivity>.Singleton.GetAdInfo(adType);
            SendInjectMsg(info.m_AdConfig.m_listRewardMale[0].m_nCount);
        }

        /// <summary>
        /// Passed boxed as ExData; the star widget builds it from its star and clickable state.
        /// </summary>
        public struct Content
        {
            public uint StarID;
            public bool CanClick;
        }
    }
}

/*
 * Runs the time-limited gift box popup. Each second, Update refreshes a countdown to the
 * activity's end time and closes the window once that time has passed. While the window is shown,
 * a coroutine keeps shaking the box sprite. Tapping the box only previews the rewards. Claiming
 * starts from a gift-type ad result message: it sends a reward request, and a successful server
 * reply plays the opening effect, shows the reward window and closes the popup.
 */
using UnityEngine;
using JallaRa;
using ClientData;
using System.Collections;
using Common;
using Common.Messenger;

namespace Modules.UI
{
    public class UI_Activity_World_TuanZiGift : UIWndBase
    {
        /// <summary>
        /// The box sprite is both the tap target and the object BoxAnimation shakes, so it needs a
        /// TweenRotation component on the same GameObject.
        /// </summary>
        [SerializeField] GameObject m_Btn_Close;
        [SerializeField] UISprite m_Spr_Box;
        [SerializeField] UITextureEx m_Tex_Bg;
        [SerializeField] UILabel m_Label_TimeTip;

        TweenRotation tweenRotation;
        EffectAssetItem effectAssetItem;
        ActivityADGifit activityADGifitInfo;
        /// <summary>
        /// The box tweens for shakeTime seconds, then rests for waitTime seconds, in each animation
        /// cycle.
        /// </summary>
        float shakeTime = 0.80f;
        float waitTime = 2f;
        /// <summary>
        /// Collects frame time so that ShowTimeTips runs about once a second instead of every
        /// frame.
        /// </summary>
        float timer = 0f;
        /// <summary>
        /// Set only by OpenBox, and it ends the BoxAnimation loop.
        /// </summary>
        bool isOpened = false;
        public static void Create()
        {
            UIManager.ShowUISync(UIFlag.ui_worldupbtn_activity, UIFlag.ui_activity_world_tuanzigift);
        }
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_activity_world_tuanzigift;
        }
        public override void ShowPreUI()
        {
            base.ShowPreUI();
        }
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();
            UIEventListener.Get(m_Btn_Close).onClick = (GameObject x) =>
            { Close(); };
            UIEventListener.Get(m_Spr_Box.gameObject).onClick = OnClickBox;
            tweenRotation = m_Spr_Box.gameObject.GetComponent<TweenRotation>();
            // The activity data is read once at Awake, so later views of the window reuse this
            // same reference. Update does nothing while it is null.
            activityADGifitInfo = JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.ActivityTuanZiGifit;
        }
        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);
            m_Tex_Bg.SetMainTexture("Activity/Bg/", "bg_tuanzigift");
        }
        public override void OnReadShow()
        {
            base.OnReadShow();
            // Starts the shake loop each time the window is shown; the loop ends only when
            // isOpened is set.
            StartCoroutine(BoxAnimation());
        }
        public override void RegisterMessage()
        {
            base.RegisterMessage();
            Messenger<GameMsg_S2C_GetADGiftRewardRes>.AddListener("Str_OnOpenActivityTuanZiGiftReward", OnActivityReward);
            Messenger<EADType>.AddListener("Str_ActivityADRes", ADRewardRes);
        }
        public override void RemoveMessage()
        {
            base.RemoveMessage();
            Messenger<GameMsg_S2C_GetADGiftRewardRes>.RemoveListener("Str_OnOpenActivityTuanZiGiftReward", OnActivityReward);
            Messenger<EADType>.RemoveListener("Str_ActivityADRes", ADRewardRes);
        }
        void Update()
        {
            if (activityADGifitInfo == null)
                return;
            timer += Time.deltaTime;
            // Resets to zero instead of subtracting 1, so the fraction of a second that went past
            // 1 is dropped.
            if (timer >= 1)
            {
                timer = 0;
                ShowTimeTips();
            }
        }
        void ShowTimeTips()
        {
            int severTime = JallaRa.Network.Utility.CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            // Seconds left until the end time. For example, an end time of 10000 against a server
            // time of 6275 gives 3725.
            int sub = (int)activityADGifitInfo.m_nEndTime - severTime;
            if (sub > 0)
            {
                var time = System.TimeSpan.FromSeconds(sub);
                // Hours come from TotalHours, so whole days fold into the hour field. With 3725
                // seconds this shows 1:2:5, and with 90000 seconds it shows 25:0:0. The fields are
                // not zero-padded.
                m_Label_TimeTip.text = string.Format(Localization.Get("团子离开时间：{0}:{1}:{2}"), (int)time.TotalHours, time.Minutes, time.Seconds);
            }
            else
            {
                // At zero or fewer seconds left, a notice is shown and the window closes.
                UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get("活动已失效！"), null, null);
                Close();
            }
        }
        void OnClickBox(GameObject go)
        {
            // Splits the first config row's reward list on '|', dropping empty entries, and uses
            // m_nRewardNum as the index. For example, "101|102|103" with m_nRewardNum 1 picks drop
            // id 102.
            uint rewardId = uint.Parse(Config_t_tuanzigift.Singleton.Array[0].f_RewardID.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries)[activityADGifitInfo.m_nRewardNum]);
            var dropCof = Config_t_drop.Singleton.GetConfig(rewardId);
            var rewards = GameHelper.ParseRewardItems(dropCof.f_ItemId);
            var items = new ClientItemData[rewards.Count];
            for (int i = 0; i < rewards.Count; i++)
            {
                ClientItemData itemData = ClientItemData.CreateItem(rewards[i].m_nItemID, rewards[i].m_nCount);
                items[i] = itemData;
            }
            // Only shows a preview of the reward items. No request is sent from here.
            UI_ItemRewardPreviewWnd.Create(items);
        }
        void OnSendGetReward(uint _id)
        {
            GameMsg_C2S_GetADGiftReward request = new GameMsg_C2S_GetADGiftReward();
            request.m_nGiftAD = _id;
            JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.SendMsg_GetADGiftReward(request);
        }

        #region animation
        IEnumerator BoxAnimation()
        {
            WaitForSeconds wait = new WaitForSeconds(waitTime);
            WaitForSeconds shake = new WaitForSeconds(shakeTime);
            while (!isOpened)
            {
                if (gameObject == null)
                {
                    break;
                }
                tweenRotation.enabled = true;
                yield return shake;
                tweenRotation.enabled = false;
                // Resets the rotation so each rest period starts with the box upright.
                m_Spr_Box.transform.localEulerAngles = Vector3.zero;
                yield return wait;
            }
        }
        IEnumerator OpenBox(GameMsg_S2C_GetADGiftRewardRes res)
        {
            // The empty mask stays on for the two seconds of the effect and is cleared before the
            // reward window opens.
            UIMessageMgr.ShowMsgEmptyMask(true);
            isOpened = true;
            m_Spr_Box.gameObject.SetActive(false);
            if (effectAssetItem != null)
            {
                effectAssetItem.Destroy();
            }
            // The effect is loaded asynchronously. The new instance is parented to the box's
            // parent at local origin, so it appears where the hidden box was.
            effectAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_kaibaoxiang_001");
            effectAssetItem.Load(() => 
            {
                GameObject go = GameObject.Instantiate(effectAssetItem.Prefab as GameObject, Vector3.zero, Quaternion.identity, m_Spr_Box.transform.parent);
                go.transform.localPosition = Vector3.zero;
            });
            yield return new WaitForSeconds(2f);
            UIMessageMgr.ShowMsgEmptyMask(false);
            UI_ItemRewardWnd.Create(res.m_listReward);
            // Tells other listeners that the gift has been opened, then closes this popup.
            Messenger<bool>.Broadcast("Str_OnOpenActivityTuanZiGift", false);
            Close();
        }
        #endregion

        void OnActivityReward(GameMsg_S2C_GetADGiftRewardRes res)
        {
            // Only a zero message code starts the opening sequence; any other reply is ignored.
            if(res.m_nMsgCode == 0)
            {
                StopCoroutine(BoxAnimation());
                StartCoroutine(OpenBox(res));
            }
        }
        void ADRewardRes(EADType eADType)
        {
            // Ad results of other types are ignored. For a gift ad, the configured ad id is sent
            // as the claim request.
            if (eADType == EADType.EADType_Gift)
            {
                AdDataInfo adDataInfo = JallaRa.Network.Utility.CSingleton<ClientActivity>.Singleton.GetAdInfo(eADType);
                OnSendGetReward(adDataInfo.m_AdConfig.m_nID);
            }
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroys the loaded effect when the window hides, so a later opening starts without
            // a leftover effect.
            if (effectAssetItem != null)
            {
                effectAssetItem.Destroy();
                effectAssetItem = null;
            }
        }
    }
}

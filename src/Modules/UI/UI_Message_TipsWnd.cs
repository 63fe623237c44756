/*
 * Shows short-lived feedback. A localized tip scales in and hides after m_ShowDuration. A "buy
 * complete" banner shrinks from triple size, hides after 1.5 seconds and unloads its texture. Each
 * of the two keeps one lazily created TweenScale and one pending Timer: a finished tween starts
 * the hide timer, and a repeat trigger removes the older timer first so it cannot hide the newer
 * display early. Level-up events are checked and passed on to the level-up window.
 */
using ClientData;
using Common;
using Common.Messenger;
using System.Collections.Generic;
using JallaRa.Network.Utility;
using UnityEngine;
namespace Modules.UI
{
    public class UI_Message_TipsWnd : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_BG = null;

        [SerializeField]
        private GameObject m_BuyRoot = null;

        [SerializeField]
        private UILabel m_Conent = null;
        [SerializeField]
        private UISprite m_TexBG = null;

        /// <summary>
        /// Seconds the tip stays fully shown after its scale-in ends, before HideHandle hides it.
        /// </summary>
        [SerializeField]
        private float m_ShowDuration = 2f;

        [SerializeField]
        private GameObject levelUpObj = null;

        [SerializeField]
        private UILabel lblOriginLevel = null;

        [SerializeField]
        private UILabel lblNowLevel = null;

        [SerializeField]
        private UITexture txCompleteBuy = null;
        /// <summary>
        /// Banner texture; null means it is not loaded, and the next buy tip loads it again.
        /// </summary>
        private MainImageAssetItem completeBuyAsset;

        private TweenScale m_TsBG;
        private TweenScale m_TsBuyTex;

        /// <summary>
        /// Pending hide timers; null when none is pending.
        /// </summary>
        private Timer m_ShowTimer = null;
        private Timer m_BuyTimer = null;

        private EffectAssetItem levelUpAsset = null;

        private GameObject levelupObj = null;

        private ushort originLevel = 0;
        private ushort nowLevel = 0;

        private void Awake()
        {
            m_BG.SetActive(false);
            m_BuyRoot.SetActive(false);

            levelUpObj.SetActive(false);

            Messenger<string>.AddListener("ShowMsgTips", OnShowTips);
            Messenger<string>.AddListener("ShowMsgTipsById", OnShowTipsById);
            Messenger.AddListener("ShowMsgBuyComplete", ShowBuyCompleteTip);
            Messenger.AddListener("HideMsgTips", OnHideTips);
            Messenger<ushort, ushort>.AddListener("OnRefreshLevel", OnPlayerLevelUp);
            Messenger.AddListener(ClientCouple.str_LoverCreateWeedingRoom, OnLoverCreateWeedingRoom);

            // GetChild(0) throws if this object has no child.
            this.transform.GetChild(0).gameObject.AddComponent<UI_TouchEff>();
        }
        private void OnDestroy()
        {
            Messenger<string>.RemoveListener("ShowMsgTips", OnShowTips);
            Messenger<string>.RemoveListener("ShowMsgTipsById", OnShowTipsById);
            Messenger.RemoveListener("ShowMsgBuyComplete", ShowBuyCompleteTip);
            Messenger.RemoveListener("HideMsgTips", OnHideTips);
            Messenger<ushort, ushort>.RemoveListener("OnRefreshLevel", OnPlayerLevelUp);
            Messenger.RemoveListener(ClientCouple.str_LoverCreateWeedingRoom, OnLoverCreateWeedingRoom);
            if (completeBuyAsset != null)
            {
                completeBuyAsset.Destroy();
                completeBuyAsset = null;
            }
        }

        private void OnShowTips(string content)
        {
            ShowTips(content, 2f);
        }

        /// <summary>
        /// The id is used exactly like content, as a localization key.
        /// </summary>
        private void OnShowTipsById(string id)
        {
            ShowTips(id, 2f);
        }

        /// <summary>
        /// Removes any pending hide timer so it cannot fire later, then hides the tip at once.
        /// </summary>
        private void OnHideTips()
        {
            if (m_ShowTimer != null)
            {
                TimerManager.Remove(m_ShowTimer);
                m_ShowTimer = null;
            }
            m_BG.SetActive(false);
        }

        /// <summary>
        /// The first call creates a 0.2 s tween toward full scale, with a start value flat in y
        /// (0.001), so the tip grows vertically; later calls rewind to that flat start. In both
        /// cases the tween then plays forward and ends in OnShowFinish.
        /// </summary>
        private void SetInfo()
        {
            if (m_TsBG == null)
            {
                //如果没有Tween，先创建
                m_TsBG = TweenScale.Begin(m_BG, 0.2f, Vector3.one);
                m_TsBG.cachedTransform.localScale = new Vector3(1, 0.001f, 1);
                m_TsBG.SetStartToCurrentValue();
                m_TsBG.SetOnFinished(OnShowFinish);
            }
            else
            {
                m_TsBG.ResetToBeginning();
            }
            //显示底图
            if (!m_BG.activeSelf)
                m_BG.SetActive(true);
            //开始缓动
            m_TsBG.PlayForward();
        }

        public void ShowTips(string content, float duration = 1)
        {
            m_Conent.text = Localization.Get(content);
            SetInfo();
        }

        /// <summary>
        /// Each finished scale-in restarts the hide delay. With the default 2 s, a tip at t=0
        /// finishes at 0.2 and would hide at 2.2; a second tip at t=1 finishes at 1.2, removes that
        /// timer and hides at 3.2.
        /// </summary>
        private void OnShowFinish()
        {
            if (m_ShowTimer != null)
            {
                TimerManager.Remove(m_ShowTimer);
            }
            m_ShowTimer = TimerManager.AddTimerReturn(m_ShowDuration, HideHandle);
        }

        private void HideHandle()
        {
            m_BG.SetActive(false);
            m_ShowTimer = null;
        }

        private void ShowBuyCompleteTip()
        {
            m_BuyRoot.SetActive(true);
            if (completeBuyAsset == null)
            {
                // Loads asynchronously; the texture is assigned and sized in the callback, which
                // may arrive after the tween has started.
                completeBuyAsset = new MainImageAssetItem("UI_BG/", "CompleteBuy", true, true);
                completeBuyAsset.Load(() =>
                {
                    txCompleteBuy.mainTexture = (Texture)completeBuyAsset.TexObject;
                    txCompleteBuy.MakePixelPerfect();
                });
            }

            if (m_TsBuyTex == null)
            {
                m_TsBuyTex = TweenScale.Begin(m_BuyRoot, 0.2f, Vector3.one);
                // Starting at three times its size, the banner shrinks to normal over 0.2 s.
                m_TsBuyTex.from = new Vector3(3, 3, 3);
                m_TsBuyTex.SetOnFinished(this.OnBuyShowFinish);
            }
            // Rewinding before every play lets a repeat purchase replay the whole shrink.
            m_TsBuyTex.ResetToBeginning();
            //开始缓动
            m_TsBuyTex.PlayForward();
            AudioManager.PlayAudio("buy_complete");
        }

        private void OnBuyShowFinish()
        {
            if (m_BuyTimer != null)
            {
                TimerManager.Remove(m_BuyTimer);
            }
            m_BuyTimer = TimerManager.AddTimerReturn(1.5f, HideBuyHandle);
        }

        /// <summary>
        /// Clears the texture reference before destroying the asset, and nulls the field so the
        /// next buy tip reloads it.
        /// </summary>
        private void HideBuyHandle()
        {
            m_BuyRoot.SetActive(false);
            m_BuyTimer = null;
            if (completeBuyAsset != null)
            {
                txCompleteBuy.mainTexture = null;
                completeBuyAsset.Destroy();
                completeBuyAsset = null;
            }
        }

        private void OnPlayerLevelUp(ushort originLevel, ushort nowLevel)
        {
            // Only a real increase, and only after DanceModule reports the dance ended, opens the
            // level-up window with the new level.
            if (nowLevel <= originLevel || AppInterface.DanceModule.IsDanceEnd == false)
                return;

            CSingleton<ClientPlayer>.Singleton.IsShowingLevelUpTips = true;
            this.originLevel = originLevel;
            this.nowLevel = nowLevel;

            ExtraDataLevelUp extraData = new ExtraDataLevelUp();

            extraData.newLevel = nowLevel;
            UIManager.ShowUISync(UIFlag.ui_level_up, extraData);
        }

        private void CloseLevelUpObj()
        {
            levelUpObj.SetActive(false);
        }

        /// <summary>
        /// Does nothing unless the effect asset exists; if it does, destroys the instance and the
        /// asset and hides the empty mask.
        /// </summary>
        private void CloseLevelUpEffect()
        {
            if (levelUpAsset != null)
            {
                GameObject.Destroy(levelupObj);
                levelupObj = null;
                levelUpAsset.Destroy();
                levelUpAsset = null;
				UIMessageMgr.ShowMsgEmptyMask(false);
            }
        }

        private void OnLoverCreateWeedingRoom()
        {
            // Opens room selection, passing the marriage tips window as its argument, only while
            // no dance logic exists.
            if (AppInterface.DanceModule.DanceLogic == null)
            {
                UIManager.ShowUISync(UIFlag.ui_select_room, UIFlag.ui_marry_create_tips);
            }
        }
    }
}

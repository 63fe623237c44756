/*
 * Runs the post-match card draw. The reward message held by ClientCasualBattle supplies the reward
 * list, the index of the real reward and the number of draws already used. OnReadShow hides the
 * cards and prepares the flip and gather tweens, then a coroutine plays the sequence: faces are
 * shown with shuffled rewards, flipped face down, gathered to the centre and dealt back out. The
 * player then has a countdown to pick a card, and if it runs out one is picked at random. The
 * picked card always shows the real reward, is flipped face up and gets a particle effect. After
 * interval_quit, a tap on the background closes the window.
 */
using Common;
using System;
using System.Collections.Generic;
using UnityEngine;
using JallaRa;
using ClientData;
using System.Linq;
using System.Collections;

namespace Modules.UI
{
    public class UI_Match_RewardWnd : UIWndBase
    {

        [SerializeField] UITweener m_Banner;
        [SerializeField] GameObject Daily_Remain;

        #region 卡片背景资源
        [SerializeField] GameObject Sprite_Grey;
        [SerializeField] UITextureEx m_bg;
        #endregion

        #region 卡片组件
        [SerializeField] List<GameObject> Cards;
        [SerializeField] List<GameObject> CardsFront;
        [SerializeField] List<GameObject> CardsBack;
        #endregion


        [SerializeField] UILabel countdown;

        #region 卡片Tween组件池
        List<TweenRotation> PositiveTweens;
        List<TweenRotation> NegativeTweens;
        List<TweenPosition> GatherTweens;
        #endregion

        #region 翻牌速度
        /// <summary>
        /// Tween durations in seconds, limited to 0–1 in the inspector.
        /// </summary>
        [SerializeField] [Range(0, 1)] float turnoverSpeed;
        [SerializeField] [Range(0, 1)] float gatherSpeed;
        #endregion

        #region 自定义参数
        /// <summary>
        /// reveal is how long faces stay up before the flip, interval_card is the wait before
        /// gathering, interval_quit is the wait after a pick before the background can close the
        /// window, and countdown_max is the pick countdown in seconds, which is decremented in
        /// place.
        /// </summary>
        [SerializeField] float reveal;
        [SerializeField] float interval_card;
        [SerializeField] float interval_quit;
        [SerializeField] float countdown_max;
        int cardIndex;

        /// <summary>
        /// isClickable is only true from the end of the deal until a pick. isAuto marks a pick made
        /// by timeout, so the later callbacks use auto_index instead of cardIndex.
        /// </summary>
        bool isClickable;
        bool isQuitAvaliable;
        bool isAuto;
        #endregion

        #region 卡片资源列表
        RewardItemElem realReward;
        List<RewardItemElem> rewardItems;
        #endregion

        /// <summary>
        /// Index into rewardItems of the reward the server actually grants.
        /// </summary>
        int index;
        uint drawsCount;
        uint drawsRemain;
        public static void Create()
        {
            // Returns early so a second show request doesn't reopen a window that is already
            // showing.
            if (UIManager.IsUIShowing(UIFlag.ui_match_rewardcard))
                return;
            UIManager.ShowUISync(UIFlag.ui_casual_battle, UIFlag.ui_match_rewardcard, UIFlag.none);
        }

        #region 特效池
        GameObject Fix;
        GameObject uifx_end;
        EffectAssetItem uifx_Turnover_End_Asset;
        #endregion
        int auto_index;
        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_match_rewardcard;
        }

        #region 函数
        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            for (int i = 0; i < Cards.Count; i++)
            {
                UIEventListener.Get(Cards[i]).onClick = OnClickCard;
            }
            UIEventListener.Get(Sprite_Grey).onClick = OnClickBackground;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            // 服务器数据接收
            GameMsg_S2C_PVP_Reward msg = CSingleton<ClientCasualBattle>.Singleton.EndGameReward;
            if (null != msg)
            {
                // This is the message's own list, so ShuffleOriginalList later reorders it in
                // place.
                rewardItems = msg.m_Rewards;
                index = msg.m_Index;
                drawsCount = msg.m_DrawNum;
            }

            m_bg.SetMainTexture("UI_BG", "reward_lowbg");
        }

        #region V0.3 卡片翻转逻辑
        /// <summary>
        /// The tweens must be prepared before Init starts the coroutine that plays them.
        /// </summary>
        public override void OnReadShow()
        {
            base.OnReadShow();
            cardPrepare();
            Init();
        }

        void Init()
        {
            // realReward is read before the shuffle. StartCoroutine runs CardTween up to its first
            // yield, so ShowCard shuffles rewardItems right after this line.
            realReward = rewardItems[index];
            Daily_Remain.SetActive(false);
            StartCoroutine(CardTween());
        }

        IEnumerator CardTween()
        {
            ShowCard();
            yield return new WaitForSeconds(reveal);
            TurnoverCards();

            yield return new WaitForSeconds(interval_card);
            ShuffleCards();
        }

        IEnumerator AvoidanceMistouch()
        {
            yield return new WaitForSeconds(interval_quit);
            isQuitAvaliable = true;
        }

        void ShowCard()
        {
            //随机展示卡片
            CardResourceLoad();

            for (int i = 0; i < Cards.Count; i++)
            {
                Cards[i].SetActive(true);
            }
        }

        void cardPrepare()
        {
            for (int i = 0; i < Cards.Count; i++)
            {
                Cards[i].SetActive(false);
            }
            // 正面
            if (PositiveTweens == null)
            {
                PositiveTweens = new List<TweenRotation>();
                // Adds one extra tween on a new empty GameObject (Fix) after the front tweens. The
                // loop stops at i == CardsFront.Count. With four fronts, PositiveTweens[4] is this
                // Fix tween.
                for (int i = 0; i < CardsFront.Count + 1; i++)
                {
                    if (i == CardsFront.Count)
                    {
                        Fix = new GameObject();
                        PositiveTweens.Add(Fix.AddComponent<TweenRotation>());
                        break;
                    }
                    PositiveTweens.Add(CardsFront[i].AddComponent<TweenRotation>());
                }
            }
            // On later shows the lists already exist, so each tween is fetched again, re-added if
            // missing, and reset. Fronts rotate on Y from 0 to 90, which turns them edge-on.
            for (int i = 0; i < PositiveTweens.Count; i++)
            {
                if (i == PositiveTweens.Count - 1)
                {
                    PositiveTweens[i] = Fix.GetComponent<TweenRotation>();
                }
                else
                {
                    PositiveTweens[i] = CardsFront[i].GetComponent<TweenRotation>();
                    if (PositiveTweens[i] == null)
                    {
                        PositiveTweens[i] = CardsFront[i].AddComponent<TweenRotation>();
                    }
                }

                PositiveTweens[i].enabled = false;
                PositiveTweens[i].from = Vector3.zero;
                PositiveTweens[i].to = new Vector3(0, 90, 0);
                PositiveTweens[i].duration = turnoverSpeed;
            }
            // When tween 4 finishes, PositiveEventDelegate starts every back tween. The backs
            // rotate 90 to 0 only after the fronts reach 90, which gives a two-stage flip.
            PositiveTweens[4].onFinished.Add(new EventDelegate(PositiveEventDelegate));

            //背面
            if (NegativeTweens == null)
            {
                NegativeTweens = new List<TweenRotation>();
                for (int i = 0; i < CardsBack.Count; i++)
                {
                    NegativeTweens.Add(CardsBack[i].AddComponent<TweenRotation>());
                }
            }
            for (int i = 0; i < NegativeTweens.Count; i++)
            {
                NegativeTweens[i] = CardsBack[i].GetComponent<TweenRotation>();
                if (NegativeTweens[i] == null)
                {
                    NegativeTweens[i] = CardsBack[i].AddComponent<TweenRotation>();
                }

                NegativeTweens[i].enabled = false;
                // Backs start edge-on so they stay invisible until their tween runs.
                CardsBack[i].gameObject.transform.localEulerAngles = new Vector3(0, 90, 0);
                NegativeTweens[i].from = new Vector3(0, 90, 0);
                NegativeTweens[i].to = Vector3.zero;
                NegativeTweens[i].duration = turnoverSpeed;
            }

            if (GatherTweens == null)
            {
                GatherTweens = new List<TweenPosition>();
                for (int i = 0; i < Cards.Count; i++)
                {
                    GatherTweens.Add(Cards[i].AddComponent<TweenPosition>());
                }
            }
            for (int i = 0; i < Cards.Count; i++)
            {
                GatherTweens[i] = Cards[i].GetComponent<TweenPosition>();
                if (GatherTweens[i] == null)
                {
                    GatherTweens[i] = Cards[i].AddComponent<TweenPosition>();
                }
                GatherTweens[i].enabled = false;
                // Each card moves from its current spot to the centre. Playing the tween in
                // reverse deals it back to where it started.
                GatherTweens[i].from = Cards[i].transform.localPosition;
                GatherTweens[i].to = Vector3.zero;
                GatherTweens[i].duration = gatherSpeed;
            }
        }

        void TurnoverCards()
        {
            for (int i = 0; i < PositiveTweens.Count; i++)
            {
                PositiveTweens[i].PlayForward();
            }
        }

        void PositiveEventDelegate()
        {
            for (int i = 0; i < NegativeTweens.Count; i++)
            {
                NegativeTweens[i].PlayForward();
            }
        }

        void ShuffleCards()
        {
            for (int i = 0; i < Cards.Count; i++)
            {
                GatherTweens[i].PlayForward();
            }
            // Only the first gather tween gets the one-shot callback. Since all gather tweens
            // share gatherSpeed, it fires once when the gather is done.
            GatherTweens[0].AddOnFinished(new EventDelegate(Licesing) { oneShot = true });
        }

        void Licesing()
        {
            // Reverses gather tweens 0–3, sending the cards back to their slots, then SetCardState
            // runs once the first tween ends.
            for (int i = 0; i < 4; i++)
            {
                GatherTweens[i].PlayReverse();
            }
            GatherTweens[0].AddOnFinished(new EventDelegate(SetCardState) { oneShot = true });
        }

        void SetCardState()
        {
            m_Banner.PlayForward();
            isClickable = true;
            Daily_Remain.SetActive(true);

            // Example: with 5 daily flips and drawsCount 1, drawsRemain is 5 - 1 + 1 = 5.
            drawsRemain = Config_t_match_constant.Singleton.GetConfig(1).f_Daily_Turnover_Times - drawsCount + 1;
            Daily_Remain.GetComponent<UILabel>().text = Localization.Get("今日剩余翻牌次数：") + drawsRemain.ToString() + Localization.Get("次");
            countdown.gameObject.SetActive(true);
            // Started by name so that OnClickCard can stop it with StopCoroutine("AutoDrawCard").
            StartCoroutine("AutoDrawCard");
        }

        IEnumerator AutoDrawCard()
        {
            var waits = new WaitForSeconds(1);
            countdown.text = Localization.Get("选择倒计时： ") + countdown_max;
            // Example: countdown_max 3 shows 3, 2 and 1 for one second each, and the loop exits at
            // 0.
            while (countdown_max > 0)
            {
                countdown.text = Localization.Get("选择倒计时： ") + countdown_max;
                yield return waits;
                countdown_max--;
            }

            countdown.gameObject.SetActive(false);
            isClickable = false;
            isAuto = true;

            System.Random random = new System.Random();
            // Next(0, 4) returns 0 to 3, one of the four card slots.
            auto_index = random.Next(0, 4);
            drawsRemain--;

            m_Banner.gameObject.GetComponent<UISprite>().spriteName = "Tip";
            // The chosen slot is refilled with the real reward, whichever card was picked.
            Load(auto_index, realReward);
            Daily_Remain.GetComponent<UILabel>().text = Localization.Get("今日剩余翻牌次数：") + drawsRemain.ToString() + Localization.Get("次");

            // Reversing the back tween turns the back from 0 to 90. NegativeEventDelegate then
            // reverses the front tween from 90 to 0, which shows the face.
            NegativeTweens[auto_index].PlayReverse();
            NegativeTweens[auto_index].AddOnFinished(new EventDelegate(NegativeEventDelegate));
            AudioManager.PlayAudio("gold_popup", eAudioChannel.Sound_UI);
        }

        void OnClickCard(GameObject card)
        {
            if (isClickable)
            {
                isClickable = false;
                StopCoroutine("AutoDrawCard");
                countdown.gameObject.SetActive(false);
                drawsRemain--;

                m_Banner.gameObject.GetComponent<UISprite>().spriteName = "Tip";
                // Cards.IndexOf gives the slot index that Cards, CardsFront, CardsBack and the
                // tween lists all share.
                Load(Cards.IndexOf(card), realReward);
                Daily_Remain.GetComponent<UILabel>().text = Localization.Get("今日剩余翻牌次数：") + drawsRemain.ToString() + Localization.Get("次");

                cardIndex = Cards.IndexOf(card);
                NegativeTweens[Cards.IndexOf(card)].PlayReverse();
                NegativeTweens[Cards.IndexOf(card)].AddOnFinished(new EventDelegate(NegativeEventDelegate));

                AudioManager.PlayAudio("gold_popup", eAudioChannel.Sound_UI);
            }
        }
        void NegativeEventDelegate()
        {
            // Picks the card that was flipped: auto_index after a timeout, otherwise cardIndex
            // from the click.
            if (isAuto)
            {
                PositiveTweens[auto_index].PlayReverse();
                // AvoidanceMistouch sets isQuitAvaliable only after interval_quit, so a tap right
                // after the flip doesn't close the window.
                StartCoroutine(AvoidanceMistouch());
                TurnoverCardEnd();
                return;
            }

            PositiveTweens[cardIndex].PlayReverse();
            StartCoroutine(AvoidanceMistouch());
            TurnoverCardEnd();
        }

        void TurnoverCardEnd()
        {
            StartCoroutine(StartDelay());
            uifx_Turnover_End_Asset = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "uifx_fanka_001");
            // Once loaded, the effect prefab is added as a child of the picked card. OnHideWnd
            // destroys the asset.
            uifx_Turnover_End_Asset.Load(() =>
            {
                if (isAuto)
                {
                    uifx_end = NGUITools.AddChild(Cards[auto_index], uifx_Turnover_End_Asset.Prefab as GameObject);
                }
                else
                {
                    uifx_end = NGUITools.AddChild(Cards[cardIndex], uifx_Turnover_End_Asset.Prefab as GameObject);
                }
                uifx_end.AddComponent<UIParticlesEffectAutoSort>();
            });
        }

        IEnumerator StartDelay()
        {
            yield return new WaitForSeconds(1.5f);
        }

        void OnClickBackground(GameObject bg)
        {
            // Does nothing until AvoidanceMistouch has set isQuitAvaliable.
            if (isQuitAvaliable)
                OnHideWnd();
        }
        #endregion

        #region 数据加载
        void CardResourceLoad()
        {
            // The list is shuffled in place, then the first four entries fill the four card faces,
            // so rewardItems needs at least four entries.
            ShuffleOriginalList(rewardItems);

            for (int i = 0; i < 4; i++)
            {
                Load(i);
            }
        }

        void ShuffleOriginalList(List<RewardItemElem> target)
        {
            System.Random ram = new System.Random();
            int n = 0;
            RewardItemElem temp = new RewardItemElem();
            for (int i = 0; i < target.Count; i++)
            {
                // n is taken from 0 to Count-2. Example: with Count 4, each position is swapped
                // with index 0, 1 or 2, and nothing is swapped when n equals i.
                n = ram.Next(0, target.Count - 1);
                if (n != i)
                {
                    temp = target[i];
                    target[i] = target[n];
                    target[n] = temp;
                }
            }
        }

        /// <summary>
        /// Fills a card face from the shuffled list by slot. Under the face's first child, child 0
        /// holds the icon, count and days labels, and child 1 holds the name label.
        /// </summary>
        void Load(int index)
        {
            string icon_texture_name = Config_t_item.Singleton.GetConfig(rewardItems[index].m_nItemID).f_IconName;
            MainImageAssetItem iconAsset = new MainImageAssetItem("ItemIcon/", icon_texture_name);
            // The icon is assigned when its load completes, through the captured index.
            iconAsset.Load(() => { CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = iconAsset.TexObject; });
            CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<UILabel>().text = rewardItems[index].m_nCount.ToString();
            // The days label is written for every reward, so a card keeps no earlier reward's days.
            CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<UILabel>().text = CommonFunc.GetItemDaysStr(rewardItems[index].m_nMatune);
            
            // 动态刷新颜色
            string nameColor = Config_t_item.Singleton.GetConfig(rewardItems[index].m_nItemID).f_NameColor.Replace("#", "");
            // The "#" is removed and the name is wrapped in an NGUI colour tag: "#FF0000" becomes
            // "[FF0000]Name[-]".
            CardsFront[index].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<UILabel>().text = "["+nameColor+"]"+ Config_t_item.Singleton.GetConfig(rewardItems[index].m_nItemID).f_Name+"[-]";
        }

        /// <summary>
        /// Same layout as Load(int), but filled from the given reward instead of rewardItems.
        /// </summary>
        void Load(int index, RewardItemElem item)
        {
            string icon_texture_name = Config_t_item.Singleton.GetConfig(item.m_nItemID).f_IconName;
            MainImageAssetItem iconAsset = new MainImageAssetItem("ItemIcon/", icon_texture_name);
            iconAsset.Load(() => { CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = iconAsset.TexObject; });
            CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(1).GetComponent<UILabel>().text = item.m_nCount.ToString();
            CardsFront[index].transform.GetChild(0).GetChild(0).GetChild(2).GetComponent<UILabel>().text = CommonFunc.GetItemDaysStr(item.m_nMatune);

            // 动态刷新颜色
            string nameColor = Config_t_item.Singleton.GetConfig(item.m_nItemID).f_NameColor.Replace("#" , "");
            CardsFront[index].transform.GetChild(0).GetChild(1).GetChild(0).GetComponent<UILabel>().text = "[" + nameColor + "]" + Config_t_item.Singleton.GetConfig(item.m_nItemID).f_Name + "[-]";
        }
        #endregion

        void OnClickClose(GameObject go)
        {
            Close();
        }
        public override void OnHideWnd()
        {
            base.OnHideWnd();
            // Destroys the flip-end effect asset, then hides this window by its UIID.
            if (null != uifx_Turnover_End_Asset)
            {
                uifx_Turnover_End_Asset.Destroy();
                uifx_Turnover_End_Asset = null;
            }
            UIManager.HideUIWnd(UIID);
        }
        #endregion
    }
}

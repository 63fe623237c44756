/*
 * Drives one card in the random-quest row. It shows the quest's name, a state label and a
 * quality-coloured background, and it animates the card when a card is chosen. A click on an
 * enabled card broadcasts "RefreshRandomStatus" with the card itself. RefreshStatus is then called
 * on a card with that chosen card: the chosen one slides from its origin to a fixed target, every
 * other card fades out, and passing false plays both tweens back. RefresehInfo has to run before a
 * card reacts to clicks, because it is what stores the quest data and sets itemCanClick.
 */
using UnityEngine;
using System;
using ClientData;
using Common;

namespace Modules.UI
{
    public class RandomItemCtrl : MonoBehaviour
    {
        /// <summary>
        /// Local position the chosen card slides to. Together with moveSpeed it fixes the slide
        /// time in MoveItem.
        /// </summary>
        Vector3 targetPos = new Vector3(-320f, 147f, 0f);
        /// <summary>
        /// Slide speed in local units per second. The tween duration is the slide distance divided
        /// by this value.
        /// </summary>
        float moveSpeed = 1500f;
        [SerializeField]
        UILabel    lblName;
        [SerializeField]
        UILabel    lblOver;
        [SerializeField]
        UILabel    lblGot;
        [SerializeField]
        UISprite   sprBG;
        /// <summary>
        /// Position the card is put back to on every refresh. It is also the start point of the
        /// slide tween.
        /// </summary>
        [SerializeField]
        Vector3    vec3OriginPos;        //item 最初位置

        /// <summary>
        /// Background sprite names, picked by quest quality 1 to 5 in RefresehInfo.
        /// </summary>
        const string random_lv = "random_lv";
        const string random_blue = "random_blue";
        const string random_purple = "random_purple";
        const string random_yellow = "random_yellow";
        const string random_pink = "random_pink";
        GameObject                          obj;
        Transform                           tran;


        /// <summary>
        /// Lazily cached lookups, so repeated access skips the gameObject and transform properties
        /// after the first call.
        /// </summary>
        public GameObject cachedGameObject { get { if (null == obj) { obj = gameObject; } return obj; } }
        public Transform cachedTransform { get { if (null == tran) { tran = transform; } return tran; } }

        public const float  alphaChangeDua = 0.35f;       //acticon  hide或者show的时间，配合动画

        public ClientQuestData QuestData { get { return CurrData; } }
        /// <summary>
        /// Slide duration in seconds. It is computed on the first MoveItem and then reused; 0 means
        /// it has not been computed yet.
        /// </summary>
        float duration = 0;

        Item_t_quest CurrConfig;
        TweenPosition CurrTp;
        TweenAlpha CurrTa;

        ClientQuestData CurrData;
        /// <summary>
        /// Gate for ClickItem. RefresehInfo sets it to true, and SetCanClick can switch it off,
        /// after which clicks do nothing.
        /// </summary>
        bool itemCanClick;

        void Awake()
        {
            // Registers the click handler on the card's own object, so the whole card acts as the
            // button.
            UIEventListener.Get(cachedGameObject).onClick = ClickItem;
        }

        /// <summary>
        /// 选中当前item
        /// </summary>
        /// <param name="go"></param>
        void ClickItem(GameObject go)
        {
            // Clicks are ignored until RefresehInfo has run, and after SetCanClick(false).
            if (!itemCanClick)
            { return; }
            // Sends this card with true as the moving-forward flag. The card does not move here;
            // it only moves when RefreshStatus is called on it.
            Common.Messenger.Messenger<RandomItemCtrl, bool>.Broadcast("RefreshRandomStatus", this, true);
        }
        //显示item内容
        public void RefresehInfo(ClientData.ClientQuestData data)
        {
            // A null quest leaves the card unchanged, including its previous data, labels and
            // visibility.
            if (data != null)
            {
                CurrData = data;

                // Quality comes from the quest config looked up by quest id, not from the runtime
                // quest data.
                CurrConfig = Config_t_quest.Singleton.GetConfig(CurrData.QuestID);
                UInt32 quality = CurrConfig.f_Quality;

                // All three state labels are hidden first, so at most one shows. A state other
                // than accepted, completed or has-reward shows none of them.
                lblName.cachedGameObject.SetActive(false);
                lblOver.cachedGameObject.SetActive(false);
                lblGot.cachedGameObject.SetActive(false);
                if (data.EState == JallaRa.eQuestState.eQuestState_Accepted)
                {
                    lblName.cachedGameObject.SetActive(true);
                }
                else if (data.EState == JallaRa.eQuestState.eQuestState_Completed)
                {
                    lblOver.cachedGameObject.SetActive(true);
                }

                else if (data.EState == JallaRa.eQuestState.eQuestState_HasReward)
                {
                    lblGot.cachedGameObject.SetActive(true);
                }


                // Puts the card back at its origin, which undoes any earlier slide before the card
                // is shown again.
                this.cachedGameObject.transform.localPosition = vec3OriginPos;
                lblName.text = CurrConfig.f_TaskName;
                // Qualities 1 to 5 map to the five sprites. Any other value keeps the sprite name
                // from the previous refresh.
                if (quality == 1)
                {
                    sprBG.spriteName = random_lv;
                }
                else if (quality == 2)
                {
                    sprBG.spriteName = random_blue;
                }
                else if (quality == 3)
                {
                    sprBG.spriteName = random_purple;
                }
                else if (quality == 4)
                {
                    sprBG.spriteName = random_yellow;
                }
                else if (quality == 5)
                {
                    sprBG.spriteName = random_pink;
                }

                // A refreshed card always becomes clickable again, even after an earlier
                // SetCanClick(false).
                itemCanClick = true;


                cachedGameObject.SetActive(true);
            }

        }

        public void SetCanClick(bool isCan)
        {
            itemCanClick = isCan;
        }

        public void Hide()
        {
            // Restores the background sprite to full opacity before the card is deactivated.
            sprBG.alpha = 1f;
            this.cachedGameObject.SetActive(false);
        }

        /// <summary>
        /// Both steps receive the same chosen card. MoveItem acts only when that card is this one,
        /// and RefreshItemAlpha acts only when it is not, so each card does exactly one of the two.
        /// </summary>
        public void RefreshStatus(RandomItemCtrl ctrl, bool isMoveForward)
        {
            MoveItem(ctrl, isMoveForward);
            RefreshItemAlpha(ctrl, isMoveForward);

        }

        /// <summary>
        /// 移动item
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="isMoveForward"></param>
        void MoveItem(RandomItemCtrl ctrl, bool isMoveForward = true)
        {
            // Only the chosen card moves.
            if (ctrl == this)
            {
                if (duration <= 0)
                {
                    // Example: with the origin at (-320, -153, 0), the distance to the target is
                    // 300, so the slide takes 300 / 1500 = 0.2 seconds.
                    duration = Vector3.Distance(vec3OriginPos, targetPos) / moveSpeed;
                }

                // Reuses a TweenPosition already on the object, or adds one, and keeps it in
                // CurrTp for later calls.
                if (null == CurrTp)
                {
                    CurrTp = cachedGameObject.GetComponent<TweenPosition>();
                }
                if (null == CurrTp)
                {
                    CurrTp = cachedGameObject.AddComponent<TweenPosition>();
                }
                if (null != CurrTp)
                {
                    // From, to and duration are set on every call, so the tween always runs
                    // between origin and target whatever it held before.
                    CurrTp.from = vec3OriginPos;
                    CurrTp.to = targetPos;
                    CurrTp.duration = duration;

                    if (isMoveForward)
                    {
                        CurrTp.PlayForward();
                    }
                    else
                    {
                        // Reverse plays the slide back from the target to the origin.
                        CurrTp.PlayReverse();
                    }
                }
            }
        }
        /// <summary>
        /// item透明度变化
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="isHide"></param>
        void RefreshItemAlpha(RandomItemCtrl ctrl, bool isHide = true)
        {
            // Every card other than the chosen one fades.
            if (ctrl != this)
            {
                if (null == CurrTa)
                {
                    CurrTa = cachedGameObject.GetComponent<TweenAlpha>();
                }
                if (null == CurrTa)
                {
                    CurrTa = cachedGameObject.AddComponent<TweenAlpha>();
                }
                if (null != CurrTa)
                {
                    // The fade always spans alpha 1 to 0. isHide picks the direction, so false
                    // fades a hidden card back in.
                    CurrTa.from = 1;
                    CurrTa.to = 0f;
                    if (isHide)
                    {
                        CurrTa.PlayForward();
                    }
                    else
                    {
                        CurrTa.PlayReverse();
                    }
                }
            }
        }

        /// <summary>
        /// Builds a red-dot marker on the card's transform, offset 80 units upward. Its condition
        /// is true while the card has no quest data or its quest is in the completed state.
        /// </summary>
        public LittleRedPoint CreateRedPoint()
        {
            Vector3 offset = new Vector3(0, 80, 0);
            return new LittleRedPoint(eFuncOpenKey.Task, cachedTransform, 100, offset, () =>
            {
                if (CurrData == null)
                { return true; }
                if (CurrData.EState == JallaRa.eQuestState.eQuestState_Completed)
                    return true;
                return false;
            });
        }

    }
}

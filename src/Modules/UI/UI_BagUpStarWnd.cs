/*
 * Drives the window for raising an item's star level. SelectItem fills the success rate, the
 * current and next value, the star row and a pooled grid of required materials. The rotary button
 * then sends an upgrade request for the stored item id, either when clicked or when dragged more
 * than 60 degrees in total. If the star-up coin is short, a buy prompt and quick-buy window come
 * first. The caller then runs PlayAnim with the result, which shows a success or failure effect
 * for two seconds and then reselects the item, or resets the window once the item reaches the
 * configured maximum star.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using UnityEngine;
using JallaRa;

namespace Modules.UI {
    public class UI_BagUpStarWnd : MonoBehaviour {
        [SerializeField]
        UITextureEx texBg;
        [SerializeField]
        GameObject btnClose;
        [SerializeField]
        UILabel labelRateCur;
        [SerializeField]
        UILabel labelRateNext;
        [SerializeField]
        UILabel labelSuccess;
        [SerializeField]
        UISprite[] spriteStar;
        [SerializeField]
        UISprite btnRot;
        [SerializeField]
        UIGrid gridMat;
        [SerializeField]
        GameObject cellMat;
        [SerializeField]
        GameObject effectRoot;
        [SerializeField]
        GameObject addObj;
        [SerializeField]
        UITextureEx texIcon;
        [SerializeField]
        GameObject labelTips;
        /// <summary>
        /// Pool of material cells, grown on demand by SelectItem and reused; cells past the current
        /// material count are hidden rather than destroyed.
        /// </summary>
        private List<GameObject> listObjs = new List<GameObject>();
        private long singleId;
        private ClientData.ClientItemData clientItem;
        private Action act;
        private Camera camera;
        /// <summary>
        /// Signed sum of drag angles since the drag began; OnDragEnd compares it against ±60
        /// degrees to decide whether the drag counts as an upgrade request.
        /// </summary>
        private float totalRotValue = 0.0f;
        private bool isBeginRot;
        /// <summary>
        /// Only refreshed by SelectItem when the material list contains the star-up coin; otherwise
        /// it keeps its earlier value.
        /// </summary>
        private bool isEnoughCoin;
        private uint coinItemId;
        /// <summary>
        /// Coins still missing, passed to the quick-buy window; for example, 50 needed with 30 held
        /// gives 20.
        /// </summary>
        private uint leftCount;

        /// <summary>
        /// Indexed by role: 0 idle glow on the button, 1 sparks while dragging, 2 success, 3
        /// failure, 4 drag hint.
        /// </summary>
        private EffectAssetItem[] effectAssets = new EffectAssetItem[5];
        private GameObject[] effectObjs = new GameObject[5];

        public long SingleID {
            get {
                return singleId;
            }
        }

        private void Start() {
            // Used only by CalculateWorldToScreenPos to place the button in screen space for the
            // drag direction.
            camera = GameObject.Find("UI Root/Camera").GetComponent<Camera>();
            UIEventListener.Get(btnClose).onClick = OnClickClose;

            // Click and drag on the same button both lead to OnRotClick, so the same coin check
            // applies to either gesture.
            UIEventListener.Get(btnRot.gameObject).onClick = OnRotClick;
            UIEventListener.Get(btnRot.gameObject).onDragStart = OnDragStart;
            UIEventListener.Get(btnRot.gameObject).onDrag = OnDragRot;
            UIEventListener.Get(btnRot.gameObject).onDragEnd = OnDragEnd;

            texBg.SetMainTexture("UI_BG/", "bg_bag_resolve");

            // 加载特效
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_fangzhi_001", btnRot.transform, true, Vector3.zero,
                (effectAsset, ojb) => {
                    // Effects load asynchronously, so slots stay null until their callbacks run;
                    // each effect starts hidden and is shown only by later state changes.
                    effectAssets[0] = effectAsset;
                    effectObjs[0] = ojb;
                    ojb.SetActive(false);
                });
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_fangzhihuohua_001", effectRoot.transform, true,
                new Vector3(170, 45),
                (effectAsset, ojb) => {
                    effectAssets[1] = effectAsset;
                    effectObjs[1] = ojb;
                    ojb.SetActive(false);
                });
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_fangzhisuccess_001", effectRoot.transform, true, Vector3.zero,
                (effectAsset, ojb) => {
                    effectAssets[2] = effectAsset;
                    effectObjs[2] = ojb;
                    ojb.SetActive(false);
                });
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_fangzhifail_001", effectRoot.transform, true, Vector3.zero,
                (effectAsset, ojb) => {
                    effectAssets[3] = effectAsset;
                    effectObjs[3] = ojb;
                    ojb.SetActive(false);
                });
            // The drag-hint effect is hidden for good once the first drag starts.
            GameHelper.LoadEffect(EffectAssetHelp.Subfolder_UI, "uifx_shop_shouzhi", effectRoot.transform, true, new Vector3(182, 53,0),
                (effectAsset, ojb) => {
                    effectAssets[4] = effectAsset;
                    effectObjs[4] = ojb;
                    ojb.SetActive(false);
                });
        }

        private void OnDestroy() {
            // Unloads all five slots, including any whose load never completed.
            for (int i = 0; i < effectAssets.Length; i++) {
                GameHelper.UnLoadEffect(effectAssets[i], effectObjs[i]);
            }
        }

        private void OnEnable() {
            // Every time the window is shown it starts empty, with the add prompt visible and no
            // item selected.
            ResetUI();
        }

        public void ResetUI() {
            singleId = 0;
            labelRateCur.text = "0";
            labelRateNext.text = "0";
            labelSuccess.text = "0";
            texIcon.UnloadAsset();
            addObj.SetActive(true);
            labelTips.SetActive(true);
            for (int i = 0, iMax = spriteStar.Length; i < iMax; ++i) {
                spriteStar[i].GetComponent<TweenAlpha>().enabled = false;
                spriteStar[i].alpha = 1;
                // All stars show the empty sprite and stop blinking until an item is chosen.
                spriteStar[i].spriteName = "s_star_b_0";
            }
            for (int i = 0, iMax = listObjs.Count; i < iMax; ++i) {
                listObjs[i].SetActive(false);
            }
        }

        public void PlayAnim(bool isSuccess, ClientData.ClientItemData itemData, Action closeAction) {
            StartCoroutine(StartPlayAnim(isSuccess, itemData, closeAction));
        }

        /// <summary>
        /// Runs as a coroutine so that the two-second wait does not block the frame.
        /// </summary>
        IEnumerator StartPlayAnim(bool isSuccess, ClientData.ClientItemData itemData, Action closeAction) {
            if (isSuccess)
                effectObjs[2].SetActive(true);
            else
                effectObjs[3].SetActive(true);

            yield return new WaitForSeconds(2.0f);

            if (isSuccess) {
                uint[] starArray = clientItem.ArrayStarRate;
                // The gain is the value at the new star minus the value at the star below it; for
                // example, array [0,100,150], star 2 and coefficient 1.2 give 180 − 120 = 60.
                double newValue = (starArray[clientItem.m_nStarRate] * clientItem.PartCoefficient);
                double preValue = (starArray[clientItem.m_nStarRate - 1] * clientItem.PartCoefficient);
                double value = newValue - preValue;
                UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("升星成功,华丽值提升了{0}点"), value.ToString("f0")));
            } else {
                UIMessageMgr.ShowMessageTips(Localization.Get("升星失败"));
            }
            effectObjs[2].SetActive(false);
            effectObjs[3].SetActive(false);

            uint maxLv = Config_t_equip_upgrade_success_rate.Singleton.MaxStarUpLevel;
            // At the maximum star there is no next-level row to look up, so the window resets
            // instead of reselecting the item.
            if (itemData.m_nStarRate >= maxLv) {
                // 物品满星
                ResetUI();
                UIMessageMgr.ShowMessageTips(Localization.Get("该物品已升到满星了"));
            } else {
                // Passes the stored close action, not closeAction, so the window's own close
                // callback is kept.
                SelectItem(itemData, act);
            }

            if (closeAction != null)
                closeAction();
        }

        public void ResetRot() {
            isBeginRot = false;
            totalRotValue = 0;
        }

        public void ShowUI(Action closeAction) {
            act = closeAction;
            // Idle glow stays off until an item is selected, because the effect may not have
            // loaded yet.
            if (effectObjs[0]!=null) {
                effectObjs[0].SetActive(false);
            }
            gameObject.SetActive(true);
        }

        public void SelectItem(ClientData.ClientItemData itemData, Action closeAction) {
            ResetRot();

            clientItem = itemData;
            act = closeAction;
            texIcon.SetIconTexture(itemData.ItemID);
            addObj.SetActive(false);
            labelTips.SetActive(false);

            // A nonzero singleId is what OnRotClick and OnDragRot use to tell that an item is
            // selected.
            singleId = clientItem.SingleID;
            // Success rate comes from the config row for the next level, star + 1.
            Item_t_equip_upgrade_success_rate starSuccess = Array.Find(Config_t_equip_upgrade_success_rate.Singleton.Array,
                s => s.f_Level == (clientItem.m_nStarRate + 1));

            labelSuccess.text = string.Format("{0}%", starSuccess.f_SuccessRate);
            uint[] starArray = clientItem.ArrayStarRate;
            double currentValue = (starArray[clientItem.m_nStarRate] * clientItem.PartCoefficient);
            // Reads one entry past the current star, so ArrayStarRate must be longer than the
            // current star count.
            double nextValue = (starArray[clientItem.m_nStarRate + 1] * clientItem.PartCoefficient);
            labelRateCur.text = currentValue.ToString("f0");
            labelRateNext.text = nextValue.ToString("f0");
            int level = itemData.m_nStarRate;

            for (int i = 0, iMax = spriteStar.Length; i < iMax; ++i) {
                spriteStar[i].GetComponent<TweenAlpha>().enabled = false;
                spriteStar[i].alpha = 1;
                // Stars 1 to 5 fill the row with one sprite; 6 and up overlay a second tier. For
                // level 7, stars 0 and 1 get b_2 and the rest b_1; for level 3, stars 0–2 get b_1
                // and the rest b_0.
                if (level > 5) {
                    spriteStar[i].spriteName = (level - 5) > i ? "s_star_b_2" : "s_star_b_1";
                } else {
                    spriteStar[i].spriteName = level <= i ? "s_star_b_0" : "s_star_b_1";
                }
            }

            // Marks the slot the next star will fill and makes it blink. Level 7 gives slot 2 as
            // b_2; level 3 gives slot 3 as b_1; level 5 moves to the second tier at slot 0.
            int next = level + 1, idx = 0;
            if (next > 5) {
                idx = level - 5;
                spriteStar[idx].spriteName = "s_star_b_2";
            } else {
                idx = level;
                spriteStar[level].spriteName = "s_star_b_1";
            }
            spriteStar[idx].GetComponent<TweenAlpha>().enabled = true;

            Item_t_equip_part_constant partConst = Array.Find(Config_t_equip_part_constant.Singleton.Array,
                s => {
                    return s.f_Part == itemData.ConfigData.f_Type2;
                });
            int[] indexArray = GameHelper.ParseIntArray(partConst.f_UpgradeConsumeIndex);
            List<RewardItemElem> reward = Array.Find(Config_t_equip_upgrade_consume_detail.Singleton.Array,
                s => {
                    // Label type is 1-based, so it is shifted to index the consume-index list
                    // parsed from the part constant.
                    return s.f_Index == indexArray[clientItem.ConfigData.f_LabelType - 1];
                }).GetConsumes(level + 1);
            coinItemId = Config_t_consume.Singleton.GetConsumeItemID(Config_t_consume.eConsumeItemType.StarUpCoin);
            uint coinCount = ClientData.ClientItem.Singleton.GetItemAllCount(coinItemId);
            for (int i = 0, iMax = listObjs.Count; i < iMax; ++i) {
                listObjs[i].SetActive(false);
            }
            // Reuses pooled cells first and adds a new child only when the pool is shorter than
            // the material list.
            for (int i = 0, iMax = reward.Count; i < iMax; ++i) {
                GameObject cell = null;
                if (listObjs.Count <= i) {
                    cell = NGUITools.AddChild(gridMat.gameObject, cellMat);
                    listObjs.Add(cell);
                } else {
                    cell = listObjs[i];
                }

                RewardItemElem consumeReward = reward[i];
                if (consumeReward.m_nItemID == coinItemId) {
                    isEnoughCoin = coinCount >= consumeReward.m_nCount;
                    if (!isEnoughCoin)
                        leftCount = consumeReward.m_nCount - coinCount;
                }
                cell.name = reward[i].m_nItemID.ToString();
                UITextureEx tex = cell.GetComponentInChildren<UITextureEx>(true);
                UILabel label = cell.GetComponentInChildren<UILabel>(true);
                tex.SetIconTexture(reward[i].m_nItemID);
                uint count = ClientData.ClientPlayer.Singleton.GetCurrencyCount(reward[i].m_nItemID);
                label.text = string.Format("{0}/{1}", CommonFunc.GetCurrencyStrNumb(count), reward[i].m_nCount);
                cell.SetActive(true);
                // The closure captures this iteration's consumeReward, so each cell opens info for
                // its own material.
                UIEventListener.Get(cell).onClick = (obj) => {
                    UI_ItemInfoWnd.Create(consumeReward.m_nItemID, consumeReward.m_nCount,
                        consumeReward.m_nMatune);
                };
            }

            // Narrower cells as the material count grows: 4 or more use 120, exactly 3 use 180,
            // and 1–2 use 360.
            if (reward.Count > 3) {
                gridMat.cellWidth = 120;
            } else if (reward.Count > 2) {
                gridMat.cellWidth = 180;
            } else {
                gridMat.cellWidth = 360;
            }
            gridMat.Reposition();

            effectObjs[0].SetActive(true);
        }

        private void OnClickClose(GameObject go) {
            HideUI();
            if (act != null)
                act();
        }

        /// <summary>
        /// Clearing singleId and clientItem makes later button clicks and drags do nothing until a
        /// new selection.
        /// </summary>
        public void HideUI() {
            singleId = 0;
            clientItem = null;
            texIcon.UnloadAsset();
            addObj.SetActive(true);
            labelTips.SetActive(true);
            gameObject.SetActive(false);
        }

        #region 事件处理
        private void OnRotClick(GameObject go) {
            // Without a selected item the click is ignored; with one, a coin shortfall opens the
            // buy flow instead of sending the request.
            if (singleId != 0) {
                if (!isEnoughCoin) {
                    ShowbuyCoin();
                    return;
                }
                ClientData.ClientItem.Singleton.OnUpGradeClothRate(singleId);
            }
        }

        private void OnDragStart(GameObject go) {
            if (effectObjs[4] != null)
                effectObjs[4].gameObject.SetActive(false);
        }

        private void OnDragRot(GameObject go, Vector2 delta) {
            // Rotation only follows the drag while an item is selected; the sparks effect replaces
            // the idle glow during the drag.
            if (singleId > 0 && isBeginRot == false) {
                effectObjs[0].SetActive(false);
                effectObjs[1].SetActive(true);

                Vector2 dragValue = delta;
                Vector3? screenPos = CalculateWorldToScreenPos(btnRot.transform.position);
                if (screenPos == null) return;
                // Vector from the button's screen position to the pointer, used to turn a straight
                // drag into rotation around the button.
                Vector2 dir = (Vector2)(Input.mousePosition - screenPos.Value);

                float xValue;
                // The dominant drag axis sets the magnitude, and the pointer's side of the center
                // sets the sign; a rightward drag of 10 above the center (dir.y > 0) gives −10.
                if (Mathf.Abs(dragValue.x) > Mathf.Abs(dragValue.y)) {
                    xValue = dragValue.x * Mathf.Sign(-dir.y);
                } else {
                    xValue = dragValue.y * Mathf.Sign(dir.x);
                }

                totalRotValue += xValue;
                btnRot.transform.Rotate(Vector3.forward, xValue, Space.World);
            }
        }

        private void OnDragEnd(GameObject go) {
            // A turn past 60 degrees either way counts as a request; the button is then snapped
            // back and the idle glow restored, whatever the outcome.
            if (totalRotValue < -60 || totalRotValue > 60) {
                OnRotClick(null);
            }
            isBeginRot = false;
            totalRotValue = 0;
            btnRot.transform.eulerAngles = Vector3.zero;
            effectObjs[0].SetActive(true);
            effectObjs[1].SetActive(false);
        }

        private void ShowbuyCoin() {
            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig(coinItemId);
            if (itemConfig == null) {
                UIMessageMgr.ShowMessageTips(Localization.Get("ItemError_34"));
                return;
            }
            string tips = string.Format(Localization.Get("CoinDontEnough"), itemConfig.f_Name);
            UIMessageMgr.ShowMessageBoxOKCancel(tips, new Common.Messenger.Callback(() =>
            {
                // After a successful quick buy, the upgrade request is sent for the same item id
                // straight away.
                UI_QuickBuyWnd.CreateWnd(coinItemId, leftCount, () =>
                {
                    ClientData.ClientItem.Singleton.OnUpGradeClothRate(singleId);
                },true);
            })); 
        }
        #endregion

        private Vector3? CalculateWorldToScreenPos (Vector3 worldPos) {
            // Camera-local coordinates are centered on the screen, so half the screen size is
            // added to move the origin to the bottom-left corner that Input.mousePosition uses.
            Vector3 pos = camera.transform.InverseTransformPoint(worldPos);
            pos.x += Screen.width * 0.5f;
            pos.y += Screen.height * 0.5f;
            return pos;
        }
    }
}

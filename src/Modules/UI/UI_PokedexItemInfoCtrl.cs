/*
 * Drives one pokedex entry card. ShowUI fills it from a pokedex config row for the given sex: it
 * poses the preview character, lists the suit's cloth items, shows either collection progress or a
 * claimable-reward effect, and loads the reward icon. Progress and claimed state come from the
 * ClientItem singleton. RefreshBtnState runs after the label is set, so a claimed reward overrides
 * it. Awake wires click handlers that broadcast a refresh message or open the item info window for
 * the reward. OnDisable releases loaded assets and hides the cloth buttons before the card is
 * shown again.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;
using ClientData;
using Common;
using System;
using System.Collections.Generic;



namespace Modules.UI
{
    public class UI_PokedexItemInfoCtrl : MonoBehaviour
    {
        [UnityEngine.SerializeField]
        private UILabel suitNameLbl;
        [UnityEngine.SerializeField]
        private TweenAlpha btnTweenAlpha;
        [UnityEngine.SerializeField]
        private UILabel cpValLbl;
        [UnityEngine.SerializeField]
        private UISprite gotRewardSpr;
        [UnityEngine.SerializeField]
        private UITexture characterTex;
        [UnityEngine.SerializeField]
        private UICharacterTextureCtrl characterCtrl;
        [UnityEngine.SerializeField]
        private GameObject modelRoot;
        [UnityEngine.SerializeField]
        private TweenAlpha roleTexTA;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject btnCtrlObj;
        [UnityEngine.SerializeField]
        private UIWidget btnParentWidget;
        [UnityEngine.SerializeField]
        private UITexture rewardIconTex;
        [UnityEngine.SerializeField]
        private PokedexClothItemCtrl[] clothBtnArray;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject effectRoot;
        [UnityEngine.SerializeField]
        private UnityEngine.GameObject detailBtn;

        private List<RewardItemElem> rewardList = new List<RewardItemElem>();
        private GameObject go = null;
        private EffectAssetItem effAssetItem = null;
        private GameObject canGetRewardEffectObj = null;
        private MainImageAssetItem iconAssetItem = null;
        private ClientData.ClientItemData rewardItemData = null;
        private bool isGot = true;
        private bool isCanGetReward = false;

        private Item_t_pokedex CurrConfig = null;
        private int totalCounty = 0;
        private int currCount = 0;
        void Awake()
        {
            // Clicks are wired once here. ShowUI only changes the data the handlers read, such as
            // rewardItemData.
            UIEventListener.Get(btnCtrlObj).onClick = OnClickRoleTex;
            UIEventListener.Get(rewardIconTex.cachedGameObject).onClick = OnClickGetRewardBtn;
            UIEventListener.Get(detailBtn).onClick = OnClickDetailBtn;
        }

        void OnClickRoleTex(GameObject go)
        {
            // Broadcasts this instance along with the message, so listeners receive the exact card
            // that was clicked.
            Common.Messenger.Messenger<UI_PokedexItemInfoCtrl>.Broadcast("RefreshPokedexDetailedBtnState", this);
        }

        /// <summary>
        /// 显示button
        /// </summary>
        public void ShowBtn()
        {
            btnTweenAlpha.PlayForward();
        }

        /// <summary>
        /// 隐藏button
        /// </summary>
        public void HideBtn()
        {
            btnTweenAlpha.PlayReverse();
        }

        /// <summary>
        /// Looks up gameObject lazily on first access and returns the cached reference after that.
        /// </summary>
        public GameObject CacheObject
        {
            get
            {
                if (null == go)
                {
                    go = gameObject;
                }
                return go;
            }
        }

        // 是否为显示中
        public bool IsShowing
        {
            get
            {
                // The comparison is exact, so any alpha short of 1, such as partway through a
                // fade, reports false.
                return btnParentWidget.alpha == 1f;
            }
        }

        #region[显示时调用]--将固定的一套衣服穿上--不需要随机
        /// <summary>
        /// 显示时调用
        /// </summary>
        public void ShowUI(Item_t_pokedex config, ClientData.Sex_Type sex, NewPlayer.UIPlayer mCharacter = null)
        {
            // With a null config every setup step is skipped, but the card is still activated and
            // its role texture faded in.
            if (config != null)
            {
                string[] clothIDList = null;
                CurrConfig = config;
                //显示名字
                if (sex == ClientData.Sex_Type.Man)
                {
                    suitNameLbl.text = config.f_MalePokedexName;
                    // Entries are split on '|' with empty ones dropped, so "101||102|" yields two
                    // IDs. For a sex other than Man or Girl the list stays null. The cloth and
                    // count setup below is then skipped, and totalCounty and currCount keep their
                    // values from the previous call.
                    clothIDList = config.f_MaleEquipList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                }
                else if (sex == ClientData.Sex_Type.Girl)
                {
                    suitNameLbl.text = config.f_FemalePokedexName;
                    clothIDList = config.f_FemaleEquipList.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                }
                string animName = "";
                //显示角色正面的展示
                if (mCharacter != null)
                {
                    // Pokedex types 0 to 4 each pick a fixed animation. Any other type leaves
                    // animName at its initial value when PlayCommonAnim is called.
                    if (config.f_PokedexType == 0)
                    {
                        animName = "tujian_jinsenianhua";
                    }
                    else if(config.f_PokedexType == 1)
                    {
                        animName = "tujian_liuxingfengshang";
                    }
                    else if (config.f_PokedexType == 2)
                    {
                        animName = "tujian_zuizhonghuanxiang";
                    }
                    else if (config.f_PokedexType == 3)
                    {
                        animName = "tujian_shiguangrenran";
                    }
                    else if (config.f_PokedexType == 4)
                    {
                        animName = "tujian_huangjiaguizu";
                    }
                    mCharacter.model.PlayCommonAnim(animName);
                    // The render camera is sized to the texture that displays the character.
                    mCharacter.CreateRoleCamera(characterTex.width, characterTex.height);
                }
                // Assigned even when mCharacter is null.
                characterCtrl.TargetPlayer = mCharacter;
                if (clothIDList != null)
                {
                    totalCounty = clothIDList.Length;
                    // All buttons are hidden first, so slots left over from an earlier, longer
                    // suit do not stay visible.
                    for (int i = 0, length = clothBtnArray.Length; i < length; i++)
                    {
                        clothBtnArray[i].HideUI();
                    }
                    // Only as many IDs as there are buttons are shown. With 6 IDs and 4 buttons, 4
                    // are shown while totalCounty still counts 6. Each ID must parse as an
                    // unsigned integer, or UInt32.Parse throws.
                    for (int i = 0, imax = Mathf.Min(clothIDList.Length, clothBtnArray.Length); i < imax; i++)
                    {
                        uint clothID = UInt32.Parse(clothIDList[i]);
                        clothBtnArray[i].ShowUI(clothID, (ushort)config.f_PokedexID);
                    }
                    // The collected count is looked up by pokedex ID in the ClientItem singleton.
                    currCount = CSingleton<ClientData.ClientItem>.Singleton.GetSuitCountByID((ushort)CurrConfig.f_PokedexID);
                }
                //判断是收集到合成已经领取 收集的图鉴数量>=服装总量,并且没有合成过就可进行兑换,已经兑换过也可显示可兑换奖励获取星星效果--容错，不进行提交合成判断,兑换按底层
                isGot = CSingleton<ClientData.ClientItem>.Singleton.CheckIsGotPokedexRewardById((ushort)CurrConfig.f_PokedexID);
                // isCanGetReward is reassigned only when something is collected, the suit has
                // items and the reward is unclaimed; otherwise it keeps its prior value. With 5 of
                // 5 collected and unclaimed it becomes true; with 3 of 5 it becomes false.
                if (currCount > 0 && totalCounty > 0 && !isGot)
                {
                    isCanGetReward = currCount >= totalCounty ? true : false;
                }
                if (isCanGetReward)
                {
                    effAssetItem = new EffectAssetItem(EffectAssetHelp.Subfolder_UI, "UIFX_Tujian");
                    // The effect prefab loads asynchronously and is parented under effectRoot in
                    // the callback.
                    effAssetItem.Load(() =>
                    {
                        //挂载图鉴中的特效
                        canGetRewardEffectObj = NGUITools.AddChild(effectRoot, effAssetItem.Prefab as UnityEngine.GameObject);
                        canGetRewardEffectObj.SetActive(true);
                    });
                    cpValLbl.text = Localization.Get("CanGetPokedexReward");
                }
                else
                {
                    // Progress reads as collected over total, for example 3/5.
                    cpValLbl.text = string.Format("{0}/{1}", currCount.ToString(), totalCounty.ToString());
                }
                //控制是否有勾选
                RefreshBtnState();
                //显示物品奖励
                List<GameHelper.RewardItem> rooList = new List<GameHelper.RewardItem>();
                // The reward string is chosen by the logged-in player's role sex, not by the sex
                // argument. Only its first parsed entry is used, so the string must contain at
                // least one reward.
                rooList = GameHelper.ParseRewards((CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == (byte)ClientData.Sex_Type.Man ? CurrConfig.f_RewardMale : CurrConfig.f_RewardFemale));
                rewardItemData = ClientItemData.CreateItem(rooList[0].ItemID,(uint)rooList[0].ItemCount);
                if (rewardItemData != null)
                {
                    RewardItemElem re = new RewardItemElem();
                    re.m_nItemID = rewardItemData.ItemID;
                    re.m_nCount = rewardItemData.Count;
                    rewardList.Add(re);
                    //显示icon,异步读取Icon，为空设置icon
                    if (iconAssetItem == null)
                    {
                        // The icon asset is built only when none exists. OnDisable destroys it and
                        // sets it to null, so a fresh one is made on the next show after the card
                        // was disabled.
                        iconAssetItem = new MainImageAssetItem("ItemIcon/", rewardItemData.GetTxIconName(CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex), true, false);
                    }
                    iconAssetItem.Load(() =>
                    {
                        // The texture is assigned only when the asynchronous load completes.
                        rewardIconTex.mainTexture = iconAssetItem.TexObject;
                    });
                }
            }
            gameObject.SetActive(true);
            roleTexTA.PlayForward();
        }
        #endregion

        /// <summary>
        /// 删除特效
        /// </summary>
        private void DestroyEffect()
        {
            // The null checks let this run safely even when no effect was loaded.
            if (effAssetItem != null)
            {
                effAssetItem.Destroy();
                effAssetItem = null;
            }
            if (null != canGetRewardEffectObj)
                GameObject.Destroy(canGetRewardEffectObj);
        }

        /// <summary>
        /// 刷新button状态
        /// </summary>
        void RefreshBtnState()
        {
            // The claimed mark follows isGot. When the reward is claimed, the label reverts to the
            // count form and the claim effect is removed, overriding the claimable text that
            // ShowUI set just before.
            gotRewardSpr.cachedGameObject.SetActive(isGot);
            if (isGot)
            {
                //已经领取--显示所有种类获取的个数，不显示兑换--删除可合成的特效,控制勾选状态
                cpValLbl.text = string.Format("{0}/{1}", currCount.ToString(), totalCounty.ToString());
                DestroyEffect();
            }
        }
        #region[隐藏模型]
        /// <summary>
        /// 隐藏模型
        /// </summary>
        public void HideRoleModel(bool isDestroy = false)
        {
            //隐藏图片模型
            modelRoot.SetActive(false);
            characterCtrl.TargetPlayer = null;
        }
        #endregion
        public void OnClickGetRewardBtn(GameObject go)
        {
        }

        /// <summary>
        /// 打开物品信息界面
        /// </summary>
        /// <param name="go"></param>
        private void OnClickDetailBtn(GameObject go)
        {
            // Does nothing until ShowUI has created the reward item data. After that, it opens the
            // item info window with that item as its data.
            if (rewardItemData != null)
            {
                UIManager.ShowUISync(UIFlag.ui_item_info, UIFlag.none, rewardItemData, UIFlag.none);
            }
        }

        void OnDisable()
        {
            // Teardown on disable releases the icon asset and its texture, hides every cloth
            // button and destroys the effect.
            if (iconAssetItem != null)
            {
                iconAssetItem.Destroy();
                iconAssetItem = null;
                rewardIconTex.mainTexture = null;
            }
            for (int i = 0, length = clothBtnArray.Length; i < length; i++)
            {
                clothBtnArray[i].HideUI();
            }
            DestroyEffect();
        }
    }
}

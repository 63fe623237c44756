/*
 * Runs the star-chart draw panel: one and ten draw buttons, a drop preview, an animation toggle,
 * and a spinning plate effect. CallChart checks that the player has enough chart items; it opens
 * quick buy if not, and otherwise records which first-display items the player lacks and sends the
 * draw request. The server reply arrives through the "OnChartCallRes" message. It either plays a
 * timed spin with Invoke callbacks or shows the rewards at once. ShowRewardUI then compares the
 * rewards with the recorded missing items to decide whether to open the first-show window, and
 * clears the record.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using JallaRa.Network.Utility;
using JallaRa;
using Common.Messenger;
using Modules;
using Modules.UI;
using ClientData;

public class UI_ConstellationStarPlateWidget : UI_BaseWidget
{
    /// <summary>
    /// The toggle is static, so the choice is kept across instances of this widget.
    /// </summary>
    static bool isShowAnim = true;

    [SerializeField]
    private GameObject m_btnOpenOne;    //开启1次按键
    [SerializeField]
    private GameObject m_btnOpenTen;    //开启10次按键
    [SerializeField]
    private UILabel m_labelPrice;
    [SerializeField]
    private UIRenderQueueSorter m_effectParent;
    [SerializeField]
    private GameObject m_btnWatchRewards;
    [SerializeField]
    private UILabel m_labelName;
    [SerializeField]
    private GameObject m_upProbability; //up提示框
    [SerializeField]
    private GameObject m_AnimBtn;
    [SerializeField]
    private UISprite m_AnimSelectBtn;
    private EffectAssetItem m_assetEffect;
    private GameObject m_objEffect1;
    private GameObject m_objEffect2;
    private uint m_tempCount;

    private void Awake()
    {
        // The listener is added in Awake and removed in OnDestroy, so each instance handles
        // replies only while it exists.
        Messenger<GameMsg_S2C_StarSign_OpenChartRes>.AddListener("OnChartCallRes", OnChartCallRes);
    }

    private void Start()
    {
        UIEventListener.Get(m_btnOpenOne).onClick = OnClickOpenOne;
        UIEventListener.Get(m_btnOpenTen).onClick = OnClickOpenTen;
        UIEventListener.Get(m_btnWatchRewards).onClick = OnClickWatchRewards;
        UIEventListener.Get(m_AnimBtn).onClick = OnClickShowAnim;
        m_assetEffect = new EffectAssetItem(EffectAssetHelp.Subfolder_UI_StarSign, "uifx_xingzuo_zhuanpan");
        m_assetEffect.Load(() =>
        {
            // The effect has two children: zhuanpan01 is the idle plate and zhuanpan02 is the
            // spinning plate. ShowEffect switches between them.
            var effectObj = NGUITools.AddChild(m_effectParent.gameObject, (GameObject)m_assetEffect.Prefab);
            m_objEffect1 = effectObj.transform.Find("zhuanpan01").gameObject;
            m_objEffect2 = effectObj.transform.Find("zhuanpan02").gameObject;
            m_effectParent.Initialize();
            ShowEffect(true);
        });

        // The grey point means the animation is on, and the selected point means it is skipped.
        if (isShowAnim == true)
        {
            m_AnimSelectBtn.spriteName = "point_grey";
        }
        else
        {
            m_AnimSelectBtn.spriteName = "point_selected";
        }
    }

    void OnDestroy()
    {
        Messenger<GameMsg_S2C_StarSign_OpenChartRes>.RemoveListener("OnChartCallRes", OnChartCallRes);
        // A spin that is still pending when the widget is destroyed would leave the input mask up,
        // so it is removed here.
        if (isCallEffect)
        {
            UIMessageMgr.ShowMsgEmptyMask(false, null);
        }
    }

    private void ShowEffect(bool normal)
    {
        // Before the effect has loaded, both objects are null and the call does nothing.
        if (m_objEffect1 && m_objEffect2)
        {
            m_objEffect1.SetActive(normal);
            m_objEffect2.SetActive(!normal);
        }
    }

    private void OnClickShowAnim(GameObject go)
    {
        if (isShowAnim == true)
        {
            isShowAnim = false;
            m_AnimSelectBtn.spriteName = "point_selected";
        }
        else
        {
            isShowAnim = true;
            m_AnimSelectBtn.spriteName = "point_grey";
        }
    }

    private void OnClickWatchRewards(GameObject go)
    {
        var currStarSignData = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientStarSign>.Singleton.CurrStarSignID);
        var roleSex = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex;
        var dropIds = (roleSex == Sex_Type.ST_MALE ? currStarSignData.Config.f_ChartDropIDM : currStarSignData.Config.f_ChartDropIDF).Split('|');
        List<ClientItemData> drops = new List<ClientItemData>();
        Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
        for (int i = 0; i < dropIds.Length; i++)
        {
            var dropItem = Config_t_drop.Singleton.GetConfig(uint.Parse(dropIds[i]));
            for (int j = 0; j < dropItem.m_DropData.Count; j++)
            {
                // The dictionary removes duplicate item IDs across all drop tables. The first
                // count seen for an ID is the one shown.
                if (!dictionary.ContainsKey(dropItem.m_DropData[j].ItemID))
                {
                    dictionary.Add(dropItem.m_DropData[j].ItemID, 1);
                    drops.Add(ClientItemData.CreateItem(dropItem.m_DropData[j].ItemID, (uint)dropItem.m_DropData[j].ItemCount));
                }
            }
        }
        UI_ItemRewardPreviewWnd.Create(drops.ToArray());
    }

    private void OnClickOpenOne(GameObject go)
    {
        CallChart(1);
    }

    private void OnClickOpenTen(GameObject go)
    {
        CallChart(10);
    }

    private void CallChart(uint count)
    {
        var ownCount = CSingleton<ClientItem>.Singleton.GetItemAllCount(CSingleton<ClientStarSign>.Singleton.m_StarChartItemID);
        // The cost is the count times the price. With price 5, ten draws need 50. Owning 32 leaves
        // 18 short, and that amount goes to the quick buy window.
        var needCount = count * CSingleton<ClientStarSign>.Singleton.m_StarChartPrice;
        if (needCount > ownCount)
        {
            m_tempCount = needCount - ownCount;
            UIMessageMgr.ShowMessageBoxOKCancel(Localization.Get("EIsBuyStarSand"), MsgBoxOK_OpenQuickBuy, null, null);
        }
        else
        {
            // Counts other than 1 are sent as type 10. The only callers pass 1 or 10.
            byte type = count == 1 ? (byte)1 : (byte)10;
            //first
            CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
            var star = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientStarSign>.Singleton.CurrStarSignID);
            if (star != null)
            {
                var firstItemIds = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.ST_MALE ? star.Config.FirstDisplayMaleList : star.Config.FirstDisplayFemaleList;
                for (int i = 0; i < firstItemIds.Count; i++)
                {
                    if (CSingleton<ClientItem>.Singleton.GetItemAllCount(firstItemIds[i]) == 0)
                    {
                        CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Add(firstItemIds[i]);
                    }
                }
            }
            CSingleton<ClientStarSign>.Singleton.ChartCall(type);
        }
    }

    private void MsgBoxOK_OpenQuickBuy()
    {
        var extendData = new UI_QuickBuyWnd.QuickBuyExData();
        extendData.buyID = CSingleton<ClientStarSign>.Singleton.m_StarChartItemID;
        extendData.buyCount = m_tempCount;
        UIManager.ShowUISync(UIFlag.ui_quick_buy, extendData);
    }

    private bool isCallEffect = false;
    private List<RewardItemElem> m_listRewardItem;
    private void OnChartCallRes(GameMsg_S2C_StarSign_OpenChartRes msg)
    {
        // This runs four seconds later whether the reply succeeded or failed, and switches the
        // effect back to the idle plate.
        Invoke("OnPlayOpenEffectFinished", 4.0f);
        if (msg.m_nMsgCode == 0)
        {
            m_listRewardItem = msg.m_listRewards;
            // Timeline with the animation on: at 0 s the rotate sound plays and the spin effect
            // starts, at 2 s the light sound plays, at 3 s the mask is removed and rewards are
            // shown, and at 4 s the plate goes idle.
            if (isShowAnim == true)
            {
                //播放声音
                AudioManager.PlayAudio("starchart_rotate", eAudioChannel.Sound_UI, null, -1f);
                ShowEffect(false);
                Invoke("PlayAudioXuanGuang", 2.0f);
                Invoke("OnChartRotationFinish", 3.0f);
                isCallEffect = true;
                // The empty mask blocks input during the spin. isCallEffect records that it is up.
                UIMessageMgr.ShowMsgEmptyMask(true, null);
            }
            else
            {
                ShowRewardUI();
            }
        }
        else
        {
            // A nonzero code is used as a localization key for the error text.
            UIMessageMgr.ShowMessageBoxOnlyOK(Localization.Get(msg.m_nMsgCode.ToString()), null, null);
        }
    }

    //开启结束自动回到圆盘
    void OnPlayOpenEffectFinished()
    {
        ShowEffect(true);
    }

    //播放抽取后的炫光声音
    void PlayAudioXuanGuang()
    {
        AudioManager.PlayAudio("starchart_light", eAudioChannel.Sound_UI, null, -1f);
    }

    void OnChartRotationFinish()
    {
        isCallEffect = false;
        UIMessageMgr.ShowMsgEmptyMask(false, null);
        ShowRewardUI();
    }

    void ShowRewardUI()
    {
        UIManager.ShowUISync(UIFlag.ui_item_reward, UIFlag.ui_constellation_inject_sand, m_listRewardItem, UIFlag.none);
        var star = CSingleton<ClientStarSign>.Singleton.GetStarSignData(CSingleton<ClientStarSign>.Singleton.CurrStarSignID);
        if (star != null)
        {
            //firstshow
            var rewardIDs = new List<uint>();
            for (int i = 0; i < m_listRewardItem.Count; i++)
            {
                rewardIDs.Add(m_listRewardItem[i].m_nItemID);
            }
            // Reward IDs that also appear in the sex-specific first-display list are checked
            // against the missing IDs recorded in CallChart. Duplicates are dropped.
            var sameIDs = star.Config.GetSameFirstDisplayList((byte)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex, rewardIDs);
            //先拿和首显一样的道具ID
            if (sameIDs.Count > 0)
            {
                var firstItemIds = new List<uint>();  //首显的道具ID
                for (int i = 0; i < sameIDs.Count; i++)
                {
                    if (!firstItemIds.Contains(sameIDs[i]) && CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Contains(sameIDs[i]))
                    {
                        firstItemIds.Add(sameIDs[i]);
                    }
                }

                if (firstItemIds.Count > 0)
                {
                    var extendData = new UI_FirstShowWnd.FirstShowParam();
                    // The window gets the whole first-display list plus the subset that is new to
                    // the player.
                    extendData.equipIDs = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex == Sex_Type.ST_MALE ? star.Config.FirstDisplayMaleList : star.Config.FirstDisplayFemaleList;
                    extendData.firstShowIDs = firstItemIds;
                    UI_FirstShowWnd.CreateUI(extendData);
                }
            }
        }
        // The record is cleared after each reply, so a later draw starts from a fresh snapshot.
        CSingleton<ClientItem>.Singleton.FirstShowNotHaveIDs.Clear();
    }

    public void Reset(Item_t_star_sign config)
    {
        m_labelPrice.text = CSingleton<ClientStarSign>.Singleton.m_StarChartPrice.ToString();
        m_labelName.text = string.Format(Localization.Get("[ffffff]{0}[-][ef97ff]星盘"), config.f_StarSignName);
        ShowEffect(true);
        // The up-probability notice is shown only while the config's up window covers the saved
        // server time.
        m_upProbability.SetActive(config.IsInUpProbabilityTime(CSingleton<ClientPlayer>.Singleton.SavedServerTime));
    }
}

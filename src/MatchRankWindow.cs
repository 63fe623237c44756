/*
 * Two NGUI list cells for a ranking window. One shows a player's rank row (rank, score, name, head
 * photo, frame and VIP badge) and passes button clicks back to its owner through a stored
 * delegate. The other shows a rank bracket with its reward items, building them over several
 * frames and reusing cached item controls between calls. Both look up their child widgets by name
 * from a GameObjectContainer in Awake, so Show and Init rely on Awake having run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Common;
using ClientData;
using JallaRa;
using JallaRa.Network;
using Modules.UI;

public class UI_Cell_PlayerRankItem : MonoBehaviour
{
    /// <summary>
    /// Callback passed in through Show; it receives this cell and the clicked object.
    /// </summary>
    Action<UI_Cell_PlayerRankItem, GameObject> OnClickPlayerInfoItemEvent;

    GameObjectContainer m_Container;
    UILabel m_UILabelRank;
    UITexture m_TextureHeadBg;
    UITexture m_TextureHead;
    GameObject m_GoVip;
    UILabel m_UILabelName;
    GameObject m_BtnPlayerInfo;
    /// <summary>
    /// Role id of the row's first player, public so click handlers can read which player the cell
    /// shows. A Show with null data leaves the previous value in place.
    /// </summary>
    public uint m_RoleID;
    UILabel m_UILabelScore;
    GameObject m_UILabelNullData;

    /// <summary>
    /// VIP badge created on demand by SetVip under m_GoVip, then reused on later Show calls.
    /// </summary>
    private UI_VIPIcon m_vipIcon;

    CRankRowInfo m_RankItemData;
    Common.MainImageAssetItem m_ImageAssetHeadBg;




    void Awake()
    {
        m_Container = gameObject.GetComponent<GameObjectContainer>();
        m_UILabelRank = m_Container.GetComponent<UILabel>("m_UILabelRank");
        m_TextureHeadBg = m_Container.GetComponent<UITexture>("m_TextureHeadBg");
        m_TextureHead = m_Container.GetComponent<UITexture>("m_TextureHead");
        m_GoVip = m_Container.GetGameObj("m_GoVip");
        m_UILabelName = m_Container.GetComponent<UILabel>("m_UILabelName");
        m_BtnPlayerInfo = m_Container.GetGameObj("m_BtnPlayerInfo");
        m_UILabelScore = m_Container.GetComponent<UILabel>("m_UILabelScore");
        m_UILabelNullData = m_Container.GetGameObj("m_UILabelNullData");
    }

    /// <summary>
    /// Null data puts the cell in its empty state: the optional empty-data label shows and every
    /// row widget is hidden. It then returns before the stored data, role id or callback are
    /// changed.
    /// </summary>
    public void Show(CRankRowInfo data, Action<UI_Cell_PlayerRankItem, GameObject> playerInfoItemEvent)
    {
        // Rebinds the button on every call; assigning onClick replaces the earlier handler, so
        // repeated Show calls don't stack handlers.
        InitEvent();
        bool isOpen = data != null;
        if (m_UILabelNullData != null)
        {
            m_UILabelNullData.SetActive(!isOpen);
        }
        m_TextureHeadBg.gameObject.SetActive(isOpen);
        m_TextureHead.gameObject.SetActive(isOpen);
        m_UILabelName.gameObject.SetActive(isOpen);
        m_BtnPlayerInfo.gameObject.SetActive(isOpen);
        m_UILabelScore.gameObject.SetActive(isOpen);
        m_GoVip.gameObject.SetActive(isOpen);
        if (!isOpen) return;
            

        m_RankItemData = data;
        // Expects the row to hold at least one player entry; only the first one is displayed.
        CRankPlayerInfo item = data.m_listPlayersInfo[0];
        m_RoleID = item.m_Info.m_nRoleID;
        ShowHead(item);
        // Passing the field by ref lets SetVip store a newly created badge back into m_vipIcon.
        SetVip(item, ref m_vipIcon, m_GoVip.transform);
        // The rank label is optional on the prefab, so it is checked through Unity's bool
        // conversion before use.
        if (m_UILabelRank)
        {
            m_UILabelRank.text = $"{m_RankItemData.m_nRank}";
        }

        m_UILabelScore.text = $"{m_RankItemData.m_nValue}";
        m_UILabelName.text = item.m_Info.m_strName;
        OnClickPlayerInfoItemEvent = playerInfoItemEvent;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Loads the frame texture asynchronously, requests the head photo by the player's role id and
    /// the local player's server id, then attaches the dynamic frame effect. Without a frame name
    /// it returns early, so neither the photo nor the effect is loaded.
    /// </summary>
    void ShowHead(CRankPlayerInfo data)
    {
        if (data == null)
        {
            return;
        }
        string frameName = ItemCommonDef.GetPlayerFrameName(data.m_Info.m_nHeadFrame);
        if (string.IsNullOrEmpty(frameName))
        {
            return;
        }
        m_TextureHeadBg.transform.localScale = Vector3.one;
        m_ImageAssetHeadBg = new MainImageAssetItem("ItemIcon/", frameName, true, false);
        m_ImageAssetHeadBg.Load(() =>
        {
            m_TextureHeadBg.mainTexture = m_ImageAssetHeadBg.TexObject;
        });

        //头像协议
        PhotoLoadHelp.instance.LoadPhotoHeadItem(ClientPlayer.Singleton.RoleInfo.SereverID, data.m_Info.m_nRoleID, (Sex_Type)data.m_Info.m_nSex, (PhotoItem _data)=> {
            m_TextureHead.mainTexture = _data.texture;
        });
        // 556 is the same key that OnDestroy passes to UnLoadEffect_DynamicFrame.
        GameHelper.LoadEffect_DynamicFrame(data.m_Info.m_nHeadFrame, m_TextureHeadBg, m_TextureHead, Vector3.zero, 556);
    }

    /// <summary>
    /// The badge shows only for a positive VIP level that isn't hidden. Otherwise m_GoVip is hidden
    /// and an existing badge is set to level 0 rather than destroyed, so the next row can reuse it.
    /// </summary>
    void SetVip(CRankPlayerInfo info, ref UI_VIPIcon vipIcon, Transform parentTran)
    {
        if (info.m_Info.m_nVipLev > 0 && !info.m_Info.m_bHideVIP)
        {
            m_GoVip.gameObject.SetActive(true);
            if (vipIcon == null)
            {
                vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.m_Info.m_nVipLev, parentTran, new Vector3(0, 0, 0));
            }
            else
            {
                vipIcon.SetVipLevel((int)info.m_Info.m_nVipLev);
            }
        }
        else
        {
            m_GoVip.gameObject.SetActive(false);
            if (vipIcon != null)
            {
                vipIcon.SetVipLevel(0);
            }
        }
    }

    void InitEvent()
    {
        UIEventListener.Get(m_BtnPlayerInfo).onClick = ClickPlayerInfoItemEvent;
    }

    /// <summary>
    /// Forwards the click only once a callback has been supplied by Show.
    /// </summary>
    void ClickPlayerInfoItemEvent(GameObject go)
    {
        if(OnClickPlayerInfoItemEvent != null)
        {
            OnClickPlayerInfoItemEvent(this, go);
        }
    }

    /// <summary>
    /// Releases the frame effect that ShowHead registered under key 556.
    /// </summary>
    private void OnDestroy()
    {
        GameHelper.UnLoadEffect_DynamicFrame(556);
    }
}

/// <summary>
/// Cell for one reward bracket from a rank config row: a rank background and label, plus a
/// scrollable grid of reward items.
/// </summary>
public class UI_Cell_RankRewardItem : MonoBehaviour
{
    GameObjectContainer m_Container;

    [SerializeField]
    UILabel m_UILabelRank;

    [SerializeField]
    UIGrid m_RewardGrid;

    [SerializeField]
    UIScrollView m_ScrollView;

    [SerializeField]
    UISprite m_RankBg;

    Item_t_summit_duel_rank m_RankRewardConfig;
    List<GoodsItemCtrl> m_rewardsCache;


    void Awake()
    {
        // Serialized references are overwritten by these container lookups, so the container's
        // named entries win over inspector assignments.
        m_Container = gameObject.GetComponent<GameObjectContainer>();
        m_UILabelRank = m_Container.GetComponent<UILabel>("m_UILabelRank");
        m_RewardGrid = m_Container.GetComponent<UIGrid>("m_RewardGrid");
        m_ScrollView = m_Container.GetComponent<UIScrollView>("m_ScrollView");
        m_RankBg = m_Container.GetComponent<UISprite>("m_RankBg");
    }

    /// <summary>
    /// Can be called repeatedly because the reward cache persists across calls. The coroutine runs
    /// on the shared UICoroutine runner, so it belongs to that component rather than to this cell.
    /// </summary>
    public void Init(Item_t_summit_duel_rank itemConfig)
    {
        if (m_rewardsCache == null)
        {
            m_rewardsCache = new List<GoodsItemCtrl>();
        }
        m_RankRewardConfig = itemConfig;
        ShowRankLabel();
        Modules.UI.UICoroutine.uiCoroutine.StartCoroutine(ShowRankRewardItem());
    }

    void ShowRankLabel()
    {
        // Ranks 1 to 3 get their own numbered background and hide the label; for example, start 2
        // uses image_rankItemBg_2. Later brackets share one background and show the label.
        if (m_RankRewardConfig.f_RankingStart > 3)
        {
            m_RankBg.spriteName = "image_rankItem";
            m_UILabelRank.gameObject.SetActive(true);
        }
        else
        {
            m_RankBg.spriteName = $"image_rankItemBg_{m_RankRewardConfig.f_RankingStart}";
            m_UILabelRank.gameObject.SetActive(false);
        }

        // A single rank shows its number. A bracket starting above 100 fills the localized format
        // with start - 1, so start 101 gives 100. Otherwise the label shows start-end, for example
        // 4-10.
        if (m_RankRewardConfig.f_RankingStart == m_RankRewardConfig.f_RankingEnd)
        {
            m_UILabelRank.text = $"{m_RankRewardConfig.f_RankingStart}";
            return;
        }
        if (m_RankRewardConfig.f_RankingStart > 100)
        {
            m_UILabelRank.text = string.Format(Localization.Get("{0}名以后"), m_RankRewardConfig.f_RankingStart - 1);
            return;
        }
        m_UILabelRank.text = $"{m_RankRewardConfig.f_RankingStart}-{m_RankRewardConfig.f_RankingEnd}";
    }

    /// <summary>
    /// This adds one reward per frame and reuses cached items. Cached items past the new count are
    /// hidden.
    /// </summary>
    IEnumerator ShowRankRewardItem()
    {
        // Chooses the male or female reward string by the local player's sex, not by the ranked
        // player's.
        string rewardsString = ClientPlayer.Singleton.RoleInfo.RoleSex == Sex_Type.Boy ? m_RankRewardConfig.f_MaleReward : m_RankRewardConfig.f_FemaleReward;
        var rewardsList = GameHelper.ParseRewards(rewardsString);
        for (int i = 0; i < rewardsList.Count; i++)
        {
            GoodsItemCtrl item;
            // Existing controls are reused by index; new ones are created under the grid, attached
            // to the scroll view and added to the cache.
            if (i < m_rewardsCache.Count)
            {
                item = m_rewardsCache[i];
            }
            else
            {
                item = GoodsItemCtrl.Create(m_RewardGrid.gameObject);
                item.AddScrollView(m_ScrollView);
                m_rewardsCache.Add(item);
            }
            item.Show(rewardsList[i]);
            item.SetScale(0.45f);
            yield return null;
        }
        for (int i = rewardsList.Count; i < m_rewardsCache.Count; i++)
        {
            m_rewardsCache[i].Hide();
        }
        // Runs once after the last item is shown and the surplus hidden, so the grid lays out the
        // final set.
        m_RewardGrid.Reposition();
    }
}

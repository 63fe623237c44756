/*
 * Shows head icons for the players in a bet round, a few robot heads, and a title with their
 * combined count. The player-list event from ClientDreamIsLand rebuilds or clears the heads, and a
 * bet reply adds the local player when no head is shown yet. Real players are kept in DicAllPlayer
 * by role ID. Robots live in the singleton's BetRobList, so the same robots are recreated each
 * time the list is rebuilt.
 */
using ClientData;
using System;
using System.Collections.Generic;
using JallaRa;
using JallaRa.Network.Utility;
using UnityEngine;
using static ClientData.ClientDreamIsLand;
public class UI_DreamisLand_BetPlayer : MonoBehaviour
{
    //参与玩家标题
    [SerializeField] private UIGrid m_grid;
    [SerializeField] private UILabel lb_title;
    [SerializeField] private GameObject m_prefab;
   
    /// <summary>
    /// Keyed by role ID; a key that is present means that player's head has already been created.
    /// </summary>
    private Dictionary<int, PlayerHeadItem> DicAllPlayer = new Dictionary<int, PlayerHeadItem>();   //已经创建过的玩家
    private int BetType;    //下注的类型
    private string str_titile;
    void Awake()
    {
        CSingleton<ClientDreamIsLand>.Singleton.OnBetPlayerInfo += OnTeamChange;
        CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes += OnJettonSuc;
    }
    void Start()
    {
        // Localized title format whose {0} receives the head count.
        str_titile = Localization.Get("参与玩家：[EA6700]{0}[-]人");
    }
    private void OnDestroy()
    {
        CSingleton<ClientDreamIsLand>.Singleton.OnBetPlayerInfo -= OnTeamChange;
        CSingleton<ClientDreamIsLand>.Singleton.OnBetSuccessRes -= OnJettonSuc;
    }
 
    private void OnTeamChange()
    {
        //显示所有队员
        List<BetPlayerInfo> infoList = CSingleton<ClientDreamIsLand>.Singleton.BetPlayerInfoList;
        // A null or empty list clears every player and robot head instead of adding any.
        if (infoList == null || infoList.Count == 0)  //无人员时删之前的角色
            DeletePlayers();
        else   TeamAdd(infoList);

        // The title counts real player heads plus the robots stored in BetRobList.
        lb_title.text = string.Format(str_titile, (DicAllPlayer == null ? 0 : DicAllPlayer.Count) + (CSingleton<ClientDreamIsLand>.Singleton.BetRobList == null ? 0 :
            CSingleton<ClientDreamIsLand>.Singleton.BetRobList.Count));
    }

    //投注成功的回调
    void OnJettonSuc(GameMsg_S2C_DreamIsland_GuessGambleRes res)
    {
        // Acts only while no player heads exist: the local player is added as a one-entry list.
        if (DicAllPlayer == null || DicAllPlayer.Count > 0) //房间中存在别人投注时
            return;
        //添加自己
        BetPlayerInfo info = new BetPlayerInfo
        {
            m_roleID = (int)CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID,
            m_name = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleName
        };
        List<BetPlayerInfo> list = new List<BetPlayerInfo>();
        list.Add(info);
        TeamAdd(list);
        lb_title.text = string.Format(str_titile, (DicAllPlayer == null ? 0 : DicAllPlayer.Count) + (CSingleton<ClientDreamIsLand>.Singleton.BetRobList == null ? 0 :
            CSingleton<ClientDreamIsLand>.Singleton.BetRobList.Count));
    }
    //增加玩家
    private void TeamAdd(List<BetPlayerInfo> list)
    {
        BetType = CSingleton<ClientDreamIsLand>.Singleton.OpenConfigType;
        //相等就直接跳过
        if (DicAllPlayer.Count - list.Count == 0) return;

        //需要有本人在列表中
        foreach (var item in list)
        {
            //是自己的放在最前面
            if (item.m_roleID == CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                CreatePlayer(item, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleSex);
            }
        }

        foreach (var item in list)
        {
            //其他玩家
            if (item.m_roleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                // Every other player is created with Sex_Type.Boy.
                CreatePlayer(item, Sex_Type.Boy);
            }
        }
        #region 创建机器人
        List<PlayerHeadItem> robots = CSingleton<ClientDreamIsLand>.Singleton.BetRobList;
        if (robots == null)
            robots = new List<PlayerHeadItem>();

        // New robots are made only when there are fewer than 3 players and none are saved.
        // Range(2, 5) yields 2 to 4 robots, each initialized with 0 or 1.
        if (list.Count < 3 && robots.Count == 0) //新创一个机器战队
        {
            int rand = UnityEngine.Random.Range(2, 5);
            for (int i = 0; i < rand; i++)
            {
                GameObject go = Instantiate(m_prefab, m_grid.transform);
                PlayerHeadItem item = go.GetComponent<PlayerHeadItem>();
                item.InitRobotInfo(UnityEngine.Random.Range(0, 2));
                robots.Add(item);
                go.SetActive(true);
            }
            CSingleton<ClientDreamIsLand>.Singleton.BetRobList = robots;
        }
        else  //不新创就按照列表复原
        {
            // Otherwise each saved robot is rebuilt from its head and name. The old object is
            // destroyed and the list entry replaced, so the robots are created after this call's
            // player heads.
            for (int i = 0; i < robots.Count; i++)
            {
                GameObject go = Instantiate(m_prefab, m_grid.transform);
                PlayerHeadItem copy = go.GetComponent<PlayerHeadItem>();
                copy.SetRobotInfo(robots[i].m_headName, robots[i].m_robName);
                go.SetActive(true);
                if (robots[i])
                    Destroy(robots[i].gameObject);
                robots[i] = copy;
            }
        }
        #endregion
        m_grid.repositionNow = true;
    }

    //创建玩家
    private void CreatePlayer(BetPlayerInfo info, Sex_Type sex)
    {
        // A role ID that is already shown is skipped, so repeated lists never duplicate a head.
        if (DicAllPlayer.ContainsKey(info.m_roleID))    return;
        GameObject go = Instantiate(m_prefab, m_grid.transform);
        PlayerHeadItem item = go.GetComponent<PlayerHeadItem>();
        item.InitPlayerInfo((uint)info.m_roleID, sex, info.m_name);
        go.SetActive(true);
        DicAllPlayer.Add(info.m_roleID, item);
    }

    //需要清除所有的玩家和机器人
    void DeletePlayers()
    {
        //玩家
        if (DicAllPlayer == null) return;
        foreach (var item in DicAllPlayer)
        {
            // DeletePlayer only destroys the object, which leaves the dictionary unmodified during
            // this foreach; removing entries here would throw.
            DeletePlayer(item.Key); 
        }
        // After this, DicAllPlayer is empty, so TeamAdd can fill it again.
        DicAllPlayer.Clear();

        //机器人
        if (CSingleton<ClientDreamIsLand>.Singleton.BetRobList == null) return;
        // BetRobList itself is kept, so the next TeamAdd takes the rebuild branch and restores the
        // same robots from their stored head and name.
        foreach (var item in CSingleton<ClientDreamIsLand>.Singleton.BetRobList)
        {
            if (item.gameObject)
            Destroy(item.gameObject);
        }
    }

    //根据RoleID删除玩家
    public void DeletePlayer(int roleid)
    {
        // Destroys the head object only; the role ID entry stays in DicAllPlayer until
        // DeletePlayers clears it.
        if (DicAllPlayer.ContainsKey(roleid))
            if (DicAllPlayer[roleid].gameObject)
                Destroy(DicAllPlayer[roleid].gameObject);
    }
}

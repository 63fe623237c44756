/*
 * One row of a leaderboard list, filled either from a regular rank row or from a baby rank row,
 * with m_isBaby choosing which. InitInfo fills a single-player or two-player layout, styles the
 * rank number and auto-selects the rank-1 row when asked. A background click asks the owning
 * window to show the row's model, then broadcasts a selection message carrying the row data and
 * this item. RefreshItemBG repaints the row from the data's isSelected flag. A name click selects
 * an unselected row first; once the row is selected, the same click opens that player's board.
 */
using UnityEngine;
using JallaRa;
using JallaRa.Network.Utility;


namespace Modules.UI
{
    public class RankItem : MonoBehaviour
    {
        [SerializeField] private UILabel rankLbl = null;

        [SerializeField] private HeadItem head1Obj = null;

        [SerializeField] private UILabel nickNameLbl1 = null;

        [SerializeField] private UILabel rankValueLbl = null;

        [SerializeField] private UISprite bgSpr = null;

        [SerializeField] private UISprite valBgSpr = null;

        [SerializeField] private UILabel valTypeLbl = null;

        [SerializeField] private GameObject crownObj = null;

        [SerializeField] private GameObject gemFlag = null;

        [SerializeField] private UISprite spritePreviewCloth = null;

        [SerializeField] private GameObject singleNode = null;

        [SerializeField] private GameObject doubleNode = null;

        [SerializeField] private UILabel doubleRankValLbl = null;

        [SerializeField] private UILabel doubleRankTypeLbl = null;

        [SerializeField] private UILabel doublePointValLbl = null;

        [SerializeField] private UILabel selfNickNameLbl = null;

        [SerializeField] private HeadItem selfHeadInfo = null;

        [SerializeField] private HeadItem otherHeadInfo = null;

        [SerializeField] private UILabel otherNickNameLbl = null;

        /// <summary>
        /// Created lazily by SetVip under nickNameLbl1 and reused when the item is initialised
        /// again.
        /// </summary>
        private UI_VIPIcon m_vipIcon = null;
        private UI_VIPIcon otherVipIcon = null;

        // 是否宝宝
        private bool m_isBaby = false;

        // 排行榜Wnd
        private UI_RankWnd _rankWnd;

        /// <summary>
        /// Window passed into InitInfo and used only for ShowModel; _rankWnd, looked up in Awake,
        /// drives the home button.
        /// </summary>
        private UI_RankWnd rankWnd;

        /// <summary>
        /// Filled by the regular InitInfo overload; babyData below is filled by the baby overload,
        /// and m_isBaby decides which one ClickBgObj and RefreshItemBG read.
        /// </summary>
        private ClientData.RankItemData data;

        private UI_BabyRankWnd babyRankWnd;

        private ClientData.RankBabyItemData babyData;

        private void Awake()
        {
            // Looks up the open rank window once, before Start wires the click handlers.
            if (_rankWnd == null) _rankWnd = UIManager.GetUIWnd(UIFlag.ui_rank) as UI_RankWnd;
        }

        private void Start()
        {
            // Handlers are attached in Start, so clicks only work after the object's first active
            // frame; the cloth preview sprite is optional in the prefab.
            UIEventListener.Get(bgSpr.gameObject).onClick = ClickBgObj;
            UIEventListener.Get(nickNameLbl1.cachedGameObject).onClick = ClickLblName;
            UIEventListener.Get(selfNickNameLbl.cachedGameObject).onClick = ClickDoubleFirstLblName;
            UIEventListener.Get(otherNickNameLbl.cachedGameObject).onClick = ClickDoubleSecondLblName;

            if (null != spritePreviewCloth)
            {
                UIEventListener.Get(spritePreviewCloth.cachedGameObject).onClick = ClickPreviewCloth;
            }
        }


        /// <summary>
        /// Selects this row. An already selected row ignores further clicks, so its model is not
        /// shown again. The go argument is never read, so the other handlers pass null.
        /// </summary>
        private void ClickBgObj(GameObject go)
        {
            // 如果是宝宝排行
            if (m_isBaby)
            {
                if (babyData != null && babyData.isSelected)
                {
                    return;
                }

                // The window shows the baby model before listeners receive the selection
                // broadcast.
                if (null != babyRankWnd) babyRankWnd.ShowModel(babyData.rowInfo);
                Common.Messenger.Messenger<ClientData.RankBabyItemData, RankItem>.Broadcast(
                    "RefreshBabyRankItemSelectState", babyData, this);
                return;
            }


            if (data != null && data.isSelected)
            {
                return;
            }

            // rankWnd may be null if InitInfo received no window; data.rowInfo is still read
            // below, so InitInfo must have run with non-null data.
            if (null != rankWnd) rankWnd.ShowModel(data.rowInfo);

            
            // The visit-home button appears for home-ranking rows. The check after it runs second
            // and hides the button again when the row's first player is the local player. The
            // button is not switched off here for other rank types.
            if (data.rowInfo.m_nType == (int)ERankType.ERankDataType_Home)
            {
                _rankWnd.goUserHomeBtn.SetActive(true);
            }

            if (roleID == CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                _rankWnd.goUserHomeBtn.SetActive(false);
            }


            // Listeners receive the row data and this item, so they can tell which row was picked.
            Common.Messenger.Messenger<ClientData.RankItemData, RankItem>.Broadcast("RefreshRankItemSelectState", data,
                this);
        }

        GameObject obj = null;
        /// <summary>
        /// Caches gameObject on first access and returns that reference afterwards.
        /// </summary>
        public GameObject cachedGameObject
        {
            get
            {
                if (null == obj)
                {
                    obj = gameObject;
                }

                return obj;
            }
        }

        // 单排个数
        private ERankNumType currNumType = ERankNumType.None;

        public static int count = 0;
        /// <summary>
        /// Role ids of the row's first and second players, set by InitInfo; a value of 0 means no
        /// player board is opened on a name click.
        /// </summary>
        private uint roleID;
        private uint otherRoleId;

        /// <summary>
        /// Does nothing when itemData is null. The row's player list must hold at least one entry.
        /// One entry gives the single layout; more than one gives the double layout, which shows
        /// only the first two players.
        /// </summary>
        public void InitInfo(ClientData.RankItemData itemData, ERankType rankType, bool isRefreshModel,
            UI_RankWnd wnd)
        {
            m_isBaby = false;
            if (itemData != null)
            {
                rankWnd = wnd;

                data = itemData;
                // Example: a lover row holding two players gives Double, and a wealth row holding
                // one gives Single.
                currNumType = itemData.rowInfo.m_listPlayersInfo.Count > 1 ? ERankNumType.Double : ERankNumType.Single;


                CRankRowInfo rowInfo = itemData.rowInfo;

                // The crown is shown only for first place.
                crownObj.SetActive(rowInfo.m_nRank == 1);
                singleNode.SetActive(currNumType == ERankNumType.Single);
                doubleNode.SetActive(currNumType == ERankNumType.Double);

                // The preview button is hidden first and shown again only in the single layout for
                // the clothing-magnificence ranking, so a reused item never keeps it visible.
                if (null != spritePreviewCloth)
                {
                    spritePreviewCloth.gameObject.SetActive(false);
                }

                if (currNumType == ERankNumType.Single)
                {
                    CRankPlayerInfo playerInfo = rowInfo.m_listPlayersInfo[0];
                    roleID = playerInfo.m_Info.m_nRoleID;
                    head1Obj.InitInfo(playerInfo);
                    nickNameLbl1.text = playerInfo.m_Info.m_strName;
                    nickNameLbl1.color = playerInfo.m_Info.m_nSex == (int)ClientData.Sex_Type.Boy
                        ? ClientData.ChatCommonDef.NameColor_Boy
                        : ClientData.ChatCommonDef.NameColor_Girl;
                    // The name moves 40 units right under the same condition SetVip uses to show
                    // the icon, which SetVip places 30 units left of the label.
                    nickNameLbl1.cachedTransform.localPosition =
                        playerInfo.m_Info.m_nVipLev > 0 && !playerInfo.m_Info.m_bHideVIP
                            ? new Vector3(40, 20, 0)
                            : new Vector3(0, 20, 0);


                    // Passed by ref so a newly created icon is stored in m_vipIcon and reused next
                    // time.
                    SetVip(playerInfo, ref m_vipIcon, nickNameLbl1.cachedTransform);
                    
                    if (null != spritePreviewCloth)
                    {
                        spritePreviewCloth.gameObject.SetActive(rankType ==
                                                                ERankType.ERankType_Clothagnificence);
                    }

                    SetRankVal(rowInfo.m_nRank, rankLbl);
                    valTypeLbl.text = GetRankTypeName(rankType);
                    rankValueLbl.text = rowInfo.m_nValue.ToString();
                    // The gem marker appears only on the weekly gem-cost ranking.
                    gemFlag.SetActive(rankType == ERankType.ERankDataType_Gem);
                }
                else if (currNumType == ERankNumType.Double)
                {
                    CRankPlayerInfo selfPlayerInfo = rowInfo.m_listPlayersInfo[0];

                    roleID = selfPlayerInfo.m_Info.m_nRoleID;
                    selfNickNameLbl.text = selfPlayerInfo.m_Info.m_strName;
                    selfNickNameLbl.color = selfPlayerInfo.m_Info.m_nSex == (int)ClientData.Sex_Type.Boy
                        ? ClientData.ChatCommonDef.NameColor_Boy
                        : ClientData.ChatCommonDef.NameColor_Girl;
                    selfHeadInfo.InitInfo(selfPlayerInfo);

                    CRankPlayerInfo otherPlayerInfo = rowInfo.m_listPlayersInfo[1];
                    otherRoleId = otherPlayerInfo.m_Info.m_nRoleID;
                    otherNickNameLbl.text = otherPlayerInfo.m_Info.m_strName;
                    otherNickNameLbl.color = otherPlayerInfo.m_Info.m_nSex == (int)ClientData.Sex_Type.Boy
                        ? ClientData.ChatCommonDef.NameColor_Boy
                        : ClientData.ChatCommonDef.NameColor_Girl;
                    otherHeadInfo.InitInfo(otherPlayerInfo);

                    
                    // Colours and sizes the rank label by place; the next line writes the same
                    // number text again.
                    SetRankVal(rowInfo.m_nRank, doubleRankValLbl);
                    doubleRankValLbl.text = rowInfo.m_nRank.ToString();
                    doubleRankTypeLbl.text = GetRankTypeName(rankType);
                    doublePointValLbl.text = rowInfo.m_nValue.ToString();
                }

                cachedGameObject.SetActive(true);

                // Both operands are bool, so the non-short-circuit & gives the same result as &&.
                // The first-place row selects itself through ClickBgObj, which shows its model and
                // broadcasts the selection.
                if (rowInfo.m_nRank == 1 & isRefreshModel)
                {
                    ClickBgObj(this.gameObject);
                }

                // Repaints from whatever isSelected holds at this point.
                RefreshItemBG();
            }
        }

        /// <summary>
        /// 宝宝排行
        /// </summary>
        /// <param name="itemData"></param>
        /// <param name="rankType"></param>
        /// <param name="isRefreshModel"></param>
        public void InitInfo(ClientData.RankBabyItemData itemData, ERankType rankType, bool isRefreshModel,UI_BabyRankWnd wnd)
        {
            // Set before the null check, so a null itemData still switches the item into baby
            // mode.
            m_isBaby = true;
            if (itemData != null)
            {
                babyRankWnd = wnd;

                babyData = itemData;

                // coupleList must hold at least two players. Only doubleNode is switched on here;
                // singleNode keeps whatever state it had before.
                CBabyRankClientInfo rowInfo = itemData.rowInfo;
                crownObj.SetActive(rowInfo.rank == 1);
                doubleNode.SetActive(true);

                CRankPlayerInfo selfPlayerInfo = rowInfo.coupleList[0];

                roleID = selfPlayerInfo.m_Info.m_nRoleID;
                selfNickNameLbl.text = selfPlayerInfo.m_Info.m_strName;
                selfNickNameLbl.color = selfPlayerInfo.m_Info.m_nSex == (int)ClientData.Sex_Type.Boy
                    ? ClientData.ChatCommonDef.NameColor_Boy
                    : ClientData.ChatCommonDef.NameColor_Girl;
                selfHeadInfo.InitInfo(selfPlayerInfo);

                CRankPlayerInfo otherPlayerInfo = rowInfo.coupleList[1];

                otherRoleId = otherPlayerInfo.m_Info.m_nRoleID;
                otherNickNameLbl.text = otherPlayerInfo.m_Info.m_strName;
                otherNickNameLbl.color = otherPlayerInfo.m_Info.m_nSex == (int)ClientData.Sex_Type.Boy
                    ? ClientData.ChatCommonDef.NameColor_Boy
                    : ClientData.ChatCommonDef.NameColor_Girl;
                otherHeadInfo.InitInfo(otherPlayerInfo);

                // The rank is cast to int for styling and compared with 1u below.
                SetRankVal((int) rowInfo.rank, doubleRankValLbl);

                doubleRankValLbl.text = rowInfo.rank.ToString();
                // Baby rows always label their score with the same localized key, whatever
                // rankType is.
                doubleRankTypeLbl.text = Localization.Get("能力值：");
                doublePointValLbl.text = rowInfo.value.ToString();


                cachedGameObject.SetActive(true);

                if (1u == rowInfo.rank & isRefreshModel)
                {
                    ClickBgObj(this.gameObject);
                }

                RefreshItemBG();
            }
        }

        // 设置VIP显示状态
        private void SetVip(CRankPlayerInfo info, ref UI_VIPIcon vipIcon, Transform parentTran)
        {
            if (info.m_Info.m_nVipLev > 0 && !info.m_Info.m_bHideVIP)
            {
                if (vipIcon == null)
                {
                    vipIcon = UI_VIPIcon.AddNewVipIcon((int)info.m_Info.m_nVipLev, parentTran, new Vector3(-30, 0, 0),
                        0.8f, true);
                }
                else
                {
                    vipIcon.SetVipLevel((int)info.m_Info.m_nVipLev);
                }
            }
            else
            {
                if (vipIcon != null)
                {
                    vipIcon.SetVipLevel(0);
                }
            }
        }

        private void SetRankVal(int rank, UILabel lbl)
        {
            // The font size is reset first, so a label that earlier showed rank 1 does not keep
            // the large size. Example: rank 2 gets secColor at commonRankSize, and rank 7 gets
            // commonColor.
            lbl.fontSize = ClientData.ClientRank.commonRankSize;

            if (rank == 1)
            {
                lbl.color = ClientData.ClientRank.firColor;
                lbl.fontSize = ClientData.ClientRank.firRankSize;
            }
            else if (rank == 2)
            {
                lbl.color = ClientData.ClientRank.secColor;
            }
            else if (rank == 3)
            {
                lbl.color = ClientData.ClientRank.thirdColor;
            }
            else
            {
                lbl.color = ClientData.ClientRank.commonColor;
            }

            lbl.text = rank.ToString();
        }

        /// <summary>
        /// Maps each rank type to the localized caption for its value column. Types not listed
        /// return an empty string, and the experience and VIP rankings share the same key.
        /// </summary>
        private string GetRankTypeName(ERankType rankType)
        {
            string curTypeName = "";
            switch (rankType)
            {
                case ERankType.ERankDataType_BigHorn:
                    curTypeName = Localization.Get("大喇叭数");
                    break;
                case ERankType.ERankDataType_Exp:
                    curTypeName = Localization.Get("GrowUpPonit");
                    break;
                case ERankType.ERankDataType_Gem:
                    curTypeName = Localization.Get("WeeklyCost");
                    break;
                case ERankType.ERankDataType_Popularity:
                    curTypeName = Localization.Get("PopularityValue");
                    break;
                case ERankType.ERankDataType_Wealth:
                    curTypeName = Localization.Get("WealthValue");
                    break;
                case ERankType.ERankDataType_VIP:
                    curTypeName = Localization.Get("GrowUpPonit");
                    break;
                case ERankType.ERankDataType_Home:
                    curTypeName = Localization.Get("HomeValue");
                    break;
                case ERankType.ERankDataType_Lover:
                    curTypeName = Localization.Get("LoverPoint");
                    break;
                case ERankType.ERankDataType_Master:
                    curTypeName = Localization.Get("荣誉值");
                    break;
                case ERankType.ERankType_Clothagnificence:
                    curTypeName = Localization.Get("华丽值");
                    break;
                case ERankType.ERankType_Collection:
                    curTypeName = Localization.Get("总华丽值");
                    break;
                default:
                    break;
            }

            return curTypeName;
        }


        /// <summary>
        /// A selected row uses both selected sprites. An unselected row uses the unselected value
        /// background, plus the first-place background for rank 1 or the common one otherwise.
        /// Nothing changes while the mode's data is null.
        /// </summary>
        public void RefreshItemBG()
        {
            // 宝宝
            if (m_isBaby)
            {
                if (babyData != null)
                {
                    if (babyData.isSelected)
                    {
                        valBgSpr.spriteName = ClientData.ClientRank.selectedValBgName;
                        bgSpr.spriteName = ClientData.ClientRank.selectedItemBgName;
                    }
                    else
                    {
                        valBgSpr.spriteName = ClientData.ClientRank.unSelectedValBgName;
                        if (babyData.rowInfo.rank == 1)
                        {
                            bgSpr.spriteName = ClientData.ClientRank.firItemBgName;
                        }
                        else
                        {
                            bgSpr.spriteName = ClientData.ClientRank.commonItemBgName;
                        }
                    }
                }
            }
            else
            {
                if (data != null)
                {
                    if (data.isSelected)
                    {
                        valBgSpr.spriteName = ClientData.ClientRank.selectedValBgName;
                        bgSpr.spriteName = ClientData.ClientRank.selectedItemBgName;
                    }
                    else
                    {
                        valBgSpr.spriteName = ClientData.ClientRank.unSelectedValBgName;
                        if (data.rowInfo.m_nRank == 1)
                        {
                            bgSpr.spriteName = ClientData.ClientRank.firItemBgName;
                        }
                        else
                        {
                            bgSpr.spriteName = ClientData.ClientRank.commonItemBgName;
                        }
                    }
                }
            }
        }


        private void ClickLblName(GameObject go)
        {
            // Whichever row data is set and unselected, the click only selects the row; a second
            // click on the now selected row opens the board.
            if ((babyData != null && !babyData.isSelected) || (data != null && !data.isSelected))
            {
                ClickBgObj(null);
                return;
            }
            
            if (roleID != 0)
            {
                // Opens the first player's board with the rank window as the source UI.
                UI_Chat_PlayerBoardWnd.CreateUI(roleID, UIFlag.ui_rank, null); 
            }
        }

        private void ClickDoubleFirstLblName(GameObject go)
        {
            // Same select-first rule as ClickLblName, applied to the first name of the double
            // layout.
            if ((babyData != null && !babyData.isSelected) || (data != null && !data.isSelected))
            {
                ClickBgObj(null);
                return;
            }
            
            if (roleID != 0)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(roleID, UIFlag.ui_rank, null);
            } 
        }

        private void ClickDoubleSecondLblName(GameObject go)
        {
            // Same select-first rule, but the board opened is the second player's, using
            // otherRoleId.
            if ((babyData != null && !babyData.isSelected) || (data != null && !data.isSelected))
            {
                ClickBgObj(null);
                return;
            }
            
            if (otherRoleId != 0)
            {
                UI_Chat_PlayerBoardWnd.CreateUI(otherRoleId, UIFlag.ui_rank, null);
            }
        }

        /// <summary>
        /// Selects the row, then opens a cloth preview for the first player using that player's
        /// model id, highest magnificence value and one client item for each entry of the max-cloth
        /// map. It reads data, so it serves regular rows only, which matches the single-layout-only
        /// visibility set in InitInfo.
        /// </summary>
        void ClickPreviewCloth(GameObject go)
        {
            ClickBgObj(null);
            CRankPlayerInfo playerInfo = data.rowInfo.m_listPlayersInfo[0];

            var clientItems  = new System.Collections.Generic.List<ClientData.ClientItemData>();

            foreach (var kvp in playerInfo.m_Info.m_mapMaxClothType)
                clientItems.Add(ClientData.ClientItemData.CreateItem(kvp.Value));
            

            UI_PreviewMaxClothWnd.CreateUI(new PreviewClothParam()
            {
                modelId = playerInfo.m_ModelID,
                maxValue = playerInfo.m_Info.m_nMaxClothMagnificence,
                clientItems = clientItems,
            });
        }
    }
}

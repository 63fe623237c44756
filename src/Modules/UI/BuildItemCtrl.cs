/*
 * Shows one option for a dance group facility action (build, foster, clean or stage build) and
 * sends the upgrade request when its button is pressed. InitInfo must run first. It reads the
 * facility config row chosen by the serialized index, fills the cost, currency, value and reward
 * fields for the given build type, and writes them to the labels. ClickUseBtn then checks currency
 * and the remaining count against those fields before it sends the request. The reply reaches
 * SendMsgUpdateFacilityRes through the request callback and also, while the item is enabled,
 * through the messenger event.
 */
using UnityEngine;
using Common;
using Common.Messenger;

using JallaRa;
using ClientData;
using JallaRa.Network.Utility;

namespace Modules.UI
{
    /// <summary>
    /// 继续搭建 子类型Item
    /// </summary>
    public class BuildItemCtrl : MonoBehaviour
    {
        [SerializeField]
        UILabel titleLbl;
        [SerializeField]
        UILabel buildTypeLbl;
        [SerializeField]
        UISprite iconSpr;
        [SerializeField]
        UISprite moneyIconSpr;
        [SerializeField]
        UILabel costLbl;
        [SerializeField]
        GameObject useBtn;
        [SerializeField]
        UITextureEx rewardIcon;
        [SerializeField]
        UILabel rewardValLbl;

        /// <summary>
        /// Set in the inspector. It is both the config row id and the level sent in the request.
        /// </summary>
        [SerializeField]
        int index;
        
        private string title = "";

        private string iconSpritename = "";

        private string typeFlag = "";

        /// <summary>
        /// Kept by InitInfo so the click handler and the result tip know which action this item
        /// stands for.
        /// </summary>
        private eBaseBuildType currBuildType;

        private string needMoneySpritename = "";

        private uint needMoneyCount;

        /// <summary>
        /// Currency code from config. ClickUseBtn maps 1, 2 and 3 to gem, Pt and gold.
        /// </summary>
        private uint needMoneyType;

        private uint addVal;

        private uint rewardId;

        /// <summary>
        /// Amount of the first parsed reward, also used as the {0} argument of the success tip.
        /// </summary>
        private uint rewardCount;

        void OnEnable()
        {
            // Subscribed only while enabled and matched by the removal in OnDisable, so a disabled
            // item stops receiving results.
            Messenger<GameMsg_S2C_DanceGroup_UpdateFacilityRes>.AddListener("DanceGroupUpdateFacilityRes", SendMsgUpdateFacilityRes);
        }

        void OnDisable()
        {
            Messenger<GameMsg_S2C_DanceGroup_UpdateFacilityRes>.RemoveListener("DanceGroupUpdateFacilityRes", SendMsgUpdateFacilityRes);
        }

        void SendMsgUpdateFacilityRes(GameMsg_S2C_DanceGroup_UpdateFacilityRes msg)
        {
            if (msg != null)
            {
                // A code of 0 means success. Any other code is shown as its bare number.
                if (msg.m_nMsgCode == 0)
                {
                    // The success text key is built from the build type name, for example
                    // DanceGroup_Suc_FosterTree. Stage builds use their own text instead.
                    string tipStr = Localization.Get("DanceGroup_Suc_" + currBuildType.ToString());
                    if (currBuildType == eBaseBuildType.BuildStage)
                        tipStr = Localization.Get("舞台搭建成功，获得舞团币 {0}");
                    UIMessageMgr.ShowMessageTipsById(string.Format(tipStr, rewardCount.ToString()));
                }
                else
                {
                    UIMessageMgr.ShowMessageTips(msg.m_nMsgCode.ToString());
                }
            }
        }

        void Start()
        {
            UIEventListener.Get(useBtn).onClick = ClickUseBtn;
        }
        void ClickUseBtn(GameObject go)
        {
            //消耗的货币
            MallCurrencyType currType = MallCurrencyType.Min;
            // Any other currency code leaves itemId at 0 and the type at Min.
            uint itemId = 0;
            if (needMoneyType == 3)
            {
                itemId = 1;
                currType = MallCurrencyType.MallCurrencyType_Gold;
            }
            else if (needMoneyType == 2)
            {
                itemId = 2;
                currType = MallCurrencyType.MallCurrencyType_Pt;
            }
            else if (needMoneyType == 1)
            {
                itemId = 3;
                currType = MallCurrencyType.MallCurrencyType_Gem;
            }
            //检查货币是否充足
            bool hasEnoughMoney = CSingleton<ClientPlayer>.Singleton.CheckCurrencyEnough(currType, needMoneyCount);
            if(hasEnoughMoney == false)
            {
                // Item 1, 2 or 3 only supplies the currency's name and colour for the shortage
                // tip.
                Item_t_item configItem = Config_t_item.Singleton.GetConfig(itemId);
                if(configItem != null)
                {
                    // Drops the first character of the stored colour before it goes into the
                    // localized format.
                    string nameColor = configItem.f_NameColor.Remove(0, 1);
                    UIMessageMgr.ShowMessageTips(string.Format(Localization.Get("DanceGroup_NoEnoughMoney"), nameColor, configItem.f_Name));
                }
                return;
            }
            //检查是否达到最大搭建次数
            byte hasGetBuildCount = CSingleton<ClientDanceRegiment>.Singleton.GetFacilityCountByBuildType(currBuildType);
            int maxCount = ClientDanceRegiment.GetMaxCount(currBuildType);
            if(hasGetBuildCount >= maxCount)
            {
                CSingleton<ClientVIP>.Singleton.ShowTimesNotEnough();
                return;
            }

            GameMsg_C2S_DanceGroup_UpdateFacility msg = new GameMsg_C2S_DanceGroup_UpdateFacility();
            // The request carries only the type and the inspector index as its level.
            msg.m_nFacilityType = (byte)currBuildType;
            msg.m_nLevel = (byte)index;
            // The wait indicator stays up until the callback hides it, just before the reply is
            // handled.
            UIMessageMgr.ShowMsgWait(true);
            AppInterface.ClientHandle.SendMsgUpdateFacility(msg, (res) => 
            {
                UIMessageMgr.ShowMsgWait(false);
                SendMsgUpdateFacilityRes(res); 
            });
        }

        public void InitInfo(eBaseBuildType buildType)
        {
            // If no config row exists for index, the fields keep their earlier values and are
            // still written to the labels below.
            Item_t_dance_company_facilities cfgDanceCompanyFacs = Config_t_dance_company_facilities.Singleton.GetConfig((uint)index);
            if(cfgDanceCompanyFacs != null)
            {
                currBuildType = buildType;
                GameHelper.RewardItem rewardItem = new GameHelper.RewardItem();
                if(buildType == eBaseBuildType.BaseBuild)
                {
                    title = Localization.Get(string.Format("DanceGroup_Build_{0}", index.ToString()));
                    iconSpritename = string.Format("new/build_{0}", index.ToString());
                    typeFlag = Localization.Get("DanceGroup_Build");
                    needMoneyCount = cfgDanceCompanyFacs.f_BuildingNum;
                    needMoneyType = cfgDanceCompanyFacs.f_BuildingCurrency;
                    addVal = cfgDanceCompanyFacs.f_BuildingValue;
                    // Only the first entry of the parsed reward list is used.
                    rewardItem = GameHelper.ParseRewards(cfgDanceCompanyFacs.f_BuildingReward)[0];
                    needMoneySpritename = CSingleton<ClientDanceRegiment>.Singleton.GetNeedMoneySpritenameByType(cfgDanceCompanyFacs.f_BuildingCurrency);
                    
                }
                else if(buildType == eBaseBuildType.FosterTree)
                {
                    title = Localization.Get(string.Format("DanceGroup_Foster_{0}", index.ToString()));
                    iconSpritename = string.Format("new/forster_{0}", index.ToString());
                    typeFlag = Localization.Get("DanceGroup_Foster");
                    needMoneyCount = cfgDanceCompanyFacs.f_CultureNum;
                    needMoneyType = cfgDanceCompanyFacs.f_CultureCurrency;
                    addVal = cfgDanceCompanyFacs.f_CultureValue;
                    rewardItem = GameHelper.ParseRewards(cfgDanceCompanyFacs.f_CultureReward)[0];
                    needMoneySpritename = CSingleton<ClientDanceRegiment>.Singleton.GetNeedMoneySpritenameByType(cfgDanceCompanyFacs.f_CultureCurrency);
                }
                else if (buildType == eBaseBuildType.CleanHotSpring)
                {
                    title = Localization.Get(string.Format("DanceGroup_Clean_{0}", index.ToString()));
                    iconSpritename = string.Format("new/clean_{0}", index.ToString());
                    typeFlag = Localization.Get("DanceGroup_Clean");
                    needMoneyCount = cfgDanceCompanyFacs.f_CleanNum;
                    needMoneyType = cfgDanceCompanyFacs.f_CleanCurrency;
                    addVal = cfgDanceCompanyFacs.f_BubbleValue;
                    rewardItem = GameHelper.ParseRewards(cfgDanceCompanyFacs.f_CleanReward)[0];
                    needMoneySpritename = CSingleton<ClientDanceRegiment>.Singleton.GetNeedMoneySpritenameByType(cfgDanceCompanyFacs.f_CleanCurrency);
                }
                else if(buildType == eBaseBuildType.BuildStage)
                {
                    // Stage titles come from fixed text by index. Any index outside 1 to 3 keeps
                    // the previous title.
                    if (index == 1)
                        title = Localization.Get("普通搭建");
                    else if (index == 2)
                        title = Localization.Get("高级搭建");
                    else if (index == 3)
                        title = Localization.Get("精品搭建");
                    iconSpritename = string.Format("new/buildstage_{0}", index.ToString());
                    typeFlag = Localization.Get("经验值");
                    needMoneyCount = cfgDanceCompanyFacs.f_StageNum;
                    needMoneyType = cfgDanceCompanyFacs.f_StageCurrency;
                    addVal = cfgDanceCompanyFacs.f_StageValue;
                    rewardItem = GameHelper.ParseRewards(cfgDanceCompanyFacs.f_StageReward)[0];
                    needMoneySpritename = CSingleton<ClientDanceRegiment>.Singleton.GetNeedMoneySpritenameByType(cfgDanceCompanyFacs.f_StageCurrency);
                }
                
                //奖励物资
                rewardId = rewardItem.ItemID;
                rewardCount = (uint)rewardItem.ItemCount;
            }

            titleLbl.text = title;
            iconSpr.spriteName = iconSpritename;
            rewardIcon.SetMainTexture("ItemIcon/", Config_t_item.Singleton.GetConfig(rewardId).f_IconName, true);
            rewardValLbl.text = "+" + rewardCount.ToString();
            // The NGUI colour tag renders the value after the type text in that colour, for
            // example a flag text followed by [47ff90]20.
            buildTypeLbl.text = string.Format("{0}[47ff90]{1}", typeFlag, addVal);
            moneyIconSpr.spriteName = needMoneySpritename;
            costLbl.text = needMoneyCount.ToString();
        }
    }
}

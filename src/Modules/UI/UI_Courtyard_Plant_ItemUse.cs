/*
 * Lets the player pick how many seeds to plant or fertilizer items to apply on the courtyard farm,
 * then sends the matching one-click request. Create opens the window with a CourtyBuyHelp payload,
 * OnShowWnd stores it and finds the main plant panel, and ShowInfo fills the labels and works out
 * a maximum count from the bag count, usable fields and daily limits. The add, reduce and
 * typed-input handlers hold curNum at no more than that maximum, with reduce and submit also
 * keeping it at least 1, and refresh the cost or time label. Confirm passes the send to the plant
 * panel's PreparePlantAction, and OnHideWnd destroys the loaded icon textures.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using ClientData;

using JallaRa;
using JallaRa.Network.Utility;
using Common;

namespace Modules.UI
{
    /// <summary>
    /// 农场种子使用、肥料使用界面
    /// </summary>
    public class UI_Courtyard_Plant_ItemUse : UIWndBase
    {
        // 背景
        [SerializeField]
        UITextureEx m_Tex_BG;

        // 主title
        [SerializeField]
        UILabel m_ModeName;

        // 关闭
        [SerializeField]
        GameObject m_Btn_Close;

        // 确认
        [SerializeField]
        GameObject m_Btn_Sure;

        // 取消
        [SerializeField]
        GameObject m_Btn_Cancel;

        // icon
        [SerializeField]
        UITexture m_Tex_Icon;

        // 名称
        [SerializeField]
        UILabel m_Label_Name;

        // 数量输入框
        [SerializeField]
        UIInput m_Input;

        // 增加
        [SerializeField]
        GameObject m_Btn_Add;

        // 减少
        [SerializeField]
        GameObject m_Btn_Redice;

        //  挂起产出
        [SerializeField]
        GameObject m_Obj_Get;

        // 需求货币Icon
        [SerializeField]
        UITexture m_Tex_Cost;

        // 需求货币数量
        [SerializeField]
        UILabel m_Label_Cost;

        // 成熟时间
        [SerializeField]
        GameObject m_Obj_Tip;

        // 成熟时间
        [SerializeField]
        UILabel m_Label_RipeTime;

        // 主tips
        [SerializeField]
        UILabel m_Label_Tip;

        // 已选取的数量
        uint curNum;
        //已拥有的数量
        uint ownCount;
        // 最大能选取的数量
        uint maxUseCount;

        /// <summary>
        /// For seeds this comes from DayPlantCount; for fertilizer it is set only when visiting
        /// another player's farm.
        /// </summary>
        uint dayUseCount; //每日可种植的数量

        /// <summary>
        /// Seconds that one fertilizer item removes, read from the fertilizer config and shown as
        /// hh:mm:ss.
        /// </summary>
        uint perReduceTime; //    每次施肥可减的时间

        //消耗
        GameHelper.RewardItem currency;

        // 界面数据
        CourtyBuyHelp curInfo;

        Common.MainImageAssetItem bgAsset;
        /// <summary>
        /// iconAssets is loaded for both item types, getAssets only for seeds; OnHideWnd destroys
        /// both when they are set.
        /// </summary>
        Common.MainImageAssetItem iconAssets;
        Common.MainImageAssetItem getAssets;

        //农场界面
        UI_Courtyard_Plant_main plantPanel;

        /// <summary>
        /// Shows the window synchronously under ui_courtyard; info arrives in OnShowWnd as
        /// wndData.ExData.
        /// </summary>
        public static void Create(CourtyBuyHelp info)
        {
            UIManager.ShowUISync( UIFlag.ui_courtyard, UIFlag.ui_courtyard_plant_useseed, UIFlag.none, false, info, UIFlag.none);               
        }

        protected override void SetWndFlag()
        {
            // This id has to match the flag that Create passes to UIManager.ShowUISync.
            m_UIID = UIFlag.ui_courtyard_plant_useseed;
        }

        public override void InitWndOnAwake()
        {
            base.InitWndOnAwake();

            // Button handlers are bound once on awake, so repeated shows reuse the same bindings.
            UIEventListener.Get( m_Btn_Close).onClick = OnClickReturn;
            UIEventListener.Get( m_Btn_Add).onClick = OnClickAdd;
            UIEventListener.Get( m_Btn_Redice).onClick = OnClickRedice;
            UIEventListener.Get( m_Btn_Cancel).onClick = OnClickCancel;
            UIEventListener.Get( m_Btn_Sure).onClick = OnClickSure;
            // Pressing submit in the input box re-validates the typed count through OnClickSubmit.
            EventDelegate.Add( m_Input.onSubmit, OnClickSubmit);
        }

        public override void OnShowWnd( UIWndData wndData)
        {
            base.OnShowWnd( wndData);

            // With null wndData the curInfo from the previous show is kept; if there is still
            // none, the window is left unrefreshed.
            if ( wndData != null)
            {
                curInfo = ( CourtyBuyHelp)wndData.ExData;
            }
            if ( curInfo == null)
                return;

            // The as cast yields null if the window found is not a UI_Courtyard_Plant_main;
            // OnClickSure calls into this panel.
            plantPanel = UIManager.GetUIWnd( UIFlag.ui_courtyard_plant_main) as UI_Courtyard_Plant_main;

            ShowInfo();
        }

        public override void RegisterMessage()
        {
            base.RegisterMessage();
        }

        public override void RemoveMessage()
        {
            base.RemoveMessage();
        }

        // 刷新信息
        private void ShowInfo()
        {
            m_Tex_BG.SetMainTexture( "CommonTex", "panel_bg_new");  
            // Both item branches overwrite this with maxUseCount, so the dialog opens at the
            // largest allowed count.
            curNum = 1;
            //查询背包内拥有的数量
            ownCount = CSingleton<ClientItem>.Singleton.GetItemAllCount( curInfo.itemID);
            if ( curInfo.itemType == EHomeItemType.EHomeItemType_Seed)
            {
                dayUseCount = CSingleton<ClientCourtyard>.Singleton.DayPlantCount(); //查询今天可使用量
                m_ModeName.text = Localization.Get( "播  种");
                m_Label_Tip.text = Localization.Get( "成熟时间");

                // The seed's f_Output reward is stored in currency, and the cost label shows
                // curNum times its ItemCount.
                GameHelper.RewardItem getItem = GameHelper.ParseReward( Config_t_home_seed.Singleton.GetConfig( curInfo.itemID).f_Output);
                currency = getItem;
                m_Obj_Get.SetActive( true);

                uint fieldCount = CSingleton<ClientCourtyard>.Singleton.GetFreeField(); //查询可种植艘数
                // The maximum is the smallest of bag count, free fields and today's allowance,
                // e.g. owning 5 with 3 free fields and 4 plants left today gives 3.
                maxUseCount = ownCount < fieldCount ? ownCount : fieldCount; //背包有的数量小于农场可种植格子数
                maxUseCount = maxUseCount < dayUseCount ? maxUseCount : dayUseCount; 

                curNum = maxUseCount;
                m_Input.value = curNum.ToString();

                getAssets = new MainImageAssetItem( "ItemIcon/", Config_t_item.Singleton.GetConfig( currency.ItemID).f_IconName, true);
                getAssets.Load( () =>
                {
                    m_Tex_Cost.mainTexture = ( Texture)getAssets.TexObject;
                });
                m_Label_Cost.text = (curNum*currency.ItemCount).ToString();

                uint time = Config_t_home_seed.Singleton.GetConfig( curInfo.itemID).f_MatureTime;                
                // Seconds become zero-padded hours, minutes and seconds, e.g. 3725 gives 01:02:05.
                m_Label_RipeTime.text = string.Format( "{0}:{1}:{2}",
                    ( time / 3600).ToString( "D2"), ( time % 3600 / 60).ToString( "D2"), ( time % 60).ToString( "D2")); 
            }
            else if ( curInfo.itemType == EHomeItemType.EHomeItemType_Feri)
            {
                m_ModeName.text = Localization.Get( "施  肥");
                m_Label_Tip.text = Localization.Get( "减少时间");

                perReduceTime = Config_t_home_fertilizer.Singleton.GetConfig( curInfo.itemID).f_AccelerationTime;

                m_Obj_Get.SetActive( false);
                //如果已拥有的数量大于可施肥的场地数量，则取可施肥场地数量
                maxUseCount = ownCount < CSingleton<ClientCourtyard>.Singleton.GetCanFieldCount() ? ownCount : CSingleton<ClientCourtyard>.Singleton.GetCanFieldCount();
                //判断是自己的农场还是访问他人的农场
                if ( CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
                {
                    dayUseCount = CSingleton<ClientCourtyard>.Singleton.DayShifeiCount(); //查询今天可使用量                    
                    maxUseCount = maxUseCount < dayUseCount ? maxUseCount :  dayUseCount;                 
                }

                // If any source of the minimum is 0, the input shows 0 until the player changes
                // it.
                curNum = maxUseCount;
                m_Input.value = curNum.ToString();

                m_Label_RipeTime.text = string.Format( "{0}:{1}:{2}",
                    ( perReduceTime / 3600).ToString( "D2"), ( perReduceTime % 3600 / 60).ToString( "D2"), ( perReduceTime % 60).ToString( "D2"));
            }
    
            // The item icon and name are shared by both types and come from the general item
            // config.
            Item_t_item itemConfig = Config_t_item.Singleton.GetConfig( curInfo.itemID);
            iconAssets = new MainImageAssetItem( "ItemIcon/", itemConfig.f_IconName, true);
            iconAssets.Load( () =>
            {
                m_Tex_Icon.mainTexture = iconAssets.TexObject;
            });               
            m_Label_Name.text = itemConfig.f_Name;
                       
        }

        // 返回
        private void OnClickReturn( GameObject go)
        {
            Close();
        }

        // 增加
        private void OnClickAdd( GameObject go)
        {
            // Adding stops at the maximum, e.g. with a maximum of 3 a count of 3 stays at 3.
            curNum = ( curNum + 1) > maxUseCount ? maxUseCount : ( curNum + 1);
            m_Input.value = curNum.ToString();

            if ( curInfo.itemType == EHomeItemType.EHomeItemType_Seed)
            {
                m_Label_Cost.text = ( curNum * currency.ItemCount).ToString();
            }
            else if( curInfo.itemType == EHomeItemType.EHomeItemType_Feri)
            {
                m_Label_RipeTime.text = string.Format( "{0}:{1}:{2}",
                    ( perReduceTime / 3600).ToString( "D2"), ( perReduceTime % 3600 / 60).ToString( "D2"), ( perReduceTime % 60).ToString( "D2"));
            }
            // This runs for both item types and reads currency, which only the seed branch of
            // ShowInfo sets.
            m_Label_Cost.text = ( curNum * currency.ItemCount).ToString();
        }
        // 减少
        private void OnClickRedice( GameObject go)
        {
            // Returning at 1 keeps the count from dropping below one.
            if ( curNum <= 1)
                return;

            curNum = ( curNum - 1) < 1 ? 1 : ( curNum - 1);

            if ( curInfo.itemType == EHomeItemType.EHomeItemType_Seed)
            {
                m_Label_Cost.text = ( curNum * currency.ItemCount).ToString();
            }
            else if( curInfo.itemType == EHomeItemType.EHomeItemType_Feri)
            {
                m_Label_RipeTime.text = string.Format( "{0}:{1}:{2}",
                    ( perReduceTime / 3600).ToString( "D2"), ( perReduceTime % 3600 / 60).ToString( "D2"), ( perReduceTime % 60).ToString( "D2"));
            }
            m_Input.value = curNum.ToString();
        }

        // 取消
        private void OnClickCancel( GameObject go)
        {
            Close();      
        }

        // 确认
        private void OnClickSure( GameObject go)
        {
            if ( curInfo.itemType == EHomeItemType.EHomeItemType_Seed)
            {
                // The request is built and sent only inside the callback given to
                // PreparePlantAction, and the window closes right after the call without waiting
                // for it.
                plantPanel.PreparePlantAction( eCourtyardPlantAction.jiayuan_bozhong, () =>
                {
                    Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player.SetPlantActionObjAssetShow( eCourtyardPlantAction.jiayuan_bozhong);
                    // Broadcasting false on this message stops further clicks on the plant panel
                    // while the action runs.
                    Common.Messenger.Messenger<bool>.Broadcast( "str_OnPlantPanelCanClick", false);

                    GameMsg_C2S_OneClick_Plant req = new GameMsg_C2S_OneClick_Plant();
                    req.m_nSeedType = curInfo.itemID;
                    // The count is narrowed to a byte for the message field.
                    req.m_nSeedNumber = ( byte)curNum;
                    CSingleton<ClientCourtyard>.Singleton.SendOneClick_Plant( req, () =>
                    {
                    });
                });
                Close();
                return;
            }
            else if ( curInfo.itemType == EHomeItemType.EHomeItemType_Feri)
            {
                // On your own farm the fertilize request goes out without a target id; the
                // visiting branch below sends the visited home id.
                if ( CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.SelfOutRoom)
                {
                    plantPanel.PreparePlantAction( eCourtyardPlantAction.jiayuan_shifei, () =>
                    {
                        Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player.SetPlantActionObjAssetShow( eCourtyardPlantAction.jiayuan_shifei);
                        Common.Messenger.Messenger<bool>.Broadcast( "str_OnPlantPanelCanClick", false);

                        GameMsg_C2S_OneClick_Fertilize req = new GameMsg_C2S_OneClick_Fertilize();
                        req.m_nFertilizeType = curInfo.itemID;
                        req.m_nFertilizeNumber = ( byte)curNum;

                        CSingleton<ClientCourtyard>.Singleton.SendOneClick_FertilizePlant( req, ( int fertilizeCount) =>
                        {
                            // The callback reports how many crops were fertilized, e.g. 5 sent and
                            // 3 applied gives a tip saying 2 crops were at their limit and 2 items
                            // were returned; a count above curNum shows no tip.
                            if ( fertilizeCount < curNum) //如果施肥数量小于作物数量应该提示 施肥成功，作物已达上限，返还XX个肥料；如果施肥数量等于作物数量，那么提示施肥成功
                            {
                                UIMessageMgr.ShowMessageTips( string.Format( Localization.Get("施肥成功，{0}个作物已达上限，返还{1}个肥料"), ( curNum - fertilizeCount), ( curNum - fertilizeCount)));
                            }
                            else if ( fertilizeCount == curNum)
                            {
                                UIMessageMgr.ShowMessageTips( Localization.Get( "施肥成功"));
                            }
                        });
                    });

                    Close();
                }
                else if ( CSingleton<ClientCourtyard>.Singleton.selfState == eCourtyardRoomState.OtherOutRoom)
                {
                    plantPanel.PreparePlantAction( eCourtyardPlantAction.jiayuan_shifei, () =>
                    {
                        Common.AppInterface.RoomModule.GetRoom().LocalPlayer.player.SetPlantActionObjAssetShow( eCourtyardPlantAction.jiayuan_shifei);
                        Common.Messenger.Messenger<bool>.Broadcast( "str_OnPlantPanelCanClick", false);

                        // The current home id is sent as the id of the player being visited.
                        uint targetPlayerID = CSingleton<ClientCourtyard>.Singleton.CurHomeID;
                        GameMsg_C2S_VisitOneClickFertilizer req = new GameMsg_C2S_VisitOneClickFertilizer();
                        req.m_nVisitRoleID = targetPlayerID;
                        req.m_nFertilizeType = curInfo.itemID;
                        req.m_nFertilizeNumber = ( byte)curNum;
                        CSingleton<ClientCourtyard>.Singleton.SendOneClickFertilizerOther( req, () =>
                        {
                        });
                    });

                    Close();
                }
            }
            
        }

        // 输入框
        private void OnClickSubmit()
        {
            // Spaces are stripped so input like "1 2" parses as 12.
            string input = m_Input.value.Replace( " ", "");
            if ( string.IsNullOrEmpty( input))
            {
                UIMessageMgr.ShowMessageTips( Localization.Get( "请输入正确的数量"));
                return;
            }

            uint num;
            // TryParse rejects signs, letters and values above uint.MaxValue, and the current
            // count is left unchanged.
            if ( !uint.TryParse( input, out num))
            {
                UIMessageMgr.ShowMessageTips( Localization.Get( "请输入正确的数量"));
                return;
            }
            // The typed value is clamped to the maximum and raised to 1 if zero, e.g. with a
            // maximum of 4, 9 becomes 4 and 0 becomes 1.
            curNum = num > maxUseCount ? maxUseCount : num;
            curNum = curNum == 0 ? 1 : curNum;
            m_Input.value = curNum.ToString();
            if( curInfo.itemType == EHomeItemType.EHomeItemType_Seed)
            {
                m_Label_Cost.text = ( curNum * currency.ItemCount).ToString();
            }
            else if( curInfo.itemType == EHomeItemType.EHomeItemType_Feri)
            {
                // Here the label shows the total time saved across all chosen items, not the time
                // for a single item.
                uint time = perReduceTime * curNum;
                // Hours and minutes are shown only when the whole-hour part exceeds 1, e.g. 7200
                // seconds gives 2 hours 0 minutes, while 3600 seconds gives 60 minutes.
                if ( time / 3600 > 1)
                {
                    m_Label_RipeTime.text = string.Format( "{0}{1}{2}{3}",(time / 3600), Localization.Get("小时"), ( time % 3600 / 60), Localization.Get("分钟"));
                }
                else
                {
                    m_Label_RipeTime.text = string.Format( "{0}{1}",( time / 60), Localization.Get("分钟"));
                }
            }            
        }

        public override void OnHideWnd()
        {
            base.OnHideWnd();

            // Destroying the loaders and nulling them lets the next ShowInfo create fresh ones
            // without keeping the old textures.
            if ( iconAssets != null)
            {
                iconAssets.Destroy();
                iconAssets = null;
            }
           
            if ( getAssets != null)
            {
                getAssets.Destroy();
                getAssets = null;
            }
        }
    }

}

/*
 * Stores client preferences in PlayerPrefs, each behind a getter and setter pair or a property
 * that reads and writes its own key. Many keys append the current role ID from ClientPlayer, so
 * that player must be loaded before those members run. Several reminders save the server's day of
 * month when dismissed and show again once today's day differs. A few values are cached in fields
 * after their first read, so later changes made directly in PlayerPrefs are not seen. Some setters
 * broadcast a Messenger event or invoke a callback after saving.
 */
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using Common.Messenger;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientSetting : CSingleton<ClientSetting>
    {
        private const string m_AcceptInvitation = "AcceptInvitation";
        private const string m_AutoPrepare = "AutoPrepare";
        /// <summary>
        /// Built lazily by isChosePlayAnim from the role and server IDs, then reused. While it is
        /// non-empty, it keeps the key of the role it was first built for.
        /// </summary>
        public string m_EnterAnimSaveKey;
        private const string m_HideWorldTaskTips = "HideWorldTaskTips";

        /// <summary>
        /// 设置是否自动接收好友邀请
        /// </summary>
        /// <param name="_data"></param>
        public void SetAcceptInvitation(bool _data)
        {
            PlayerPrefs.SetInt(m_AcceptInvitation, _data == true ? 1 : 0);
        }

        /// <summary>
        /// 读取是否自动接收好友邀请，默认接收好友邀请
        /// </summary>
        /// <returns></returns>
        public bool GetAcceptInvitation()
        {
            return PlayerPrefs.GetInt(m_AcceptInvitation, 1) == 1;
        }

        /// <summary>
        /// 设置是否自动备战
        /// </summary>
        /// <param name="_data"></param>
        public void SetAutoPrepare(bool _data)
        {
            PlayerPrefs.SetInt(m_AutoPrepare, _data == true ? 1 : 0);
        }

        /// <summary>
        /// 读取是否自动备战，默认自动备战
        /// </summary>
        /// <returns></returns>
        public bool GetAutoPrepare()
        {
            return PlayerPrefs.GetInt(m_AutoPrepare, 1) == 1;
        }

        private const string m_TopUIOnoff = "TopUIOnoff";
        ///<summary>
        /// 改变UI上下判断
        /// </summary>
        public void SetTopUIOnoff(bool isOpen)
        {
            // Stored inverted: open saves 0 and closed saves 1. A missing key defaults to 0, so
            // the top UI reads as open until it is turned off.
            PlayerPrefs.SetInt(m_TopUIOnoff, isOpen == true ? 0 : 1);
            // Broadcast after the write, so a listener that calls GetTopUIOnoff already gets the
            // new value.
            Messenger<bool>.Broadcast("OnChangeTopUIOpenState", isOpen);
        }
        public bool GetTopUIOnoff()
        {
            return PlayerPrefs.GetInt(m_TopUIOnoff, 0) == 0;
        }

        private const string m_LoveLetter = "LoveLetter";
        ///<summary>
        /// 开启关闭情书
        /// </summary>
        /// <returns></returns>
        public void SetLoveLetter(bool isOpen)
        {
            // Same inverted encoding as the top UI flag: 0 means open, and an unset key reads as
            // open.
            PlayerPrefs.SetInt(m_LoveLetter, isOpen == true ? 0 : 1);
        }
        public bool GetLoveLetter()
        {
            return PlayerPrefs.GetInt(m_LoveLetter, 0) == 0;
        }

        private const string m_LoveInforShow = "m_LoveInforShow";
        ///<summary>
        /// 开启关闭情侣信息
        /// </summary>
        /// <returns></returns>
        public void SetLoverInfo(bool isOpen)
        {
            // Inverted like SetLoveLetter: open saves 0, closed saves 1, and an unset key reads as
            // open.
            PlayerPrefs.SetInt(m_LoveInforShow, isOpen == true ? 0 : 1);
        }
        public bool GetLoverInfo()
        {
            return PlayerPrefs.GetInt(m_LoveInforShow, 0) == 0;
        }

        private const string m_MotionType = "MoveType";
        /// <summary>
        /// Cleared on the first GetMotionType call of this instance.
        /// </summary>
        bool isfirstGetMotion = true;
        public void SetMotionType(int moveEnumNum)
        {
            PlayerPrefs.SetInt(m_MotionType, moveEnumNum);
        }
        /// <summary>
        /// The first call on this instance overwrites the stored value with 0. For example, if 2
        /// was saved earlier, the first call writes 0 and returns 0. Later calls return whatever
        /// SetMotionType has saved since then.
        /// </summary>
        public int GetMotionType()
        {
            if (isfirstGetMotion)
            {
                isfirstGetMotion = false;
                SetMotionType(0);
            }
            return PlayerPrefs.GetInt(m_MotionType, 0);
        }

        private const string m_TrackShow = "TrackShow";
        public void SetTrackShow(bool isshow)
        {
            PlayerPrefs.SetInt(m_TrackShow, isshow == true ? 1 : 0);
        }
        public bool GetTrackShow()
        {
            // A missing key reads as 1, so tracking shows by default.
            return PlayerPrefs.GetInt(m_TrackShow, 1) == 1;
        }

        /// <summary>
        /// The key combines role ID and server ID; role 42 on server 3 gives "EAShow_42_3". It is
        /// built on the first get or set and then cached. An unset key reads as 1, so this flag is
        /// true by default.
        /// </summary>
        public bool isChosePlayAnim
        {
            set
            {
                if (string.IsNullOrEmpty(m_EnterAnimSaveKey))
                    m_EnterAnimSaveKey = "EAShow_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID;
                PlayerPrefs.SetInt(m_EnterAnimSaveKey, value == true ? 1 : 0);
            }

            get
            {
                if (string.IsNullOrEmpty(m_EnterAnimSaveKey))
                    m_EnterAnimSaveKey = "EAShow_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID + "_" + CSingleton<ClientPlayer>.Singleton.RoleInfo.SereverID;
                return PlayerPrefs.GetInt(m_EnterAnimSaveKey, 1) == 1;
            }
        }

        public bool IsHideWorldTaskTips
        {
            set
            {
                PlayerPrefs.SetInt(m_HideWorldTaskTips, value == true ? 1 : 0);

                // The callback runs after the write, so a handler that reads IsHideWorldTaskTips
                // sees the new value. With no subscriber, only the write happens.
                if (ActHideWorldTaskTips != null)
                {
                    ActHideWorldTaskTips();
                }

            }

            get
            {
                // An unset key reads as 0, so tips are not hidden by default.
                return PlayerPrefs.GetInt(m_HideWorldTaskTips, 0) == 1;
            }
        }

        public Action ActHideWorldTaskTips;

        private int defaultOffsetTime;
        public const int MaxOffsetTime = 1000;
        public const int MinOffsetTime = -1000;

        public const int OffsetTimeStep = 10;
        private const string OffsetTimeKey = "BubbleOffsetTime";
        /// <summary>
        /// Clamped to [MinOffsetTime, MaxOffsetTime] before saving: 1500 saves 1000, -1200 saves
        /// -1000, and 30 saves 30. The getter returns defaultOffsetTime when nothing is stored.
        /// </summary>
        public int BubbleOffsetTime
        {
            set
            {
                if (value >= MaxOffsetTime)
                {
                    value = MaxOffsetTime;
                }
                else if (value <= MinOffsetTime)
                {
                    value = MinOffsetTime;
                }

                PlayerPrefs.SetInt(OffsetTimeKey, value);
            }
            get
            {
                return PlayerPrefs.GetInt(OffsetTimeKey, defaultOffsetTime);
            }
        }

        #region 新版VOS

        string GALSAVANNoteSkinNum = "GALSAVANNoteSkinNum";

        /// <summary>
        /// The key is the base name with the role ID appended, so each role keeps its own skin. The
        /// getter accepts the saved value only if ClientPlayer.ActivedNoteList contains it after a
        /// byte cast, so 257 is checked as 1. An unset key reads as 1.
        /// </summary>
        public int GALSAVANNoteSkin
        {
            set
            {
                PlayerPrefs.SetInt(GALSAVANNoteSkinNum + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, value);
            }
            get
            {
                int skinNum = PlayerPrefs.GetInt(GALSAVANNoteSkinNum + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 1);
                if(ClientPlayer.ActivedNoteList.Contains((byte)skinNum))
                {
                    return skinNum;
                }
                else
                {
                    // Writes 1 back so the rejected value is replaced in storage, not only masked
                    // for this call.
                    PlayerPrefs.SetInt(GALSAVANNoteSkinNum + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 1);
                    return 1;
                }
                
            }
        }

        private const string GALSAVANBtnSp = "GALSAVANBtnSp";

        /// <summary>
        /// Clamped to [0, 1] per role, and an unset key reads as 0.5. For example, 1.3 saves 1 and
        /// -0.2 saves 0.
        /// </summary>
        public float GALSAVANBtnSpeed
        {
            set
            {
                if(value<0)
                {
                    value = 0;
                }
                if(value>1)
                {
                    value = 1;
                }

                PlayerPrefs.SetFloat(GALSAVANBtnSp + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, value);
            }
            get
            {

                return PlayerPrefs.GetFloat(GALSAVANBtnSp + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID, 0.5f);

            }
        }
        #endregion

        private int defaultOffsetTime_DanceBall;

        public const int MaxOffsetTime_DanceBall = 1000;
        public const int MinOffsetTime_DanceBall = -1000;
        private const string DanceBallOffsetTimeKey = "DanceBallOffsetTime";
        /// <summary>
        /// Same clamping as BubbleOffsetTime but with its own key and bounds; 1001 saves 1000.
        /// </summary>
        public int DanceBallOffsetTime
        {
            set
            {
                if (value >= MaxOffsetTime_DanceBall)
                {
                    value = MaxOffsetTime_DanceBall;
                }
                else if (value <= MinOffsetTime_DanceBall)
                {
                    value = MinOffsetTime_DanceBall;
                }

                PlayerPrefs.SetInt(DanceBallOffsetTimeKey, value);
            }
            get
            {
                return PlayerPrefs.GetInt(DanceBallOffsetTimeKey, defaultOffsetTime_DanceBall);
            }
        }
        /// <summary>
        /// 心晶转换提醒
        /// </summary>
        /// <returns></returns>
        public bool IsOpenSpiritPtToGemTips()
        {
            // Only the day-of-month number is stored and compared, not the month or year. The tip
            // shows whenever the saved number differs from today's server day.
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            if (PlayerPrefs.GetInt("SpiritPtToGemTipsDay", 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置心晶转换提醒
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetOpenSpiritPtToGemTipsState(bool isOpen)
        {
            // Opening saves 0, which no day of month equals, so the tip shows again. Closing saves
            // today's day, which hides the tip until the server day changes; dismissing on the 5th
            // saves 5.
            if (isOpen)
            {
                PlayerPrefs.SetInt("SpiritPtToGemTipsDay", 0);
            }
            else
            {
                PlayerPrefs.SetInt("SpiritPtToGemTipsDay", ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }
        
        /// <summary>
        /// 充值代币转换导航
        /// </summary>
        /// <returns></returns>
        public bool IsOpenPtToGemTips()
        {
            // Same day-stamp check as IsOpenSpiritPtToGemTips, under a separate key.
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            if (PlayerPrefs.GetInt("PtToGemTip", 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置充值代币转换导航
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetOpenPtToGemState(bool isOpen)
        {
            if (isOpen)
            {
                PlayerPrefs.SetInt("PtToGemTip", 0);
            }
            else
            {
                PlayerPrefs.SetInt("PtToGemTip", ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }

        private bool isGetClothEffSetting;
        private bool isOpenClothOptimize;

        /// <summary>
        /// The first get reads PlayerPrefs once and caches the result in isOpenClothOptimize. Later
        /// gets use that cache, which only this setter updates.
        /// </summary>
        public bool IsOpenClothOptimize
        {
            get
            {
                if (!isGetClothEffSetting)
                {
                    isGetClothEffSetting = true;
                    isOpenClothOptimize = PlayerPrefs.GetInt("CharacterClothOptimize", 0) == 1;
                }
                return isOpenClothOptimize;
            }
            set
            {
                isOpenClothOptimize = value;
                PlayerPrefs.SetInt("CharacterClothOptimize", isOpenClothOptimize ? 1 : 0);
                // Broadcast after both the cache and the store hold the new value.
                Messenger<bool>.Broadcast("SwitchCharacterClothOptimize", isOpenClothOptimize);
            }
        }

        #region VOS保存已开启的场景跳舞
#region VOS场景

        /// <summary>
        /// Serialized as a whole to one JSON string under strDanceSetting. Every field starts true,
        /// so all options are on when nothing has been saved.
        /// </summary>
        private class DanceBtnSetting
        {
            public bool IsOpenScene = true;
            public bool IsOpenAudioEffect = true;
            public bool IsOpenCameraMove = true;
            public bool IsOpenNpc = true;

        }

        private DanceBtnSetting danceBtnSetting;
        string strDanceSetting = "danceBtnSetting";

        /// <summary>
        /// Loads on first access. The option properties below all go through it, so reading or
        /// writing any option loads the saved JSON first.
        /// </summary>
        DanceBtnSetting DanceSetting
        {
            get
            {
                if (danceBtnSetting == null)
                {
                    InitDanceSetting();
                }
                return danceBtnSetting;
            }

        }

        /// <summary>
        /// 是否自动打开场景
        /// </summary>
        public bool IsOpenScene
        {
            get
            {
                return DanceSetting.IsOpenScene;
            }
            set
            {
                DanceSetting.IsOpenScene = value;
                // Each setter rewrites the whole JSON object, not just the flag that changed.
                SaveDanceSettingData();
            }
        }
        /// <summary>
        /// 是否自动打开背景音效
        /// </summary>
        public bool IsOpenAudioEffect
        {
            get
            {

                return DanceSetting.IsOpenAudioEffect;
            }
            set
            {
                DanceSetting.IsOpenAudioEffect = value;
                SaveDanceSettingData();
            }
        }
        /// <summary>
        /// 镜头移动
        /// </summary>
        public bool IsOpenCameraMove
        {
            get
            {

                return DanceSetting.IsOpenCameraMove;
            }
            set
            {
                DanceSetting.IsOpenCameraMove = value;
                SaveDanceSettingData();
            }
        }
        /// <summary>
        /// NPC站出
        /// </summary>
        public bool IsOpenNpc
        {
            get
            {

                return DanceSetting.IsOpenNpc;
            }
            set
            {
                DanceSetting.IsOpenNpc = value;
                SaveDanceSettingData();
            }
        }


        /// <summary>
        /// Uses the saved JSON when it is present; otherwise it creates a new instance with all
        /// options true.
        /// </summary>
        void InitDanceSetting()
        {
            if (danceBtnSetting == null)
            {
                string str = PlayerPrefs.GetString(strDanceSetting, "");
                if (!string.IsNullOrEmpty(str))
                {
                    danceBtnSetting = JsonUtility.FromJson<DanceBtnSetting>(str);
                }
                else
                {
                    danceBtnSetting = new DanceBtnSetting();
                }

            }
        }

        void SaveDanceSettingData()
        {
            // Reads through DanceSetting, so a call made before anything has been loaded still
            // serializes a loaded object rather than null.
            string str = JsonUtility.ToJson(DanceSetting);
            PlayerPrefs.SetString(strDanceSetting, str);
        }
        #endregion

        #endregion

        public bool IsOpenLoverDiaryTips()
        {
            // Returns true until SetOpenLoverDiaryTipsState stores 1. No member here stores 0
            // again, so once set, this returns false until the key is removed.
            if (PlayerPrefs.GetInt("LoverDiaryTips", 0) == 0) 
            {
                return true;
            }
            return false;
        }


        public void SetOpenLoverDiaryTipsState()
        {
            PlayerPrefs.SetInt("LoverDiaryTips", 1);
        }



        /// <summary>
        /// 打开闪购界面
        /// </summary>
        /// <returns></returns>
        public bool IsOpenNewFlash()
        {
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            // The key comes from ClientPlayer and follows the same day-stamp rule as the other
            // reminders.
            if (PlayerPrefs.GetInt(ClientPlayer.Singleton.newFlashStatusKey, 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置闪购界面
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetOpenNewFlashStatus(bool isOpen)
        {
            if (isOpen)
            {
                PlayerPrefs.SetInt(ClientPlayer.Singleton.newFlashStatusKey, 0);
            }
            else
            {
                PlayerPrefs.SetInt(ClientPlayer.Singleton.newFlashStatusKey, ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 打开签到界面
        /// </summary>
        /// <returns></returns>
        public bool IsOpenCheckIn()
        {
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            // Same day-stamp rule, using ClientPlayer's check-in key.
            if (PlayerPrefs.GetInt(ClientPlayer.Singleton.checkInStatusKey, 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置签到界面
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetOpenCheckInStatus(bool isOpen)
        {
            if (isOpen)
            {
                PlayerPrefs.SetInt(ClientPlayer.Singleton.checkInStatusKey, 0);
            }
            else
            {
                PlayerPrefs.SetInt(ClientPlayer.Singleton.checkInStatusKey, ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 是否打开神秘商店
        /// </summary>
        /// <returns></returns>
        public bool IsOpenBusinessShop()
        {
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            // Same day-stamp rule, using the static businessShopKey from ClientPlayer.
            if (PlayerPrefs.GetInt(ClientPlayer.businessShopKey, 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置神秘商店
        /// </summary>
        /// <param name="isOpen"></param>
        public void SetOpenBusinessShop(bool isOpen)
        {
            if (isOpen)
            {
                PlayerPrefs.SetInt(ClientPlayer.businessShopKey, 0);
            }
            else
            {
                PlayerPrefs.SetInt(ClientPlayer.businessShopKey, ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 随机任务
        /// </summary>
        /// <returns></returns>
        private uint loginRoleID = 0;
        private string RandomTaskKeyStr;
        public bool IsShowRandomTaskRedPoint()
        {
            // The key is cached per role. loginRoleID starts at 0, so the first call builds
            // "RandomTaskRedPoint_<id>", and a role change rebuilds it. The red point shows while
            // the stored day differs from today's server day.
            if (loginRoleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                loginRoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                RandomTaskKeyStr = "RandomTaskRedPoint_" + loginRoleID.ToString();
            }

            DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            if (PlayerPrefs.GetInt(RandomTaskKeyStr, 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置随机任务小红点
        /// </summary>
        public void SetIsShowRandomTaskRedPoint( bool isShow)
        {
            // Same key refresh as the getter, so either method can be called first.
            if (loginRoleID != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                loginRoleID = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                RandomTaskKeyStr = "RandomTaskRedPoint_" + loginRoleID.ToString();
            }

            // Showing saves 0. Hiding saves today's day, which suppresses the red point until the
            // day changes.
            if (isShow)
            {
                PlayerPrefs.SetInt(RandomTaskKeyStr, 0);
            }
            else
            {
                PlayerPrefs.SetInt(RandomTaskKeyStr, CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 情侣任务
        /// </summary>
        /// <returns></returns>
        private uint loginRoleID_2 = 0;
        private string CoupleQuestKeyStr;
        public bool IsShowCoupleQuestRedPoint()
        {
            // Same per-role key caching and day rule as the random-task red point, using its own
            // cached role ID.
            if (loginRoleID_2 != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                loginRoleID_2 = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                CoupleQuestKeyStr = "CoupleQuestRedPoint_" + loginRoleID_2.ToString();
            }

            DateTime curTime = CSingleton<ClientPlayer>.Singleton.CurDtServerTime;
            if (PlayerPrefs.GetInt(CoupleQuestKeyStr, 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置情侣任务小红点
        /// </summary>
        /// <param name="isShow"></param>
        public void SetIsShowCoupleQuestRedPoint( bool isShow)
        {
            if (loginRoleID_2 != CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID)
            {
                loginRoleID_2 = CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID;
                CoupleQuestKeyStr = "CoupleQuestRedPoint_" + loginRoleID_2.ToString();
            }
            if (isShow)
            {
                PlayerPrefs.SetInt(CoupleQuestKeyStr, 0);
            }
            else
            {
                PlayerPrefs.SetInt(CoupleQuestKeyStr, CSingleton<ClientPlayer>.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 获取掉落通知
        /// </summary>
        /// <returns></returns>
        string DropCommonSetFormat = "DropCommonGoods_{0}";
        int value_one = 0;
        int value_zero = 1;
        /// <summary>
        /// value_one is 0 and value_zero is 1, so true is stored as 0. GetInt returns 0 for a
        /// missing key, so a role with no saved choice reads as true.
        /// </summary>
        public bool IsDropCommonGoods()
        {
            return PlayerPrefs.GetInt(string.Format(DropCommonSetFormat, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString())) == value_one;
        }

        
        /// <summary>
        /// 设置掉落提示
        /// </summary>
        /// <param name="isDrop"></param>
        public void SetIsDropCommonGoods(bool isDrop)
        {
            string keyStr = string.Format(DropCommonSetFormat, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString());
            // true saves value_one (0) and false saves value_zero (1), matching the getter's
            // comparison.
            int value = isDrop ? value_one : value_zero;
            PlayerPrefs.SetInt(keyStr, value);
        }

        string DropStarSetFormat = "DropStarGoods_{0}";
        public bool IsDropStarGoods()
        {
            // Same encoding as IsDropCommonGoods on a separate key; an unset key reads as true.
            return PlayerPrefs.GetInt(string.Format(DropStarSetFormat, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString())) == value_one;
        }

        /// <summary>
        /// 设置星元掉落提示
        /// </summary>
        /// <param name="isDrop"></param>
        public void SetIsDropStarGoods( bool isDrop)
        {
            string keyStr = string.Format(DropStarSetFormat, CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString());
            int value = isDrop ? value_one : value_zero;
            PlayerPrefs.SetInt(keyStr, value);
        }


        /// <summary>
        /// 返回点击头衔图标的点击状态
        /// </summary>
        /// <returns></returns>
        public bool IsClickDanceGroupTitleIcon()
        {
            if (PlayerPrefs.GetInt("ClickDanceGroupTitleIcon",0) == 1)
            {
                return true;
            }
            return false;
        }
        public void SetIsClickDanceGroupTitleIcon( bool isClick)
        {
            PlayerPrefs.SetInt("ClickDanceGroupTitleIcon", isClick == true ? 1:0);
        }


        /// <summary>
        /// While true, the next GetAchievementIdList reparses PlayerPrefs. It starts true, so the
        /// first call loads, and each parse clears it.
        /// </summary>
        public bool hasChangeByAchievement = true;

        /// <summary>
        /// Shared static buffer, emptied before each save.
        /// </summary>
        static StringBuilder honorSb = new StringBuilder();

        /// <summary>
        /// Cached parsed list. GetAchievementIdList returns this same instance, so a caller that
        /// changes it changes the cache.
        /// </summary>
        List<int> listAchievement = new List<int>();
        /// <summary>
        /// 保存成就状态
        /// </summary>
        /// <param name="id"></param>
        public void SaveAchievementStatus(int id)
        {
            // Works on the cached list itself, so the added id stays in the cache without
            // reparsing. An id of 0 adds nothing and only rewrites the list, and duplicates are
            // skipped. The ids [3, 7] are saved as "3#7#".
            List<int> dics = GetAchievementIdList();
            honorSb.Remove(0, honorSb.Length);
            if (id != 0)
            {
                if (!dics.Contains(id))
                {
                    dics.Add(id);
                }
            }
            for (int i = 0, max = dics.Count; i < max; i++)
            {
                honorSb.Append(dics[i].ToString() + "#");
            }
            PlayerPrefs.SetString(ClientHonor.AchievementKey, honorSb.ToString());
        }

        /// <summary>
        /// Removes each stored id whose achievement config has this event type, then rewrites the
        /// key. Walking backwards keeps the remaining indexes valid while removing.
        /// SaveAchievementStatus(0) then receives the same already pruned cached list, because the
        /// first GetAchievementIdList call cleared hasChangeByAchievement.
        /// </summary>
        public void DeleteAchievementStatus(uint eventType)
        {

            List<int> dics = GetAchievementIdList();
            PlayerPrefs.DeleteKey(ClientHonor.AchievementKey);
            for (int i = dics.Count - 1; i >= 0; i--)
            {
                if (Config_t_achievement.Singleton.GetConfig((uint)dics[i]).f_AchieveEvent == eventType)
                {
                    dics.Remove(dics[i]);
                }
            }
            SaveAchievementStatus(0);
        }

        public List<int> GetAchievementIdList()
        {
            if (hasChangeByAchievement)
            {
                listAchievement.Clear();
                string value = PlayerPrefs.GetString(ClientHonor.AchievementKey);
                if (!string.IsNullOrEmpty(value))
                {
                    // Splitting "3#7#" gives "3", "7" and an empty last part. TryParse fails on
                    // the empty part, so it is skipped and the list becomes [3, 7]; any
                    // non-numeric part is dropped the same way.
                    string[] parts = value.Split('#');
                    if ((parts != null) && (parts.Length != 0))
                    {
                        int index = 0;
                        int achievementId = 0;
                        int length = parts.Length;
                        while (index < length)
                        {
                            if (int.TryParse(parts[index], out achievementId))
                            {
                                listAchievement.Add(achievementId);
                            }
                            index++;
                        }
                    }
                }
                hasChangeByAchievement = false;
            }
            return listAchievement;
        }

        /// <summary>
        /// Returns true when any stored id maps to a config with this event type; an empty list
        /// gives false.
        /// </summary>
        public bool CheckIsNewAchievement(uint eventType)
        {
            List<int> list = GetAchievementIdList();
            for (int i = 0, max = list.Count; i < max; i++)
            {
                if (Config_t_achievement.Singleton.GetConfig((uint)list[i]).f_AchieveEvent == eventType)
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// 判断当天是否已经打开过首冲界面
        /// </summary>
        /// <returns></returns>
        public static string OpenFirstRechargeDay = "OpenFirstRechargeDay";
        public bool IsOpenFirstRecharge()
        {
            DateTime curTime = ClientPlayer.Singleton.CurDtServerTime;
            // The key is the base name plus the role ID, so each role keeps its own day stamp.
            if (PlayerPrefs.GetInt(ClientSetting.OpenFirstRechargeDay + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), 0) != curTime.Day)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 设置首充界面打开的标识
        /// </summary>
        /// <returns></returns>
        public void SetOpenFirstRechargeState(bool isOpen)
        {
            if (isOpen)
            {
                PlayerPrefs.SetInt(ClientSetting.OpenFirstRechargeDay + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), 0);
            }
            else
            {
                PlayerPrefs.SetInt(ClientSetting.OpenFirstRechargeDay + CSingleton<ClientPlayer>.Singleton.RoleInfo.RoleID.ToString(), ClientPlayer.Singleton.CurDtServerTime.Day);
            }
        }

        /// <summary>
        /// 记录神秘商店是否有新道具
        /// </summary>
        /// <returns></returns>
        public bool BusinessShopHaveNewItem()
        {
            // Sums the SingleID of every reward into a 64-bit total that acts as a fingerprint of
            // the shop contents; entries without reward data add nothing. Rewards 1001 and 2002
            // give "3003". Any different stored string, including the empty default, reports new
            // items.
            Int64 itemIDsCount = 0;
            foreach (Item_t_Witchshop itemData in Config_t_Witchshop.Singleton.Array)
            {
                if (itemData.RewardItemData != null)
                {
                    itemIDsCount += (Int64)itemData.RewardItemData.SingleID;
                }
            }

            string usedStr = itemIDsCount.ToString();
            if (PlayerPrefs.GetString("IsBusinessShopHaveNewItem", "") != usedStr)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 记录神秘商店是否有新道具
        /// </summary>
        /// <returns></returns>
        public void SetBusinessShopHaveNewItem()
        {
            // Stores the same fingerprint that BusinessShopHaveNewItem computes, so that method
            // returns false until the configured sum changes.
            Int64 itemIDsCount = 0;
            foreach (Item_t_Witchshop itemData in Config_t_Witchshop.Singleton.Array)
            {
                if (itemData.RewardItemData != null)
                {
                    itemIDsCount += (Int64)itemData.RewardItemData.SingleID;
                }
            }

            string usedStr = itemIDsCount.ToString();
            PlayerPrefs.SetString("IsBusinessShopHaveNewItem", usedStr);
        }
    }
}

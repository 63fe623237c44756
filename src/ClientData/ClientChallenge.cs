/*
 * Works out the challenge mode's daily match windows and their display strings from server time.
 * RegisterMessage calls IninData, which parses two system config entries into morning and
 * afternoon start and end times as seconds of the day. The countdown and time-range methods
 * compare the current server time of day with those bounds, so they rely on that parsing having
 * run. The countdown method also sets the shared isCanMatch flag, which ClearData resets together
 * with the bounds. The grade properties return constants: grade 1 and 0 stars.
 */
using System;
using UnityEngine;
using Common;
using JallaRa.Network.Utility;

namespace ClientData
{
    public class ClientChallenge : CSingleton<ClientChallenge>, IClentDataProcesser
    {
        /// <summary>
        /// Holds the result of the most recent countdown call only; it does not change on its own
        /// as time passes.
        /// </summary>
        public bool isCanMatch = false;
        public void RegisterMessage()
        {
            // The window bounds stay zero until this runs.
            IninData();
        }

        public void RemoveMessage()
        {
           
        }
        /// <summary>
        /// With every bound at zero, any time after midnight lands in the last branch of each time
        /// method, so callers see the "tomorrow" text until IninData runs again.
        /// </summary>
        public void ClearData()
        {
            isCanMatch = false;
            amStartSeconds = 0;
            amEndSeconds = 0;
            pmStartSeconds = 0;
            pmEndSeconds = 0;
            currShowTimeRange = string.Empty;
        }
        /// <summary>
        /// Index 0 is a filler entry so a grade can index the array directly; grades 1 through 10
        /// have names.
        /// </summary>
        private string[] LvIconNames = { "_", "wumang", "wuyuan", "wuzhe", "wuxing", "wuxia", "wujue", "wuhun", "wusheng", "wuzun", "wushen" };

        public void Update() { }

        public string GetLevelIocnSprname
        {
            get
            {
                // CurrDanGrade is always 1, so this and GetLevelSprname both return element 1.
                return LvIconNames[CurrDanGrade];
            }
        }
        public string GetLevelSprname
        {
            get
            {
                return LvIconNames[CurrDanGrade];
            }
        }
        public int CurrStarCount//當前升級進度
        {
            get
            {
                // Three stars per grade above the first: grade 1 gives 0 and grade 3 gives 6; the
                // clamp keeps a grade of 0 from going negative.
                int currStar = (CurrDanGrade - 1) * 3;
                if (currStar < 0)
                {
                    currStar = 0;
                }
                return currStar;
            }
        }
        public int CurrDanGrade//當前等級
        {
            get
            {
                // The grade starts at 0 and is raised to 1, so the property always returns 1.
                int grade = 0;
                if (grade < 1)
                {
                    grade = 1;
                }
                return grade;
            }
        }

        public bool HasRewardToReceive()
        {
            return false;
        }

        public string GetSeasonTime()
        {
            int today = CSingleton<ClientPlayer>.Singleton.SavedServerTime;
            TimeSpan timespan = CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay;
            int dayTime = (int)Math.Floor(timespan.TotalSeconds);
            int week = (int)CSingleton<ClientPlayer>.Singleton.CurDtServerTime.DayOfWeek;
            // Subtracting today's elapsed seconds and then whole days by DayOfWeek (Sunday is 0)
            // steps back to Sunday midnight. For a Wednesday at 10:00 that removes 36000 plus 3 ×
            // 86400 seconds.
            int today_Start = today - dayTime - week * 24 * 60 * 60;
            // The range ends seven days later, at the following Sunday midnight.
            int today_End = today_Start + 24 * 60 * 60 * 7;
            DateTime startTIme = CommonFunc.ConvertIntDateTime(today_Start);
            DateTime endTIme = CommonFunc.ConvertIntDateTime(today_End);
            string startTime = string.Format(Localization.Get("Challenge_Time"), startTIme.Month.ToString(), startTIme.Day.ToString());
            string endTime = string.Format(Localization.Get("Challenge_Time"), endTIme.Month.ToString(), endTIme.Day.ToString());
            return string.Format(Localization.Get("Challenge_Title"), startTime, endTime);
        }
        public void IninData()
        {
            // Entry 40 holds the morning window and entry 41 the afternoon one, each as
            // "HH:mm|HH:mm".
            Item_t_system_config item1 = Config_t_system_config.Singleton.GetConfig(40u);
            Item_t_system_config item2 = Config_t_system_config.Singleton.GetConfig(41u);

            var str1 = item1.f_value.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
            var str2 = item2.f_value.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);

            // "09:30" becomes 9 × 3600 + 30 × 60 = 34200. Int32.Parse throws on non-numeric text,
            // and a value with fewer parts throws IndexOutOfRangeException.
            string[] timeStr = str1[0].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            amStartSeconds = Int32.Parse(timeStr[0]) * 3600 + Int32.Parse(timeStr[1]) * 60;
            timeStr = str1[1].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            amEndSeconds = Int32.Parse(timeStr[0]) * 3600 + Int32.Parse(timeStr[1]) * 60;

            timeStr = str2[0].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            pmStartSeconds = Int32.Parse(timeStr[0]) * 3600 + Int32.Parse(timeStr[1]) * 60;
            timeStr = str2[1].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries);
            pmEndSeconds = Int32.Parse(timeStr[0]) * 3600 + Int32.Parse(timeStr[1]) * 60;
        }

        public int RefreshCost
        {
            get
            {
                return 0;
            }
        }
        private int amStartSeconds;
        private int amEndSeconds;
        private int pmStartSeconds;
        private int pmEndSeconds;

        public string currShowTimeRange = string.Empty;
        public string GetCurrShowTimeRange()
        {
            string rangeTimeStr = string.Empty;
            int dayTime = (int)Math.Floor(CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay.TotalSeconds);
            // The start bounds are not checked here, so the morning text shows from midnight until
            // the morning window closes. Each end bound is inclusive.
            if (dayTime <= amEndSeconds)
            {
                // The raw config text is shown with the separator swapped, so "09:30|11:00" reads
                // "09:30-11:00".
                rangeTimeStr = Config_t_system_config.Singleton.GetConfig(40u).f_value.Replace('|','-');
            }
            else if(dayTime > amEndSeconds && dayTime <= pmEndSeconds)
            {
                rangeTimeStr = Config_t_system_config.Singleton.GetConfig(41u).f_value.Replace('|', '-');
            }
            else if(dayTime > pmEndSeconds)
            {
                rangeTimeStr = Localization.Get("Exchange_TomorrowGoOn");
            }
            return rangeTimeStr;
        }
        public string GetStartTimeCountDownOrEndTimeCountDown()
        {
            string countDownTimeStr = string.Empty;
            isCanMatch = false;
            int dayTime = (int)Math.Floor(CSingleton<ClientPlayer>.Singleton.CurDtServerTime.TimeOfDay.TotalSeconds);
            // The branches run in order through the day. At exactly a start second the countdown
            // is 0 and matching is still closed.
            if (dayTime <= amStartSeconds)//倒計時開始
            {
                int countDownSeconds = amStartSeconds - dayTime;
                // TimeSpan spreads the seconds into parts; for example, 3725 seconds gives 1 hour,
                // 2 minutes and 5 seconds.
                TimeSpan timeSpan = new TimeSpan(0, 0, countDownSeconds);
                countDownTimeStr = string.Format(Localization.Get("Challenge_StartTime"), timeSpan.Hours, timeSpan.Minutes,timeSpan.Seconds);
            }
            else if(dayTime > amStartSeconds && dayTime <= amEndSeconds)//上午段結束倒計時
            {
                int countDownSeconds = amEndSeconds - dayTime;
                TimeSpan timeSpan = new TimeSpan(0, 0, countDownSeconds);
                countDownTimeStr = string.Format(Localization.Get("Challenge_EndTime"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                // isCanMatch is reset to false at the start of this method and set to true only
                // in the open window branches.
                isCanMatch = true;
            }
            else if(dayTime > amEndSeconds && dayTime <= pmStartSeconds)//下午段開始倒計時
            {
                int countDownSeconds = pmStartSeconds - dayTime;
                TimeSpan timeSpan = new TimeSpan(0, 0, countDownSeconds);
                countDownTimeStr = string.Format(Localization.Get("Challenge_StartTime"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }
            else if(dayTime > pmStartSeconds && dayTime <= pmEndSeconds)//下午段結束倒計時
            {
                int countDownSeconds = pmEndSeconds - dayTime;
                TimeSpan timeSpan = new TimeSpan(0, 0, countDownSeconds);
                countDownTimeStr = string.Format(Localization.Get("Challenge_EndTime"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                isCanMatch = true;
            }
            else if(dayTime > pmEndSeconds)
            {
                // After the afternoon window the countdown wraps to the next morning. At 22:00
                // (79200) with a 34200 start it is 86400 − 79200 + 34200 = 41400 seconds, or
                // 11:30:00.
                int countDownSeconds = 24*60*60 - dayTime + amStartSeconds;
                TimeSpan timeSpan = new TimeSpan(0, 0, countDownSeconds);
                countDownTimeStr = string.Format(Localization.Get("Challenge_StartTime"), timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
            }

            return countDownTimeStr;
        }
    }
}

using System;
using System.Text;

namespace Common
{
    public class GameTime
    {
        /// <summary>
        /// 将时间转化为00：00：00类型字符串
        /// </summary>
        public static string GetTimeStr (float time)
        {
            if (time < 0)
                time = 0;
            int seconds = (int)time;
            StringBuilder _strBuilder = new StringBuilder();

            int _time = seconds / 3600;
            int temp = seconds % 3600;
            _strBuilder.Append(_time > 9 ? _time.ToString() + ":" : "0" + _time.ToString()+":");

            _time = temp / 60;
            _strBuilder.Append(_time > 9 ? _time.ToString() + ":" : "0" + _time.ToString() + ":");

            _time = temp % 60;
            _strBuilder.Append(_time > 9 ? _time.ToString() : "0" + _time.ToString());

            return _strBuilder.ToString();
        }

        /// <summary>
        /// Treats the value as seconds since 1970-01-01 and formats it in the current culture. The
        /// instant is computed in UTC and then converted to local time for that date.
        /// </summary>
        public static string GetTimeStr(uint timeTicks)
        {
            //1970年1月1日 
            DateTime startTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);//设定时间为1970 
            Int64 _ticks = timeTicks * TimeSpan.TicksPerSecond;
            TimeSpan toNow = new TimeSpan(_ticks);
            return startTime.Add(toNow).ToLocalTime().ToString();
        }

    }
}

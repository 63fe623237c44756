/*
 * Static helpers for the client: text measuring and trimming, compact currency text, conversion
 * between integer timestamps and server-local times, checks against time and weekday strings from
 * tables, screenshots, layer and component utilities, random index sequences, and expansion of
 * coded server messages into localized text. The timestamp helpers share UnixStartTime and
 * ServerTimeZone, so ConvertIntDateTime and ConvertDateTimeInt undo each other, and the table
 * checks rely on both. ParsingMsgCode writes into the shared static ContentSB and CInfo, so each
 * call clears the builder and replaces the parsed message, and it is not meant for concurrent use.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;
using YooAsset;

namespace Common
{
	/// <summary>
	/// As a static class it has no instances. The state that lasts between calls is the randomSpeed
	/// seed counter, ContentSB, CInfo and the timestamp settings, which are all public or shared by
	/// every caller.
	/// </summary>
	public static class CommonFunc
	{
		/// <summary>
		/// 时间格式化 1:返回例如2015-10-10 2：返回2015.10.10
		/// </summary>
		public static string TimeFormat_1 = "{0}-{1}-{2}";
		public static string TimeFormat_2 = "{0}.{1}.{2}";

        public const string UIRoot = "UI Root";

        /// <summary>
        /// 服务器时区
        /// </summary>
        public static int ServerTimeZone = 8;
        /// <summary>
        /// 系统开始时间字符串
        /// </summary>
        public static string StrStartTime = "1970-1-1 0:00:00";
        /// <summary>
        ///  系统开始时间 
        /// </summary>
        public static System.DateTime UnixStartTime = System.Convert.ToDateTime(StrStartTime);
		
		/// <summary>
		/// 随机种子
		/// </summary>
		private static int randomSpeed = 0;

		/// <summary>
		/// 全局字符串缓存
		/// </summary>
		public static StringBuilder ContentSB = new StringBuilder();
		
		#region 编码相关
		
		/// <summary>
		/// Encoding name passed to Encoding.GetEncoding by GetCharsetEncoding, which HasChinese and
		/// CalculateStringWidth use for byte counts; changing it changes which characters count as
		/// wide.
		/// </summary>
		public const string CharsetStr = "UTF-8";		
		
		#endregion

		#region 编码处理
		
		/// <summary>
		/// 字符串是否含有中文
		/// </summary>
		/// <param name="strContent"></param>
		/// <returns></returns>
		public static bool HasChinese(string strContent)
		{
			// UTF-8 gives one byte per ASCII character and two or more for anything else, so the
			// byte count exceeds the character count as soon as any non-ASCII character appears;
			// accented Latin letters and emoji count as well as Chinese. A null string throws
			// here.
			if (GetCharsetEncoding().GetBytes(strContent).Length > strContent.Length)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// 在字符串后添加换行
		/// </summary>
		/// <returns>The new line in string.</returns>
		/// <param name="content">Content.</param>
		public static string InsetNewLineInString(string content)
		{
			// Splits the text into one-character strings and joins them with line feeds, so each
			// character sits on its own line for vertical display: "abc" becomes "a\nb\nc" with no
			// trailing break, and an empty string stays empty.
			string[] strs = new string[content.Length];
				
			for (int i = 0, imax = strs.Length; i < imax; ++i)
			{
				strs[i] = content[i].ToString();
			}
			string strsPlus = string.Join("\n",strs);
			return strsPlus;
		}

		/// <summary>
		/// judge if layer is in layermask
		/// </summary>
		/// <param name="layerMask"> </param>
		/// <returns></returns>
		public static bool IsInLayerMask( CameraLayer layer, LayerMask layerMask)
		{
			// Tests the layer's bit in the mask. For example, layer 5 is bit 1 << 5 = 32, so a
			// mask of 32 or 33 returns true and a mask of 16 returns false. CameraLayer is cast to
			// its integer value, so its enum values must equal Unity layer indices.
			return ((layerMask.value & (1 << (int)layer)) > 0);
		}

		/// <summary>
		/// judge if layer is in layermask
		/// </summary>
		/// <param name="layer"></param>
		/// <param name="layerMask"></param>
		/// <returns></returns>
		public static bool IsInLayerMask(int layer, LayerMask layerMask)
		{
			// Same bit test with a plain layer index in Unity's 0 to 31 range.
			return ((layerMask.value & (1 << layer)) > 0);
		}

		/// <summary>
		/// judge if layer is in layermask
		/// </summary>
		/// <param name="layer"></param>
		/// <param name="layerMask"></param>
		/// <returns></returns>
		public static bool IsInLayerMask(this int layer, int layerMask)
		{
			// Extension form on int that takes the raw mask bits, so an int mask such as a camera
			// culling mask can be passed directly.
			return ((layerMask & (1 << layer)) > 0);
		}

		/// <summary>
		/// 返回当前编码
		/// </summary>
		/// <returns></returns>
		public static System.Text.Encoding GetCharsetEncoding()
		{
			// Looks up the encoding by name on every call rather than caching it.
			return System.Text.Encoding.GetEncoding(CharsetStr);
		}

		/// <summary>
		/// 计算字符串在NGUI中的显示长度
		/// </summary>
		/// <param name="content"></param>
		/// <returns>字符串显示长度（单位：像素）</returns>
		public static float CalculateStringWidth(string content)
		{
			float length = 0;
			if (content != null)
			{
				char[] tempChar = content.ToCharArray();
				// Each character is measured on its own: non-ASCII ones count 20 pixels and the
				// rest 15, so "ab中" measures 15 + 15 + 20 = 50. A null string gives 0, and no font
				// is consulted.
				for (int i = 0; i < tempChar.Length; i++)
				{
					if (HasChinese(tempChar[i].ToString()))
					{
						length += 20;
					}
					else
					{
						length += 15;
					}
				}
			}

			return length;
		}

        public static string GetDefaultRoleIconName(uint roleID, ClientData.Sex_Type sex)
        {
            // Role id 0 takes the system icon whatever the sex. Otherwise only Sex_Boy maps to
            // default_0, and every other sex value falls to default_1.
            if (roleID == 0)
            {
                return "default_system";
            }

            if (sex == ClientData.Sex_Type.Sex_Boy)
            {
                return "default_0";
            }
            else
            {
                return "default_1";
            }
        }

        /// <summary> 金币显示（厂区， 金币）
        /// 显示基本格式为xx.x万
        /// a 国内版  万以下展示数值
        ///           万 ~ 千万级「xx.x万（1位小数，舍去）」
        ///           千万 ~ 亿级「xx.x千万（1位小数，舍去）」
        ///           亿级以上「xx.x亿（1位小数，舍去）」
        /// b 国外版 千以下展示 数值，千 ~ 百万级「XXK（1位小数，舍去）」
        ///          百万 ~ 十亿级「XXM（1位小数，舍去）」
        ///          十亿级以上「XXB（1位小数，舍去）」
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public static string GetCurrencyStrNumb(this uint count)
        {
            string Str = "";
            // The Chinese branch groups by 10^4, 10^7 and 10^8, and every other language by 10^3,
            // 10^6 and 10^9. Each tier divides by one tenth of its unit, floors, then divides by
            // 10, which truncates to one decimal instead of rounding.
            if (LanguageSetting.CurrentLanguage == Language.Chinese)
            {
                if (count >= Mathf.Pow(10, 4))
                {
                    if (count >= Mathf.Pow(10, 7))
                    {
                        if (count >= Mathf.Pow(10, 8))
                        {
                            // Example: 250,000,000 / 10^7 = 25, floored, then / 10 = 2.5, which
                            // fills the localized 亿 template. The "0.#" format drops a zero
                            // decimal, so 300,000,000 shows 3.
                            Str = string.Format(Localization.Get("{0}亿"), ((double)System.Math.Floor(count / Mathf.Pow(10, 7)) / 10d).ToString("0.#"));
                        }
                        else
                        {
                            Str = string.Format(Localization.Get("{0}千万"), ((double)System.Math.Floor(count / Mathf.Pow(10, 6)) / 10d).ToString("0.#"));
                        }
                    }
                    else
                    {
                        // Example: 123,456 / 10^3 = 123.456, floored to 123, then / 10 = 12.3, so
                        // the 万 template gets 12.3.
                        Str = string.Format(Localization.Get("{0}万"), ((double)System.Math.Floor(count / Mathf.Pow(10, 3)) / 10d).ToString("0.#"));
                    }
                }
                else
                {
                    // Below 10,000 the plain integer is shown.
                    Str = count.ToString();
                }

            }
            else
            {
                // The K, M and B suffixes are literal and do not go through Localization.
                if(count>=Mathf.Pow(10, 3))
                {
                    if (count >= Mathf.Pow(10, 6))
                    {
                        if (count >= Mathf.Pow(10, 9))
                        {
                            Str = string.Format("{0}B", ((double)System.Math.Floor(count / Mathf.Pow(10, 8)) / 10d).ToString("0.#"));
                        }
                        else
                        {
                            Str = string.Format("{0}M", ((double)System.Math.Floor(count / Mathf.Pow(10, 5)) / 10d).ToString("0.#"));
                        }
                    }
                    else
                    {
                        // Example: 1,580 / 100 = 15.8, floored to 15, then / 10 = 1.5, giving
                        // "1.5K"; 999 stays "999".
                        Str = string.Format("{0}K", ((double)System.Math.Floor(count / Mathf.Pow(10, 2)) / 10d).ToString("0.#"));
                    }
                }
                else
                {
                    Str = count.ToString();
                }
            }

            return Str;
        }
        /// <summary>
        /// 表格配置的时间段转时间戳
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int[] GetConfigTimeSpans(string str)
        {
            // Each '|' separated segment must be a date-time that DateTime.Parse accepts under the
            // current culture; a bad segment throws. The parsed value is treated as server-local
            // time and turned into seconds since the epoch, so "1970-1-1 8:00:00" gives 0 with the
            // default offset of 8. Null or empty input returns null rather than an empty array.
            if (string.IsNullOrEmpty(str)) { return null; }

            string[] times = str.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            int[] timesResult = new int[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                timesResult[i] = (int)ConvertDateTimeInt(System.DateTime.Parse(times[i]));
            }
            return timesResult;
        }

        /// <summary>
        /// 时间戳是否在表格配置的时间段内
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInConfigTime(string str, int timer)
        {
            bool isin = false;
            // Segments look like "start,end" with TimeSpan text such as 10:00:00,12:30:00. Both
            // bounds are inclusive and are compared with the timestamp's time of day in
            // server-local time, so the date part is ignored.
            if (string.IsNullOrEmpty(str)) { return isin; }
            string[] times = str.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            System.TimeSpan[] startTime = new System.TimeSpan[times.Length];
            System.TimeSpan[] endTime = new System.TimeSpan[times.Length];
            for (int i = 0; i < times.Length; i++)
            {
                string[] strs = times[i].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                // A segment without exactly two parts keeps the zero spans the arrays start with,
                // so it matches only 00:00:00 exactly.
                if(strs.Length == 2)
                {
                    // TimeSpan.Parse throws on text it cannot read, and the exception leaves this
                    // method.
                    startTime[i] = System.TimeSpan.Parse(strs[0]);
                    endTime[i] = System.TimeSpan.Parse(strs[1]);
                }
            }

            var d = ConvertIntDateTime(timer);
            // Seconds are kept and milliseconds dropped; the int timestamp has whole seconds only.
            var midTime = new System.TimeSpan(d.Hour, d.Minute, d.Second);
            for (int i = 0; i < startTime.Length; i++)
            {
                if (midTime >= startTime[i] && midTime <= endTime[i])
                {
                    isin = true;
                    break;
                }
            }
            return isin;

        }

        /// <summary>
        /// 表格配置的周几时间段
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static bool IsInConfigWeekDay(string str, int timer)
        {
            bool isin = false;
            // Segments are day numbers compared with DayOfWeek, so Sunday is 0 and Saturday is 6.
            // For example, "1|5" with a timestamp that falls on a Friday in server time returns
            // true.
            if (string.IsNullOrEmpty(str)) { return false; }
            var d = ConvertIntDateTime(timer);
            int midTime = (int)d.DayOfWeek;
            string[] times = str.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in times)
            {
                // int.Parse throws on a non-numeric segment, so a malformed table string raises an
                // exception instead of returning false.
                int checkDay = int.Parse(item);
                if (midTime == checkDay)
                {
                    isin = true;
                    break;
                }
            }
            return isin;
        }

        /// <summary>
        /// 表格配置的 一周时间日
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string StrWeekOfDayShow(string str, char separator)
        {
            // Turns "1|3|0" with ',' into the localized 周一, 周三, 周日 labels joined by the separator
            // and a space. byte.Parse throws on non-numbers or on values outside 0 to 255. Numbers
            // outside 0 to 6 add an empty label but still get a separator.
            if (string.IsNullOrEmpty(str))
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            string[] parm = str.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0, imax = parm.Length; i < imax; ++i)
            {
                sb.Append(GetLanguageWeekOfDayShow(byte.Parse(parm[i])));
                // The separator is skipped after the last entry, so the text has no trailing
                // separator.
                if (i != imax - 1)
                {
                    sb.Append(separator);
                    sb.Append(' ');
                }
            }
            return sb.ToString();
        }

        private static string GetLanguageWeekOfDayShow(int  weekOfDay)
        {
            string str = "";
            // Uses DayOfWeek numbering with 0 for Sunday; any other number returns the empty
            // string.
            switch (weekOfDay)
            {
                case 1:
                    str = Localization.Get("周一");
                    break;
                case 2:
                    str = Localization.Get("周二");
                    break;
                case 3:
                    str = Localization.Get("周三");
                    break;
                case 4:
                    str = Localization.Get("周四");
                    break;
                case 5:
                    str = Localization.Get("周五");
                    break;
                case 6:
                    str = Localization.Get("周六");
                    break;
                case 0:
                    str = Localization.Get("周日");
                    break;
            }
            return str;
        }

		/// <summary>
		/// int时间戳转换为本地DateTime
		/// </summary>
		/// <param name="d"></param>
		/// <returns></returns>
		public static System.DateTime ConvertIntDateTime(double d)
		{
			// Adds ServerTimeZone hours to the 1970 start before adding the seconds, so the result
			// is the wall-clock time in the server's zone whatever the device zone: timestamp 0
			// gives 1970-01-01 08:00:00 with the default of 8. UnixStartTime is built from
			// StrStartTime during static initialization, which runs in declaration order, so
			// StrStartTime must stay declared above it.
			return UnixStartTime.AddHours(ServerTimeZone).AddSeconds(d);
		}
        /// <summary>
        /// int时间戳转换为本地DateTime
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public static System.DateTime ConvertIntDateTime(int d)
        {
            // Int overload with the same result, so int callers don't need to convert to double
            // first.
            return UnixStartTime.AddHours(ServerTimeZone).AddSeconds(d);
        }

        public static System.TimeSpan GetTimeDuration(System.DateTime startTime, System.DateTime endTime)
        {
            // Treats each moment's ticks as a span and takes the absolute difference, so argument
            // order does not matter and the result is never negative; Kind and time zone are
            // ignored.
            System.TimeSpan ts1 = new System.TimeSpan(startTime.Ticks);
            System.TimeSpan ts2 = new System.TimeSpan(endTime.Ticks);
            return ts1.Subtract(ts2).Duration();
        }
        /// <summary>
        /// 时间转换为Int时间戳
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        public static double ConvertDateTimeInt(this System.DateTime time)
        {
            // Inverse of ConvertIntDateTime: 1970-01-01 08:00:00 returns 0 with the default
            // offset, and earlier times give negative seconds. Fractional seconds stay in the
            // double, so a cast to int truncates toward zero.
            return (time - UnixStartTime.AddHours(ServerTimeZone)).TotalSeconds;
        }
		
		#endregion

		public static void ResetUIPanelPos(UIPanel panel)
		{
			// A null panel is ignored.
			if (panel == null)
			{
				return;
			}
			
			// Both the clip offset and the panel's local position go to zero, which puts the
			// clipped view back at the panel origin.
			Vector2 v2 = panel.clipOffset;
			v2.x = 0f;
			v2.y = 0f;
			panel.clipOffset = v2;
			panel.cachedTransform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// 输出剩余多少天 
		/// </summary>
		/// <param name="mature">当前时间到期时间差（秒）</param>
		/// <returns></returns>
		public static string GetMatureDaysStr(int mature)
		{
			string str = "";
			// Zero or negative seconds mean the item never expires, and the forever label is
			// shown.
			if (mature <= 0)
			{
				str = Localization.Get("ItemBag_Forever");
			}
			else
			{
				System.TimeSpan ts1 = new System.TimeSpan(0, 0, mature);
				// Whole days are floored, so anything under 86,400 seconds shows 0 days and
				// 172,799 seconds shows 1.
				double d = System.Math.Floor(ts1.TotalDays);
				str = d.ToString() + Localization.Get("ItemBag_Day");
			}
			return str;
		}

		/// <summary>
		/// 输出剩余多少天 
		/// </summary>
		/// <param name="mature">当前时间到期时间差（秒）</param>
		/// <returns></returns>
		public static string GetItemDaysStr(int mature)
		{
			string str = "";
			if (mature <= 0)
			{
				str = Localization.Get("永久");
			}
			else
			{
				// Integer division gives the same floored day count as GetMatureDaysStr, but this
				// method uses 永久 and 天 as its localization keys instead of the ItemBag keys.
				int m = mature / (24 * 60 * 60);
				str = m.ToString() + Localization.Get("天");
			}
			return str;
		}

		/// <summary>
		/// 获取通用货币图标
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static string GetCurrencySpriteName(ushort type)
		{
			string sprite = "";
			// Only the four money types listed have sprites; any other type value returns "none".
			switch (type)
			{
				case (ushort) ClientData.eMoneyType.Rmb:
					sprite = "new/gem";
					break;
				case (ushort) ClientData.eMoneyType.PaoTang:
					sprite = "new/pt";
					break;
				case (ushort) ClientData.eMoneyType.Gold:
					sprite = "new/gold"; 
					break;
                case (ushort)ClientData.eMoneyType.CourtyardMoney:
                    sprite = "new/courtyard_glod";
                    break;
				default:
					sprite = "none";
					break;
			}
			return sprite;
		}

		/// <summary>
		/// 通过类型获取表格配置
		/// </summary>
		/// <returns></returns>
		public static Item_t_sundry GetSundryConfigByType(ClientData.SundryType sundryType)
		{
			// Returns whatever the table gives for the enum's numeric id, or null when there is
			// none; the null check does not change the result.
			Item_t_sundry ret = Config_t_sundry.Singleton.GetConfig((uint)sundryType);
			if (ret != null)
			{
				return ret;
			}
			return null;
		}

        public static Texture2D CaptureScreenshotNormal(int width, int height, TextureFormat tmap)
        {
            // ReadPixels copies from the lower-left corner of the render target that is active at
            // call time, so the result depends on that target, and width and height must fit
            // inside it.
            Texture2D capture = new Texture2D(width, height, tmap, false);
            
            capture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            capture.Apply();

            return capture;
        }

        public static Texture2D CaptureScreenshotNormal(int width, int height)
        {
            // Same as the overload above but always RGB24, which has no alpha channel.
            Texture2D capture = new Texture2D(width, height, TextureFormat.RGB24, false);

            capture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            capture.Apply();

            return capture;
        }

        /// <summary>
        /// 截屏
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        public static Texture2D CaptureCamera(Camera camera, Rect rect)
		{
			// The 24-bit depth buffer lets 3D cameras render with depth testing into the temporary
			// texture.
			RenderTexture rt = RenderTexture.GetTemporary((int)rect.width, (int)rect.height, 24);
			List<Camera> renderCameras = new List<Camera>();

			// Every camera without its own target renders once into the shared texture, in the
			// order Camera.allCameras lists them, so later cameras draw over earlier ones. Cameras
			// that already render to a texture are recorded and left alone.
			foreach (Camera cam in Camera.allCameras)
			{
				if (cam.targetTexture == null)
				{
					cam.targetTexture = rt;
					cam.Render();
				}
				else
				{
					renderCameras.Add(cam);
				}
			}
			// ReadPixels reads from RenderTexture.active, so the temporary texture is made active
			// before reading.
			RenderTexture.active = rt;

            // The rect is read from the rendered texture, so it should lie within the width and
            // height used to create the temporary texture.
            Texture2D screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);

            //截图
            screenShot.ReadPixels(rect, 0, 0);
			screenShot.Apply();
			
			// Cameras that were redirected get their target cleared, so they render to the screen
			// again; the recorded cameras keep their own textures.
			foreach (var cam in Camera.allCameras)
			{
				if (!renderCameras.Contains(cam))
				{
					cam.targetTexture = null;
				}
			}

			RenderTexture.active = null;
			// The temporary texture goes back to Unity's pool once the pixels are copied. The
			// returned Texture2D is a new object that the caller owns and should destroy when
			// done.
			RenderTexture.ReleaseTemporary(rt);

			return screenShot;
		}

		/// <summary>
		/// recursive set layer
		/// </summary>
		/// <param name="go"></param>
		/// <param name="layer"></param>
		public static void SetLayer(GameObject go, int layer)
		{
			// Recurses depth-first so the object and every descendant get the layer; go must not
			// be null.
			go.layer = layer;
			Transform t = go.transform;
			for (int i = 0, imax = t.childCount; i < imax; ++i)
			{
				CommonFunc.SetLayer(t.GetChild(i).gameObject, layer);
			}
		}

		/// <summary>
		/// 获取指定数量的随机不重复序列（0-total-1）
		/// </summary>
		/// <param name="total"></param>
		/// <returns></returns>
		public static int[] GetRandomSequence(int total)
		{
			// Partial Fisher-Yates shuffle: each step picks one of the unused values in
			// source[0..n], writes it to the result and moves source[n] into the freed slot. For
			// total 3, picks of k = 1, 0, 0 give the sequence 1, 0, 2.
			int[] source = new int[total];
			int[] result = new int[total];
			
			for (int i = 0; i < total; ++i)
			{
				source[i] = i;
			}
			
			// The seed is the number of earlier calls since the class was first used, so the same
			// call order gives the same sequences in every run. A total of 0 returns an empty
			// array.
			System.Random rnd = new System.Random(randomSpeed++);
			int n = total - 1;
			for (int i = 0; i < total; ++i)
			{
				int k = rnd.Next(0, n + 1);
				result[i] = source[k];
				source[k] = source[n];
				--n;
			}
			return result;
		}

		/// <summary>
		/// 获取一个不存在重复值的int数组
		/// </summary>
		/// <param name="total"></param>
		/// <returns></returns>
		public static int[] GetRandomArray(int total,int minNum,int maxNum)
		{
			int num;
			int iequal;
			int[] array = new int[total];
			System.Random rndom = new System.Random();
			for (int i = 0; i < total; i++)
			{
				// Draws from minNum to maxNum inclusive and rejects values already taken. The
				// range needs at least total distinct values, or the loop cannot finish.
				num = rndom.Next(minNum, maxNum + 1);
				iequal = 0;
				for (int j = 0; j < i; j++)
				{
					if (array[j] == num)
					{
						iequal = iequal + 1;
					}
				}
				if (iequal == 0)
				{
					array[i] = num;
				}
				else
				{
					// Decrementing i cancels the loop's increment, so the same slot is drawn
					// again.
					i = i - 1;
				}
			}
			return array;
		}
		
		/// <summary>
		/// copy指定组件到go
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="go"></param>
		/// <param name="other"></param>
		public static T GetCopyOf<T>(GameObject go, T other) where T : Component
		{
			// Adds a new T to go and copies the members declared on T itself. DeclaredOnly skips
			// inherited members, so values declared on base classes such as Behaviour keep their
			// defaults on the copy.
			T comp = go.AddComponent<T>();
			System.Type type = comp.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
			
			foreach (PropertyInfo property in type.GetProperties(flags))
			{
				if (property.CanWrite)
				{
					// Writable properties that throw when read or set are skipped silently.
					try
					{
						property.SetValue(comp, property.GetValue(other, null), null);
					}
					catch
					{
                    }
				}
			}
			foreach (FieldInfo field in type.GetFields(flags))
			{
				// Fields, private ones included, are assigned as they are, so reference-typed
				// fields end up pointing at the same objects as the source component.
				field.SetValue(comp, field.GetValue(other));
			}
        
			return comp;
		}

		/// <summary>
		/// copy mesh的BlendShape到另一个mesh
		/// </summary>
		/// <param name="mesh"></param>
		/// <param name="target"></param>
		public static void CopyMeshBlendShape(Mesh mesh, Mesh target)
		{
			// One set of buffers sized to the source vertex count is reused for every frame, so
			// the target mesh must have the same vertex count.
			Vector3[] blendShapeDeltaVertices = new Vector3[mesh.vertexCount];
			Vector3[] blendShapeDeltaNormals = new Vector3[mesh.vertexCount];
			Vector3[] blendShapeDeltaTangents = new Vector3[mesh.vertexCount];
			
			for (int bsIndex = 0; bsIndex < mesh.blendShapeCount; bsIndex++)
			{
				// Frames are copied in source order with their weights, so each shape keeps its
				// frame sequence. The name is passed again for every frame, so later frames join
				// the shape that the first one created.
				for (int frameIndex = 0; frameIndex < mesh.GetBlendShapeFrameCount(bsIndex); frameIndex++)
				{
					string name = mesh.GetBlendShapeName(bsIndex);
					float weight = mesh.GetBlendShapeFrameWeight(bsIndex, frameIndex);
					mesh.GetBlendShapeFrameVertices(bsIndex, frameIndex, blendShapeDeltaVertices,
					    blendShapeDeltaNormals, blendShapeDeltaTangents);
					target.AddBlendShapeFrame(name, weight, blendShapeDeltaVertices, blendShapeDeltaNormals,
					    blendShapeDeltaTangents);
				}
			}
		}

		/// <summary>
		/// 指定长度制表获取字符串
		/// </summary>
		/// <param name="str"></param>
		/// <param name="length"></param>
		/// <returns></returns>
		public static string GetStringByLength(string str, int length)
		{
			// Cuts str to at most length display units, where a character from U+0000 to U+00FF
			// counts 1 and any other counts 2. Null, empty or a negative length give an empty
			// string.
			if (str == null || str.Length == 0 || length < 0)
			{
				return "";
			}

			// Encoding.Unicode is UTF-16 little-endian, so each char gives its low byte first and
			// its high byte second.
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(str);

			int n = 0; // 表示当前的字节数
			int i = 0; // 要截取的字节数
			// Every even byte adds 1, and an odd byte adds 1 more only when the high byte is
			// non-zero. The loop stops once n reaches length, with i one past the last byte
			// counted.
			for (; i < bytes.GetLength(0) && n < length; i++)
			{
				// 偶数位置，如0、2、4等，为UCS2编码中两个字节的第一个字节
				if (i % 2 == 0)
				{
					n++;
				}
				else
				{
					// 大于0的不是standard ascii字符
					if (bytes[i] > 0)
					{
						n++;
					}
				}
			}

			// 当i刚好处于两个字节的分割线时(一个字符由两个字节或四个字节组成)
			if (i % 2 == 1)
			{
				// If the loop stopped right after a low byte, a non-zero high byte means the
				// character needs 2 units, so it is dropped; a zero high byte is taken to finish
				// the character. Example with length 3 on "ab中": a and b use bytes 0 to 3 for 2
				// units, byte 4 brings n to 3 and i stops at 5, byte 5 of 中 is non-zero, so i
				// becomes 4 and the result is "ab".
				if (bytes[i] > 0)
				{
					// 去掉当前byte
					i = i - 1;
				}
				else
				{
					// 补全一个字节
					i = i + 1;
				}
			}

            // i is even here, so only whole UTF-16 code units are decoded.
            return System.Text.Encoding.Unicode.GetString(bytes, 0, i);
		}

        /// <summary>
        /// Server status colors for GetServerColor, built from 0 to 255 channel values divided by
        /// 255. Only yellow gives an alpha value; the others are opaque by default.
        /// </summary>
        public static Color color_Green = new Color(12f / 255f, 248f / 255f, 0f);
        public static Color color_Yellow = new Color(255f / 255f, 184f / 255f, 30f / 255f, 255f / 255f);
        public static Color color_Red = new Color(254f / 255f, 0f, 0f);
        public static Color color_Gray = new Color(176f / 255f, 180f / 255f, 173f / 255f);
		
        /// <summary>
        /// 解析带参数信息的文本
        /// </summary>
        /// <param name="txt"></param>
        /// <returns></returns>
        public static string ParsingMsgCode(string txt)
		{
            // Only text starting with StartCode is treated as a coded message; anything else is
            // returned unchanged. txt must not be null, because StartsWith runs before the try.
            if (txt.StartsWith(StartCode))
            {
                try
                {
                    uint id = 0;
                    // The rest is JSON for CodeInfo, for example
                    // {"code":1001,"param":["@@Item5","abc"]}: code becomes a localization key and
                    // param holds the format arguments. The parsed object replaces the shared
                    // CInfo.
                    CInfo = JsonUtility.FromJson<CodeInfo>(txt.Remove(0, StartCode.Length));
                    // ContentSB is shared by every call, so it is cleared before building.
                    ContentSB.Remove(0, ContentSB.Length);
                    if (CInfo.param == null || CInfo.param.Length == 0)
                    {
                        // Without params the localized text is used as is, so braces in it are not
                        // treated as placeholders.
                        ContentSB.Append(Localization.Get(CInfo.code.ToString()));
                    }
                    else
                    {
                        for (int i = 0; i < CInfo.param.Length; i++)
                        {
                            // Prefixes are tested in this order and the first match wins. A
                            // matched param is replaced in place: the digits after the prefix are
                            // an id in the matching config table, a time value or a dance mode
                            // number, while @@Trans takes the rest as a localization key. If the
                            // number fails to parse or no config row exists, the param keeps its
                            // raw prefixed text.
                            if (CInfo.param[i].StartsWith(ItemParam))
                            {
                                if (uint.TryParse(CInfo.param[i].Remove(0, ItemParam.Length), out id))
                                {
                                    var config = Config_t_item.Singleton.GetConfig(id);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_Name;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(WishWellParam))
                            {
                                if (uint.TryParse(CInfo.param[i].Remove(0, WishWellParam.Length), out id))
                                {
                                    var config = Config_t_wish_pool.Singleton.GetConfig(id);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_ThemeName;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(TimeParam))
                            {
                                int time = 0;
                                if (int.TryParse(CInfo.param[i].Remove(0, TimeParam.Length), out time))
                                {
                                    bool isNull = false;
                                    // The time text replaces the param only when isNull is still
                                    // false after the call.
                                    string txtleft = Modules.UI.BagWndData_Def.GetStringOfLeftTime(time, ref isNull);
                                    if (!isNull)
                                    {
                                        CInfo.param[i] = txtleft;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(StarSignParam))
                            {
                                id = 0;
                                if (uint.TryParse(CInfo.param[i].Remove(0, StarSignParam.Length), out id))
                                {
                                    var config = Config_t_star_sign.Singleton.GetConfig(id);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_StarSignName;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(GodId))
                            {
                                uint godId = 0;
                                if (uint.TryParse(CInfo.param[i].Remove(0, GodId.Length), out godId))
                                {
                                    var config = Config_t_god.Singleton.GetConfig(godId);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_GodName;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(MusicMode))
                            {
                                int mode = 0;
                                if (int.TryParse(CInfo.param[i].Remove(0, MusicMode.Length), out mode))
                                {
                                    // The number is cast to eDanceGameMode and the enum name is
                                    // used as the localization key. A number with no named value
                                    // turns into its digits as the key.
                                    Dance.eDanceGameMode gameMode = (Dance.eDanceGameMode)mode;
                                    CInfo.param[i] = Localization.Get(gameMode.ToString());
                                }
                            }
                            else if (CInfo.param[i].StartsWith(MeetMail))
                            {
                                uint configId = 0;
                                if (uint.TryParse(CInfo.param[i].Remove(0, MeetMail.Length), out configId))
                                {
                                    var config = Config_t_quest_encounter.Singleton.GetConfig(configId);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_Name;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(BlindBox))
                            {
                                uint configId = 0;
                                if (uint.TryParse(CInfo.param[i].Remove(0, BlindBox.Length), out configId))
                                {
                                    var config = Config_t_blindbox.Singleton.GetConfig(configId);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_StyleName;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(BlindBoxSeries))
                            {
                                uint configId = 0;
                                if (uint.TryParse(CInfo.param[i].Remove(0, BlindBoxSeries.Length), out configId))
                                {
                                    var config = Config_t_blindbox_series.Singleton.GetConfig(configId);
                                    if (config != null)
                                    {
                                        CInfo.param[i] = config.f_BlindBoxSeriesName;
                                    }
                                }
                            }
                            else if (CInfo.param[i].StartsWith(NeedTranslate))
                            {
                                CInfo.param[i] = Localization.Get(CInfo.param[i].Remove(0, NeedTranslate.Length));
                            }
                        }
                        // The replaced params fill {0}, {1} and so on in the localized template. A
                        // template with more placeholders than params throws FormatException,
                        // which the catch turns into an empty string.
                        ContentSB.AppendFormat(Localization.Get(CInfo.code.ToString()), CInfo.param);
                    }
                    return ContentSB.ToString();
                }
                catch (System.Exception ex)
                {
                    // Bad JSON, a format mismatch or a failing lookup is logged with the raw text
                    // and gives an empty string, not the input.
                    Debug.LogError(ex + " txt:" + txt);
                    return "";
                }
            }
            return txt;
        }

        /// <summary>
        /// Serializable so that JsonUtility can fill it; the field names code and param are the
        /// JSON keys.
        /// </summary>
        [System.Serializable]
        public class CodeInfo
        {
            public uint code;
            public string[] param;

        }

        /// <summary>
        /// Prefix markers checked by ParsingMsgCode. They are public static and writable, so
        /// changing one changes parsing for every caller.
        /// </summary>
        public static string StartCode = "@@1";
        public static string ItemParam = "@@Item";
        public static string WishWellParam = "@@WishPool";
        public static string TimeParam = "@@Time";
        public static string StarSignParam = "@@StarSign";
        public static string GodId = "@@GodID";
        public static string MusicMode = "@@MusicMode";
        public static string MeetMail = "@@MeetQuest";
        public static string BlindBox = "@@Blindbox";
        public static string BlindBoxSeries = "@@SeriesBlindbox";
        public static string NeedTranslate = "@@Trans";

        /// <summary>
        /// Holds the last coded message parsed by ParsingMsgCode, with its params already replaced;
        /// each coded call overwrites it.
        /// </summary>
        public static CodeInfo CInfo = new CodeInfo();


        /// <summary>
        /// 过滤表情、特殊符号
        /// </summary>
        /// <param name="originStr"></param>
        /// <param name="resultStr"></param>
        public static void FilterEmoji(string originStr, ref string resultStr)
        {
            // Null or empty input leaves resultStr as the caller passed it. Otherwise the first
            // pass removes every UTF-16 surrogate, which drops each character above U+FFFF, most
            // emoji among them, and the second pass removes U+2702 to U+27B0. The result replaces
            // resultStr even when nothing was removed.
            if (!string.IsNullOrEmpty(originStr))
            {
                //过滤emoji表情
                originStr = Regex.Replace(originStr, @"\p{Cs}", "");
                //过滤emoji特殊表情和特殊符号
                resultStr = Regex.Replace(originStr, @"[\u2702-\u27B0]", "");
            }
        }


        public static Color GetServerColor(ClientData.ServerStatus _data)
        {
            // Any status not listed returns gray, the same as maintain.
            switch (_data)
            {
                case ClientData.ServerStatus.normal: return color_Green;
                case ClientData.ServerStatus.crowded: return color_Yellow;
                case ClientData.ServerStatus.busy: return color_Red;
                case ClientData.ServerStatus.maintain: return color_Gray;
            }
            return color_Gray;
        }

        /// <summary>
        /// 得到字符串的md5值
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static string CalculateMD5(string input)
        {
            // Hashes the UTF-8 bytes of input and writes each hash byte as two lowercase hex
            // digits, giving 32 characters; the MD5 instance is disposed after use. A null input
            // throws.
            using (var md5 = MD5.Create())
            {
                var bytes = Encoding.UTF8.GetBytes(input);
                var hash = md5.ComputeHash(bytes);
                var sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    sb.Append(hash[i].ToString("x2"));
                }
                return sb.ToString();
            }
        }
    }
}

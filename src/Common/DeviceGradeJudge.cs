/*
 * Rates the device as High, Middle or Low once and caches the answer in a static field for every
 * later call. The first call asks the Java class Common for a CPU name. It matches that name by
 * case-insensitive substring against three chipset lists, checking high, then middle, then low,
 * and the first list with a hit decides. With no hit it grades from Unity's SystemInfo memory
 * size, processor frequency and core count against the thresholds below. A reported frequency of
 * 0, or any exception during the process, gives the default grade.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Common
{
    public class DeviceGradeJudge
    {
        private static DeviceGrade defaultDeviceGrade = DeviceGrade.High;
        /// <summary>
        /// None means not yet computed; once set, the grade is never recomputed.
        /// </summary>
        private static DeviceGrade currentDeviceGrade = DeviceGrade.None;
        
        /// <summary>
        /// SystemInfo.systemMemorySize is in megabytes, so these thresholds are 1 GB and 3 GB.
        /// </summary>
        private static int lowMemorySize = 1024;
        private static int highMemorySize = 3072;

        /// <summary>
        /// Compared with SystemInfo.processorFrequency, which is in MHz.
        /// </summary>
        private static int lowProcessorFrequency = 1500;
        private static int highProcessorFrequency = 1800;
        private static int highProcessorCount = 4;

        static AndroidJavaObject jo = null;
        private static string processorType;
        public static DeviceGrade GetDeviceGrade()
        {
            if (currentDeviceGrade == DeviceGrade.None)
            {
                try
                {
                    var jc = new AndroidJavaClass("Common");
                    string str = jc.CallStatic<string>("GetCPU");
                    // Order matters because matching is by substring: a CPU string containing
                    // mt6797T hits the high list first, while one containing only mt6797 falls
                    // through to the middle list.
                    if(IsContains(HighAndroidDeviec ,str))
                    {
                        Debug.Log("CPU-high-" + str);
                        currentDeviceGrade = DeviceGrade.High;
                        return currentDeviceGrade;
                    }

                    if (IsContains(MiddleAndroidDeviec, str))
                    {
                        Debug.Log("CPU-middle-" + str);
                        currentDeviceGrade = DeviceGrade.Middle;
                        return currentDeviceGrade;
                    }

                    if (IsContains(LowAndroidDeviec, str))
                    {
                        Debug.Log("CPU-low-" + str);
                        currentDeviceGrade = DeviceGrade.Low;
                        return DeviceGrade.Low;
                    }

                    Debug.Log("CPU-processorFrequency-"+ SystemInfo.processorFrequency+ "--memory--"+ SystemInfo.systemMemorySize + "---count--" + SystemInfo.processorCount);

                    // A frequency of 0 means Unity could not read it, so no threshold test is
                    // attempted.
                    if (SystemInfo.processorFrequency == 0)
                    {
                        currentDeviceGrade = defaultDeviceGrade;
                        return currentDeviceGrade;
                    }
                    // Either low condition is enough, but High needs all three. Example: 2048 MB,
                    // 2000 MHz and 8 cores is not Low (2048 > 1024, 2000 > 1500) and misses High
                    // on memory (2048 < 3072), so it grades Middle.
                    if (SystemInfo.systemMemorySize <= lowMemorySize || SystemInfo.processorFrequency <= lowProcessorFrequency)
                    {
                        currentDeviceGrade = DeviceGrade.Low;                        
                    }
                    else if (SystemInfo.systemMemorySize >= highMemorySize
                        && SystemInfo.processorFrequency >= highProcessorFrequency
                        && SystemInfo.processorCount >= highProcessorCount)
                    {
                        currentDeviceGrade = DeviceGrade.High;
                    }
                    else
                    {
                        currentDeviceGrade = DeviceGrade.Middle;
                    }
                    return currentDeviceGrade;
                }
                catch
                {
                    // Also reached when GetCPU returns null, since IsContains then throws on
                    // _data.
                    Debug.LogError("get device info fail");
                    currentDeviceGrade = defaultDeviceGrade;
                    return currentDeviceGrade;
                }            
            }
            else
            {
                return currentDeviceGrade;
            }
        }
        /// <summary>
        /// 判断字符串是否包含字符串集合中的任一字符串（不区分大小写）
        /// </summary>
        public static bool IsContains(List<string> _list, string _data)
        {
            // An empty list gives false; _data must not be null.
            for (int i = 0; i < _list.Count; i++)
            {
                if (_data.ToLowerInvariant().Contains(_list[i].ToLowerInvariant()))
                {
                    return true;
                }
            }
            return false;
        }
        static List<string> HighAndroidDeviec = new List<string> { "MSM8998", "EXYNOS8895", "Kirin960", "hi3660", "MSM8996", "EXYNOS8890", "Kirin955", "Kirin950", "mt6797T", "MSM8994" };
        static List<string> MiddleAndroidDeviec = new List<string> { "MSM8976", "EXYNOS7420", "mt6797", "MSM8956", "mt6757", "MSM8992", "mt6795", "Kirin935", "mt6755T", "EXYNOS5433", "mt6755", "Kirin930", "Kirin655", "MSM8953", "Kirin650", "EXYNOS5430" , "EXYNOS7870", "EXYNOS7580", "EXYNOS5432", "mt6753", "mt6750", "EXYNOS5800", "EXYNOS5422", "Kirin620", "MSM8940", "MSM8952", "MSM8974", "EXYNOS5420", "mt6595", "Kirin928" };
        static List<string> LowAndroidDeviec = new List<string> { "mt6735", "MSM8937", "MSM8939", "EXYNOS5410", "mt6592", "Kirin925", "MSM8920", "Kirin920", "MSM8917", "EXYNOS5260", "mt6582", "Kirin910", "MSM8909", "MSM8936", "MSM8916", "EXYNOS5250", "MSM8960", "MSM8208", "EXYNOS4412", "MSM8212", "mt6589", "MSM8260", "EXYNOS4210", "MSM8225", "mt6577", "MSM8255", "EXYNOS3475", "mt6515", "EXYNOS3110", "MSM7230", "MSM7627", "mt6573", "mt6516" };
    }
}

/*
 * Groups animation clip names as string constants shared across the dance code. AnimationCard
 * compares Fishing_Idle against a card's f_animation to skip loading clips. Several groups follow
 * the suffix patterns AnimationCard builds for card clips, and some constants share the same
 * value. Because these are const, C# copies each value into the code that uses it, so a changed
 * value takes effect there only after that code is recompiled.
 */
using UnityEngine;

namespace Dance
{
    /// <summary>
    /// 动画定义类.
    /// </summary>
    public class AnimationDefine
    {
        /// <summary>
        /// 正常动作
        /// </summary>
        public const string idle = "daiji";                 // 待机
        /// <summary>
        /// walk_01 and idle are the bases for other names here, such as fly, fly_move, wq_idle,
        /// BM_zoulu and the Hawaii swimming pair.
        /// </summary>
        public const string walk_01 = "zoulu";              // 走路01
        public const string run = "paobu";                  // 跑步

        /// <summary>
        /// 温泉
        /// </summary>
        public const string wq_idle = "wq_daiji";              // 温泉待机
        /// <summary>
        /// wq_idle is "wq_" followed by the idle value, while wq_move does not follow walk_01.
        /// </summary>
        public const string wq_move = "wq_youyong";              // 温泉游泳

        /// <summary>
        /// 动作
        /// </summary>
        public const string show_01 = "zhanshi01";          // 展示动作01
        /// <summary>
        /// These values have no underscore before the number, unlike the xm_ and xiuxian_ groups,
        /// so they must be written exactly as given.
        /// </summary>
        public const string show_02 = "zhanshi02";          // 展示动作02

        public const string xm_01 = "xm_01";                 // 炫魅动作1
        public const string xm_02 = "xm_02";                 // 炫魅动作2
        public const string xm_03 = "xm_03";                 // 炫魅动作3
        public const string xm_04 = "xm_04";                 // 炫魅动作4
        public const string xm_05 = "xm_05";                 // 炫魅动作5
        public const string xm_06 = "xm_06";                 // 炫魅动作6

        public const string xiuxian_01 = "xiuxian_01";      // 休闲动作_01
        public const string xiuxian_02 = "xiuxian_02";      // 休闲动作_02
        public const string xiuxian_03 = "xiuxian_03";      // 休闲动作_03
        public const string xiuxian_04 = "xiuxian_04";      // 休闲动作_04

        /// <summary>
        /// 动作
        /// </summary>
        public const string sc_beishi = "sc_beishi";        // 试穿道具背饰
        public const string sc_faxing = "sc_faxing";        // 试穿道具发型
        public const string sc_kuzi = "sc_kuzi";            // 试穿道具裤子
        public const string sc_shangyi = "sc_shangyi";      // 试穿道具上衣
        public const string sc_xiezi = "sc_xiezi";          // 试穿道具鞋子

        public const string sleep = "dakeshui";             // 睡觉
        public const string shopping = "guangshangcheng";      // 逛商城

        public const string champion = "guanjun";           // 冠军

        /// <summary>
        /// FishingRod_Fill has the same value, so both constants name the same clip string.
        /// </summary>
        public const string defeated = "shibai";            // 失败
        public const string xm_victory = "xm_shengli";       // 胜利
        public const string congratulate = "zhuhe";         // 祝贺

        /// <summary>
        /// 飞行动作
        /// </summary>
        public const string fly = "daiji_fly";                     // 飞行待机
        /// <summary>
        /// Both are the idle or walk_01 value with "_fly" appended.
        /// </summary>
        public const string fly_move = "zoulu_fly";                // 飞行移动
        public const string landing_idle = "down_idle_fly";        // 下落待机
        public const string landing = "down_fly";                  // 下落

        /// <summary>
        /// 偶像动作
        /// </summary>
        public const string idol_End_01 = "guanjun_ouxiang_01";             //冠军偶像1
        /// <summary>
        /// Each value begins with the champion value followed by "_ouxiang_" and a number from 01
        /// to 04.
        /// </summary>
        public const string idol_End_02 = "guanjun_ouxiang_02";             //冠军偶像2
        public const string idol_End_03 = "guanjun_ouxiang_03";             //冠军偶像3
        public const string idol_End_04 = "guanjun_ouxiang_04";             //冠军偶像4

        /// <summary>
        /// Same value as FishingRod_Idle; unprefixed names like these can refer to the same clip
        /// key.
        /// </summary>
        public const string spirit_idle = "idle";          // 待机
        public const string spirit_move = "move";          // 移动

        public const string spirit_action_1 = "action_1";    // 动作1
        public const string spirit_action_2 = "action_2";    // 动作2

        /// <summary>
        /// 坐下系列
        /// </summary>
        public const string sit_down_start = "zuoxia_qishi"; //坐下起始
        /// <summary>
        /// Start, loop and end use the same middle words AnimationCard uses for card clips, but
        /// without the _01 suffix.
        /// </summary>
        public const string sit_down_ing = "zuoxia_daiji";   //坐下进行中
        public const string sit_down_end = "zuoxia_jieshu";  //坐下结束


        /// <summary>
        /// 图鉴动作
        /// </summary>
        public const string tujian_0 = "tujian_jinsenianhua";
        /// <summary>
        /// Numbered from 0 to 4, five names in all, unlike the other groups, which start at 01 or
        /// 1.
        /// </summary>
        public const string tujian_1 = "tujian_liuxingfengshang";
        public const string tujian_2 = "tujian_zuizhonghuanxiang";
        public const string tujian_3 = "tujian_shiguangrenran";
        public const string tujian_4 = "tujian_huangjiaguizu";


        /// <summary>
        /// These fit the single-clip card pattern, base "ql_daiji" plus "_01" for the asker and
        /// "_02" for the receiver.
        /// </summary>
        public const string ql_daiji_01 = "ql_daiji_01";
        public const string ql_daiji_02 = "ql_daiji_02";


        /// <summary>
        /// 练习室动作
        /// </summary>
        public const string lianxishi_1ren_01 = "lianxishi_1ren_01";
        /// <summary>
        /// The digit in each name matches the number of numbered entries in its group: one entry
        /// for 1ren, two for 2ren, three for 3ren and four for 4ren.
        /// </summary>
        public const string lianxishi_2ren_01 = "lianxishi_2ren_01";
        public const string lianxishi_2ren_02 = "lianxishi_2ren_02";
        public const string lianxishi_3ren_01 = "lianxishi_3ren_01";
        public const string lianxishi_3ren_02 = "lianxishi_3ren_02";
        public const string lianxishi_3ren_03 = "lianxishi_3ren_03";
        public const string lianxishi_4ren_01 = "lianxishi_4ren_01";
        public const string lianxishi_4ren_02 = "lianxishi_4ren_02";
        public const string lianxishi_4ren_03 = "lianxishi_4ren_03";
        public const string lianxishi_4ren_04 = "lianxishi_4ren_04";
        
        
        /// <summary>
        /// 天神祝福
        /// </summary>
        public const string god_bless_default_action = "cifu";		// 天神祝福默认动作
		/// <summary>
		/// The value is the default action's value with the "Child_" prefix.
		/// </summary>
		public const string god_bless_default_action_baby = "Child_cifu";		// 天神祝福默认动作

        public const string Child_Xiuxian_1 = "Child_xiuxian_01";                   // 休闲动作_01
        public const string Child_Xiuxian_2 = "Child_xiuxian_02";                   // 休闲动作_02
        public const string Child_Xiuxian_3 = "Child_xiuxian_03";                   // 休闲动作_03
        public const string Child_Xiuxian_4 = "Child_xiuxian_04";                   // 休闲动作_04
        public const string Child_Xiuxian_5 = "Child_xiuxian_05";                   // 休闲动作_05


        public const string Baby_Xiuxian_1 = "baby_dagun";                          // 休闲动作_01
        public const string Baby_Xiuxian_2 = "baby_shuaishou";                      // 休闲动作_02
        public const string Baby_Xiuxian_3 = "baby_dakeshui";                       // 休闲动作_03


        /// <summary>
        /// The prefix case differs within this group, "child_" versus "Child_". C# string
        /// comparison and Dictionary keys are case-sensitive by default, so the exact case matters.
        /// </summary>
        public const string Child_shengli = "child_shengli";                        // 胜利表情(儿童)
        public const string Child_shibai = "child_shibai";                          // 失败表情（儿童）
        public const string Child_xuanmei = "Child_xuanmei";                        // 炫魅（儿童）
        public const string Child_zhuhe = "Child_zhuhe";                            // 祝贺表情（儿童）

        /// <summary>
        /// 夏威夷卡牌动作
        /// </summary>
        public const string Hawaii_Swimming_Idle = "xiaweiyi_youyong_daiji";            // 游泳待机动作
        /// <summary>
        /// Both share the prefix "xiaweiyi_youyong_" and end in the idle or walk_01 value.
        /// </summary>
        public const string Hawaii_Swimming_Move = "xiaweiyi_youyong_zoulu";            // 游泳移动动作

        /// <summary>
        /// 钓鱼动作.
        /// </summary>
        public const string FishingRod_ShuaiGan = "shuaigan";                       // 钓鱼竿甩竿动作
        public const string FishingRod_Idle = "idle";                               // 钓鱼竿待机动作
        public const string FishingRod_Fill = "shibai";                             // 钓鱼竿失败动作
        public const string FishingRod_Suc = "shengli";                             // 钓鱼竿成功动作

        /// <summary>
        /// ShuaiGan, Fill and Suc are the FishingRod value with "diaoyu_" in front, but
        /// Fishing_Idle does not follow this because FishingRod_Idle is "idle". Fishing_Idle is the
        /// name AnimationCard skips.
        /// </summary>
        public const string Fishing_ShuaiGan = "diaoyu_shuaigan";                       // 钓鱼甩竿动作
        public const string Fishing_Idle = "diaoyu_daiji";                             // 钓鱼待机动作
        public const string Fishing_Fill = "diaoyu_shibai";                             // 钓鱼失败动作
        public const string Fishing_Suc = "diaoyu_shengli";                             // 钓鱼成功动作

        public const string BM_zoulu = "bm_zoulu";                                  //移动动作

        /// <summary>
        /// 美好岛动作.
        /// </summary>
        public const string DreamIsLand_Dazhaohu = "mhd_dazhaohu";      //打招呼
        /// <summary>
        /// Same value as DreamIsLand_Dazhaohu.
        /// </summary>
        public const string DreamIsLand_SitDown_Dazhaohu = "mhd_dazhaohu";      //打招呼
        /// <summary>
        /// The three qitao names match AnimationCard's Stay-card asker pattern for base
        /// "mhd_qitao": idle, end and begin.
        /// </summary>
        public const string DreamIsLand_qitao_daiji = "mhd_qitao_daiji_01";      //循环
        public const string DreamIsLand_qitao_jieshu = "mhd_qitao_jieshu_01"; //结束
        public const string DreamIsLand_qitao_qishi = "mhd_qitao_qishi_01";     //开始
        /// <summary>
        /// These fit the single-clip card pattern for base "mhd_jizhang": _01 for the asker and _02
        /// for the receiver.
        /// </summary>
        public const string DreamIsLand_jizhang_01 = "mhd_jizhang_01";   //击掌
        public const string DreamIsLand_jizhang_02 = "mhd_jizhang_02";   //击掌
    }
}

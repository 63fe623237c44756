/*
 * Shows a text help popup. The window's extra data is either a numeric function id or literal
 * text. A numeric id is looked up in the functional description config, and the config content is
 * shown with escaped "\n" pairs turned into real line breaks. Any other non-empty text is shown as
 * it is. Either way the text is wrapped in one fixed NGUI color tag. The idol combination entry
 * also fills the player's group id into its content.
 */
using System;
using Common.Messenger;
using UnityEngine;

namespace Modules.UI
{
    public class UI_FunctionHelp : UI_PopupWnd
    {
        /// <summary>
        /// The numeric values are the config ids that UI_FunctionHelpListening casts to ushort.
        /// Unity stores serialized enums by number, so renumbering a member changes what existing
        /// scene objects request. The values 48 and 49 have no member.
        /// </summary>
        public enum eFunctionHelpType
        {
            FunBag = 0, //背包
            FunWaitRoom = 1, //候场
            FunStarlight = 2, //导星
            FunConstellation = 3, //星辉
            FunHonor = 4, //荣耀
            FunSpiritCultivate = 5,//灵器培养
            FunSpiritHatch = 6,//灵器孵化
            FunSpiritMagicArray = 7,//灵器魔阵
            FunIdolMember = 8,//组合成员
            FunIdolNotice = 9,//星团告示
            FunIdolCombination = 10,//星团组合
            FunIdolThrone = 11,//王座竞选
            FunIdolCompete = 12,//星团争锋
            FunIdolGroupApply = 13,//星团申请
            FunGuardianAngle = 14,//守护天使
            FunGuardianFeta = 15,//Fetch
            FunMeet = 16,//Meet
            FunRing = 17,//Ring
            FunBabyBagMall = 18, //BabyBag仓库
            FunBabyGame = 19, //BabyBag玩耍
            FunBabyStudy = 20, //BabyBag学习
            FunBabyTravel = 21, //BabyBag出游
            FunBabyHandbook = 22, //BabyBag图鉴
            FunBabyHouse = 23, //BabyBag房子
            FunJapanFashionPuzzle = 24,//巅峰挑战
            FunDGVoteMasterTip = 25,//打歌大赛大师排行榜投票
            FunBlindBoxMall = 26, //盲盒商店
            FunBlindBoxBuy = 27, //盲盒抽奖
            FunHawaiTips = 28, //夏威夷个人闲趣
            IdolRoadTip = 29, //偶像之路
            FunFamily = 30, //家族
            FunTransformation = 31, //变身
            FunMagicMark = 32, //圣痕
            FunSevenDayBattle = 33, //七日争锋
            FunCheckIn = 34, //签到
            FunBusinessShop = 35, //云校服
            FunCourtyardNpcShop=36,//小院商店
            FunCourtyardPet=37,//庭院吉祥物
            FunActivityShop=38,//活动商店
            FunTrainerGrowth=39,//训练师成长
            FunTrainerProperty=40,//训练师加成
            FunQuickResolve = 41, //随心所欲-快速产生灵器
            FunDanceBallWaitRoom = 42,//新福袋候场
            FunDanceBallGift = 43,//新福袋排行加成
            FunDanceBallRank = 44,//新福袋结束排行
            FunFashionBattle = 45, //时装Battle
            FunFashionBattleRank = 46, //时装Battle排行
            FunActivityPray=47,//活动祈福
            FunDCW = 50,                //Dear cute world
            FunDCW_1 = 51,                //Dear cute world
            FunBlindBoxMall_1 = 52,   // 新年活动商店
            OneYuanPurchase=53,//一元购
        }

        [SerializeField]
        private UILabel lblConent;
        [SerializeField]
        private UITextureEx m_Tex_Bg;

        /// <summary>
        /// Uses NGUI color markup, so every help text renders in this one grey.
        /// </summary>
        private const string m_FontColor = "[505050]{0}[-]";

        private ushort funId;

        protected override void SetWndFlag()
        {
            m_UIID = UIFlag.ui_function_help;
        }

        public override void OnShowWnd(UIWndData wndData)
        {
            base.OnShowWnd(wndData);

            m_Tex_Bg.SetMainTexture("CommonTex/", "panel_bg_new_big");

            // Without extra data, the label keeps whatever text it had before.
            if (wndData.ExData != null)
            {
                // A boxed ushort from UI_FunctionHelpListening becomes its digits here; for
                // example 12 becomes "12".
                string tempValue = wndData.ExData.ToString();
                bool parsed = ushort.TryParse(tempValue, out funId);

                // Id 0 is also FunBag. A parsed 0 goes to the config lookup like any other
                // id.
                if (!parsed)
                {
                    // Text that fails to parse, such as "-1", "70000" or a sentence, is shown as
                    // it is; an empty string leaves the label unchanged.
                    if(!string.IsNullOrEmpty(tempValue))
                    {
                        lblConent.text = string.Format(m_FontColor, tempValue);
                    }

                    return;
                }
                
                // If no config exists for the id, the label keeps its previous text.
                var data = Config_t_functional_description.Singleton.GetConfig(funId);
                if (data != null)
                {
                   
                    if (funId == (ushort)eFunctionHelpType.FunIdolCombination)
                    {//机构战独特处理
                        // The config content acts as a format string, and the player's group id
                        // fills its {0} placeholder before the line-break replacement.
                        string tempContent= string.Format(data.f_Content, ClientData.ClientIdol.Singleton.mineGroupId);
                        lblConent.text = string.Format(m_FontColor, tempContent.Replace("\\n", "\n"));
                    }
                    else
                    {
                        // The config stores line breaks as the two characters backslash and n;
                        // Replace turns them into real newlines.
                        lblConent.text = string.Format(m_FontColor, data.f_Content.Replace("\\n", "\n"));
                    }
                }
            }
          
        }
    }
}

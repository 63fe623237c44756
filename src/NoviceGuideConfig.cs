/*
 * Loads the novice-guide table asynchronously from a text asset, parses each data row of its CSV
 * into a Step, and exposes the steps through Items. Initialize must finish, which is signalled by
 * its callback, before Items holds anything. Each step may carry Condition pairs that are parsed
 * from one cell; Satisfy checks them on demand against live scene objects, the open UI windows and
 * client-side singletons. Missing or empty cells leave fields at their defaults, while an unknown
 * enum name throws during parsing.
 */
using Common;
using global::Common;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using YooAsset;

/// <summary>
/// 新手引导关卡配置类
/// </summary>
public class NoviceGuideConfig
{
    /// <summary>
    /// 引导类型 (对新手引导理解：一整个系统的新手引导运行流程（具备开启弹出的条件达到后引导才会开始）)(模块：每个引导系统都可以去引导新的系统)
    /// </summary>
    public enum GuideType
    {
        /// <summary>
        /// OnlyText is value 0, so a step whose GuideType cell is empty or missing keeps it; the
        /// same default-to-first-member rule applies to ContentPos (Top), BreakRules (Restart) and
        /// FingerType (None).
        /// </summary>
        OnlyText,// 只有文字
        OnlyFinger,// 只有手势
        TextAndFinger,// 文字和手势
        FreeFinger,// 自由自在的手势
        TextAndRewards,//文字和奖励领取（新增模块）
        HideUI,// 隐藏界面上一定范围的按钮
        Click,// 每次点击一个位置，然后下一个引导生效（新增模块）
        SetRandomPassword,// 设置随机密码
        UnlockScreen,//解锁密码界面的点击事件
        ResetProgressBar,//处理，进度条环到目标点后延时结束跳转到新的界面
        DoNothing,//不处理，只有文字和大背景显示（用于动画播放过程中）
        PriviewWorld,//用来引导预览新世界（播放ray2）
        TextAndEffect,// 文字和特效--有时候步骤需要指引单纯特效
        Empty,
    }

    /// <summary>
    /// The names in the CSV must match these members exactly, because Enum.Parse is case-sensitive
    /// here and throws on an unknown name.
    /// </summary>
    public enum ConditionType
    {
        ExistObject,// 判断在场景中存在指定对象
        NotExistObject,// 判断在场景中不存在指定对象
        ExistItemInBag,// 判断指定背包物品是否存在
        ExistGem,// 钻石数是否达到要求
        UITextureExistImage,// UITexture是否有图片
        CheckIn,// 判断某时刻的签到状态（显示线索）
        LevelEqualOrGreater, // 等级达到
        InWorldMap,//是否位于世界地图
        OwnDanceGroup,//拥有舞队
        Single,//是单身
    }

    /// <summary>
    /// 内容显示位置
    /// </summary>
    public enum ContentPos
    {
        Top,
        Bottom,
        Left,
        Right,
        TopLeft,
        TopRight
    }

    /// <summary>
    /// 中断规则
    /// </summary>
    public enum BreakRules
    {
        /// <summary>
        /// 重新开始
        /// </summary>
        Restart,
        /// <summary>
        /// 恢复
        /// </summary>
        Resume,
        /// <summary>
        /// 跳过
        /// </summary>
        Skip,
    }

    /// <summary>
    /// 手指类型
    /// </summary>
    public enum FingerType
    {
        None,
        LeftClick,
        RightClick,
    }

    /// <summary>
    /// One data row of the table; DecodeCSV fills the fields in column order, and any column
    /// missing from a row keeps the field's default.
    /// </summary>
    public class Step
    {
        /// <summary>
        /// 系统ID
        /// </summary>
        public int SystemID;
        /// <summary>
        /// 模块ID
        /// </summary>
        public int ModuleID;
        public int StepID;
        public int SkipID;
        /// <summary>
        /// 指引类型
        /// </summary>
        public GuideType GuideType;
        /// <summary>
        /// 指引类型最终实体
        /// </summary>
        public GuiderData.ActionType GuiderAction;
        /// <summary>
        /// 条件（激活）
        /// </summary>
        public Condition[] Condition;
        /// <summary>
        /// 当激活条件不满足时，是否直接跳过
        /// </summary>
        public bool SkipWhenConditionNotSatisfy;
        /// <summary>
        /// 手指类型
        /// </summary>
        public FingerType FingerType;
        /// <summary>
        /// 目标UI全局路径（寻找的目标UI）
        /// </summary>
        public string TargetUI;
        /// <summary>
        /// 延时秒数。有时候步骤的响应没有那么快，需要延时一段时间后再开始第一步
        /// </summary>
        public float DelaySeconds;
        /// <summary>
        /// 是否需要强化高光。高光区域，使按钮穿透到指引
        /// </summary>
        public bool StrengthenHightlight;
        /// <summary>
        /// 显示的文字
        /// </summary>
        public string Content;
        /// <summary>
        /// 内容显示位置
        /// </summary>
        public ContentPos ContentPos;
        /// <summary>
        /// 中断方式。模块中断，此处设置断点是否重来、继续、跳过
        /// </summary>
        public BreakRules ModuleBreakRules;
        /// <summary>
        /// 继续步骤
        /// </summary>
        public int[] ResumeSteps;
        /// <summary>
        /// 自动中断时间。无手动中断时，最大持续时间后自动中断
        /// </summary>
        public float AutoBreakTime;
        /// <summary>
        /// 自动执行时间。如果开启后指定时间执行完则自动跳过
        /// </summary>
        public float AutoExecuteTime;
        /// <summary>
        /// 可用于代码中判断客户端达到特定逻辑时的指引强插
        /// </summary>
        public string Tag;
        /// <summary>
        /// 手指顺序，默认为零，代表已定义配置好的顺序。
        /// </summary>
        public int FingerOrder;
        /// <summary>
        /// Stays null unless its cell holds at least two integers; for example "[200,80]" becomes
        /// (200, 80).
        /// </summary>
        public Vector2? FrameSize;
        /// <summary>
        /// 男性显示的奖励
        /// </summary>
        public string BoyRewards;
        /// <summary>
        /// 女性显示的奖励
        /// </summary>
        public string GirlRewards;
        /// <summary>
        /// Parsed with bool.TryParse, so only a "true" cell in any letter case sets it.
        /// </summary>
        public bool ShowReward;
        /// <summary>
        /// 男性跳转后提示文本
        /// </summary>
        public string ToShowBoyRewards;
        /// <summary>
        /// 女性跳转后提示文本
        /// </summary>
        public string ToShowGirlRewards;

        /// <summary>
        /// 男性跳过按钮所显示引导奖励
        /// </summary>
        public string BoySkipRewards;
        /// <summary>
        /// 女性跳过按钮所显示引导奖励
        /// </summary>
        public string GirlSkipRewards;
        /// <summary>
        /// 男性跳过按钮上层奖励资源
        /// </summary>
        public string BoySkipSystemReward;
        /// <summary>
        /// 女性跳过按钮上层奖励资源
        /// </summary>
        public string GirlSkipSystemReward;

        /// <summary>
        /// 按钮点击对应事件ID
        /// </summary>
        public int SkipBtnEvent;
        public string GuideAudio;
        public override string ToString()
        {
            return string.Format("Step: {0}.{1}.{2}.{3}", SystemID, ModuleID, StepID, SkipID);
        }
    }

    /// <summary>
    /// A Type and Param pair read from a step's condition cell; Param stays a raw string that each
    /// Type interprets in its own way.
    /// </summary>
    public class Condition
    {
        public ConditionType Type;
        public string Param;

        static bool InWorldMap()
        {
            // Returns true only when exactly five UIs are showing and those five are the listed
            // world UIs; any extra open window makes it false.
            List<Modules.UI.UIFlag> showingUI = Modules.UI.UIManager.SingleUIMgr.CurShowUIIDs;
            if (showingUI.Count != 5)
            {
                return false;
            }

            if (showingUI.Contains(Modules.UI.UIFlag.ui_world)
                && showingUI.Contains(Modules.UI.UIFlag.ui_world_up_button)
                && showingUI.Contains(Modules.UI.UIFlag.ui_world_chat_ctrl)
                && showingUI.Contains(Modules.UI.UIFlag.ui_world_map)
                && showingUI.Contains(Modules.UI.UIFlag.ui_world_simp_task))
            {
                return true;
            }
            return false;
        }

        static bool SatisfyCondition(Condition c)
        {
            // The object, bag, gem and texture cases break to the final true once they pass, while
            // the other cases return directly by comparing live state with the boolean or number
            // in Param.
            switch (c.Type)
            {
                case ConditionType.ExistObject:
                    {
                        // GameObject.Find looks up the object by name or hierarchy path and
                        // returns only active objects.
                        GameObject o = GameObject.Find(c.Param);
                        if (o == null || o.activeInHierarchy == false) return false;
                    }
                    break;
                case ConditionType.NotExistObject:
                    {
                        GameObject o = GameObject.Find(c.Param);
                        // Satisfied when the object is missing or is inactive in the hierarchy.
                        if (o != null && o.activeInHierarchy) return false;
                    }
                    break;
                case ConditionType.ExistItemInBag:
                    {
                        bool exist = false;
                        // Param lists item IDs separated by '|'; one owned item is enough. For
                        // "1001|x|1002", "x" is skipped and either ID can satisfy the check.
                        foreach (string s in c.Param.Split('|'))
                        {
                            uint itemid;
                            if (uint.TryParse(s, out itemid) && ExistItemInBag(itemid))
                            {
                                exist = true;
                                break;
                            }
                        }
                        if (exist == false)
                            return false;
                    }
                    break;
                case ConditionType.ExistGem:
                    {
                        int num;
                        // An unparsable Param leaves num at 0, so the gem check compares against
                        // 0.
                        int.TryParse(c.Param, out num);
                        if (JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.GemCount < num)
                            return false;
                    }
                    break;
                case ConditionType.UITextureExistImage:
                    {
                        GameObject o = GameObject.Find(c.Param);
                        bool exist = false;
                        // Satisfied only when the object exists, has a UITexture, and that texture
                        // has a mainTexture assigned.
                        if (o)
                        {
                            UITexture texture = o.GetComponent<UITexture>();
                            exist = texture != null && texture.mainTexture != null;
                        }
                        if (exist == false)
                            return false;
                    }
                    break;
                case ConditionType.CheckIn:
                    {
                        bool isCheckIn;
                        // If Param does not parse, isCheckIn is false, so the condition then
                        // requires the not-checked-in state; the bool cases below follow the same
                        // rule.
                        bool.TryParse(c.Param, out isCheckIn);
                        return JallaRa.Network.Utility.CSingleton<ClientData.ClientCheckIn>.Singleton.IsCheckIn == isCheckIn;
                    }
                case ConditionType.LevelEqualOrGreater:
                    {
                        ushort level;
                        // An unparsable Param gives level 0, so any level passes.
                        ushort.TryParse(c.Param, out level);
                        return JallaRa.Network.Utility.CSingleton<ClientData.ClientPlayer>.Singleton.RoleInfo.Level >= level;
                    }
                case ConditionType.InWorldMap:
                    {
                        bool val = InWorldMap();
                        bool isInWorldMap;
                        bool.TryParse(c.Param, out isInWorldMap);
                        // Param "false" requires the player to be outside the world map layout.
                        return val == isInWorldMap;
                    }
                case ConditionType.OwnDanceGroup:
                    {
                        bool isOwnDanceGroup;
                        bool.TryParse(c.Param, out isOwnDanceGroup);
                        return (JallaRa.Network.Utility.CSingleton<ClientData.ClientDanceRegiment>.Singleton.CurrDanceGroupInfo != null) == isOwnDanceGroup;
                    }
                case ConditionType.Single:
                    {
                        bool isSingle;
                        bool.TryParse(c.Param, out isSingle);
                        return JallaRa.Network.Utility.CSingleton<ClientData.ClientCouple>.Singleton.Single == isSingle;
                    }
                default:
                    // Any unhandled type is logged and treated as not satisfied.
                    Debug.LogError("Unknown condition type: " + c.Type);
                    return false;
            }

            return true;
        }

        static bool ExistItemInBag(uint itemid)
        {
            return JallaRa.Network.Utility.CSingleton<ClientData.ClientItem>.Singleton.GetItemByItemID(itemid) != null;
        }

        public bool Satisfy
        {
            // Re-evaluated on every read; nothing is cached.
            get { return SatisfyCondition(this); }
        }
    }

    /// <summary>
    /// Loaded from the asset path "data/" plus this name.
    /// </summary>
    private const string FileName = "t_novice_guide_config";
    /// <summary>
    /// DecodeCSV only appends to this list and never clears it, so each completed load adds its
    /// rows again.
    /// </summary>
    private List<Step> m_items = new List<Step>();

    public List<Step> Items
    {
        get { return m_items; }
    }

    /// <summary>
    /// 分析csv的每行字符串，返回列表
    /// </summary>
    /// <param name="line"></param>
    /// <returns></returns>
    private static List<string> DecodeCSVLine(string line)
    {
        // Strips commas from both ends, which drops empty cells at the edges of the row, then
        // appends one comma so the last cell is flushed by the comma branch.
        line = line.TrimStart(',').TrimEnd(',') + ",";

        List<string> tokens = new List<string>();
        bool inQuote = false;
        string curToken = "";
        // For example, a,"b,c",d becomes the tokens a, then b,c, then d: commas inside quotes are
        // kept and the surrounding quotes are removed.
        for (int i = 0; i < line.Length; ++i)
        {
            char c = line[i];
            if (c == ',')
            {
                if (inQuote)
                {
                    curToken += c;
                }
                else
                {
                    tokens.Add(curToken);
                    curToken = "";
                }
            }
            else if (c == '\"')
            {
                if (inQuote)
                {
                    // A quote closes a quoted cell only when a comma follows it directly; any
                    // other quote inside the cell is kept as text, so "a"b", yields a"b.
                    if (i + 1 < line.Length && line[i + 1] == ',')
                        inQuote = false;
                    else
                        curToken += c;
                }
                else
                {
                    // A quote opens a quoted cell only at the start of the line or right after a
                    // comma; a quote in the middle of a token is kept as text.
                    if (i - 1 >= 0 && line[i - 1] == ',' || i == 0)
                        inQuote = true;
                    else
                        curToken += c;
                }
            }
            else
            {
                curToken += c;
            }
        }
        return tokens;
    }

    private static bool TryDecodeArray(string strArray, out float[] array)
    {
        // Splitting on brackets and commas, with empty parts removed, turns "[1.5,2]" into 1.5 and
        // 2, and turns an empty string into an empty array with a true result. On a bad element it
        // returns false, leaving earlier elements set and the rest at zero.
        string[] strs = strArray.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
        array = new float[strs.Length];
        for (int i = 0; i < strs.Length; ++i)
        {
            if (float.TryParse(strs[i], NumberStyles.Float, CultureInfo.InvariantCulture, out array[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

    private static bool TryDecodeArray(string strArray, out int[] array)
    {
        string[] strs = strArray.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
        array = new int[strs.Length];
        for (int i = 0; i < strs.Length; ++i)
        {
            if (int.TryParse(strs[i], out array[i]) == false)
            {
                return false;
            }
        }
        return true;
    }

    private static bool TryDecodeArray(string strArray, out string[] array)
    {
        // Always succeeds; elements cannot contain brackets or commas because those characters are
        // the separators.
        array = strArray.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
        return true;
    }

    private static bool TryDecodeCondition(string strArray, out Condition[] array)
    {
        // Tokens are read in pairs: "[ExistGem,100,Single,true]" gives two conditions. An odd
        // leftover token is ignored, an empty cell gives an empty array rather than null, and an
        // unknown type name throws.
        string[] strs = strArray.Split(new char[] { '[', ']', ',' }, StringSplitOptions.RemoveEmptyEntries);
        array = new Condition[strs.Length / 2];
        for (int i = 0; i < array.Length; ++i)
        {
            string t = strs[i * 2];
            string p = strs[i * 2 + 1];
            ConditionType type = (ConditionType)Enum.Parse(typeof(ConditionType), t);

            array[i] = new Condition { Type = type, Param = p };
        }
        return true;
    }

    /// <summary>
    /// 初始化配置
    /// </summary>
    /// <param name="onInit"></param>
    public void Initialize(Action onInit)
    {
        // Only starts the load: Items stays empty until onInit is invoked from the load callback.
        LoadConfigFromBundle(onInit);
    }

    private void LoadConfigFromBundle(Action onLoaded)
    {
        var path = string.Format("data/{0}", FileName);
        UYooAsset.YooAssetLoadAot.Single.LoadAsync(path, UYooAsset.PackageType.File, (ar) =>
        {
            TextAsset textAsset = ar.AssetObject as TextAsset;
            // The table is parsed before onLoaded runs, so the callback already sees the filled
            // Items.
            DecodeCSV(textAsset.text);
            onLoaded();
        });
    }

    private  void DecodeCSV(string content)
    {
        // Only logs an error; an empty string then yields no rows and no steps.
        if (string.IsNullOrEmpty(content))
        {
            UnityEngine.Debug.LogError("Nothing in novice guide csv");
        }

        //分行
        string[] rows = content.Split(new string[] { "\n", "\r", "\r\n" }, StringSplitOptions.RemoveEmptyEntries);

        // The first four non-empty lines are header rows; blank lines are removed by the split
        // before counting, so they never shift the data.
        for (int i = 4; i < rows.Length; ++i)
        {
            List<string> cell = DecodeCSVLine(rows[i]);
            Step s = new Step();
            // The step is added before its cells are read, so if an Enum.Parse below throws, it
            // stays in the list partly filled and the remaining rows are not parsed.
            m_items.Add(s);

            // Pre-incrementing cellIndex maps column 0 to SystemID, column 1 to ModuleID, and so
            // on up to column 31 (GuideAudio); a shorter row leaves the trailing fields at their
            // defaults.
            int cellIndex = -1;
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.SystemID);
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.ModuleID);
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.StepID);
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.SkipID);
            ++cellIndex;
            // An empty cell is skipped and keeps the default; a non-empty cell must hold an exact
            // member name.
            if (cell.Count > cellIndex && !string.IsNullOrEmpty(cell[cellIndex])) s.GuideType = (GuideType)Enum.Parse(typeof(GuideType), cell[cellIndex]);
            ++cellIndex;
            if (cell.Count > cellIndex && !string.IsNullOrEmpty(cell[cellIndex])) s.GuiderAction = (GuiderData.ActionType)Enum.Parse(typeof(GuiderData.ActionType), cell[cellIndex]);
            ++cellIndex;
            if (cell.Count > cellIndex) TryDecodeCondition(cell[cellIndex], out s.Condition);
            ++cellIndex;
            if (cell.Count > cellIndex) bool.TryParse(cell[cellIndex], out s.SkipWhenConditionNotSatisfy);
            ++cellIndex;
            if (cell.Count > cellIndex && !string.IsNullOrEmpty(cell[cellIndex])) s.FingerType = (FingerType)Enum.Parse(typeof(FingerType), cell[cellIndex]);
            ++cellIndex;
            if (cell.Count > cellIndex) s.TargetUI = cell[cellIndex];
            ++cellIndex;
            // The invariant culture makes "0.5" parse the same on every device locale; a failed
            // parse leaves 0.
            if (cell.Count > cellIndex) float.TryParse(cell[cellIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out s.DelaySeconds);
            ++cellIndex;
            if (cell.Count > cellIndex) bool.TryParse(cell[cellIndex], out s.StrengthenHightlight);
            ++cellIndex;
            if (cell.Count > cellIndex) s.Content = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex && !string.IsNullOrEmpty(cell[cellIndex])) s.ContentPos = (ContentPos)Enum.Parse(typeof(ContentPos), cell[cellIndex]);
            ++cellIndex;
            if (cell.Count > cellIndex && !string.IsNullOrEmpty(cell[cellIndex])) s.ModuleBreakRules = (BreakRules)Enum.Parse(typeof(BreakRules), cell[cellIndex]);
            ++cellIndex;
            if (cell.Count > cellIndex) TryDecodeArray(cell[cellIndex], out s.ResumeSteps);
            ++cellIndex;
            if (cell.Count > cellIndex) float.TryParse(cell[cellIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out s.AutoBreakTime);
            ++cellIndex;
            if (cell.Count > cellIndex) float.TryParse(cell[cellIndex], NumberStyles.Float, CultureInfo.InvariantCulture, out s.AutoExecuteTime);
            ++cellIndex;
            if (cell.Count > cellIndex) s.Tag = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.FingerOrder);
            ++cellIndex;
            if (cell.Count > cellIndex)
            {
                string strFrame = cell[cellIndex];
                if (!string.IsNullOrEmpty(strFrame))
                {
                    int[] arr;
                    // The cell is parsed as integers, so a value such as "[200.5,80]" fails, and
                    // FrameSize is set only if at least two values were read.
                    TryDecodeArray(strFrame, out arr);
                    if (arr != null && arr.Length > 1)
                        s.FrameSize = new Vector2(arr[0], arr[1]);
                }
            }
            ++cellIndex;
            if (cell.Count > cellIndex) s.BoyRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.GirlRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) bool.TryParse(cell[cellIndex], out s.ShowReward);
            ++cellIndex;
            if (cell.Count > cellIndex) s.ToShowBoyRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.ToShowGirlRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.BoySkipRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.GirlSkipRewards = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.BoySkipSystemReward = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) s.GirlSkipSystemReward = cell[cellIndex];
            ++cellIndex;
            if (cell.Count > cellIndex) int.TryParse(cell[cellIndex], out s.SkipBtnEvent);
            ++cellIndex;
            // GuideAudio is the last column read; any cells after it are ignored.
            if (cell.Count > cellIndex) s.GuideAudio = cell[cellIndex];
        }
    }    
}

/*
 * Turns the rows of a system configuration table into typed settings for several play modes and a
 * few other features, such as judge windows, score ratios, combo ratio tables, note scores,
 * couple-effect fractions and timing values. LoadFromBundle, started by Init, loads the asset and
 * stores it in Singleton, but only inside a load callback, so Singleton is null until that
 * callback has run. Each getter finds one row by its numeric id through GetConfig, which reads a
 * dictionary built once from Array. It then parses that row's f_value text into a uint, byte, int,
 * float, array or list of combo pairs. Most getters keep the result in a private field and treat
 * zero, or an empty array, as "not loaded yet"; a few parse again on every read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Common;

/// <summary>
/// 配置t_system_config
/// </summary>
public class Config_t_system_config : ScriptableObject
{
    /// <summary>
    /// Holds one (combo, ratio) pair parsed from a "combo,ratio" entry. Despite its name, every
    /// combo rank table in this class uses it, whatever the mode.
    /// </summary>
    public sealed class BubbleComboRatio
    {
        /// <summary>
        /// Copies both arguments into the public fields with no checks, so zero values are kept as
        /// given.
        /// </summary>
        public BubbleComboRatio(uint _combo, uint _ratio)
        {
            this.combo = _combo;
            this.ratio = _ratio;
        }

        public uint combo;
        public uint ratio;
    }

    /// <summary>
    /// Stays null until ConfigDic is first read. It then holds an index from f_id to row that is
    /// never rebuilt.
    /// </summary>
    private Dictionary<uint, Item_t_system_config> m_configDic;
    /// <summary>
    /// The rows carried by the loaded asset and the only source for ConfigDic. It must be non-null
    /// before ConfigDic is first read, because the foreach below throws NullReferenceException on a
    /// null array.
    /// </summary>
    public Item_t_system_config[] Array = null;

    public Dictionary<uint,Item_t_system_config> ConfigDic
    {
        get
        {
            // Built only on the first access. Rows added to or replaced in Array after that are
            // not seen by any getter.
            if (m_configDic == null)
            {
                m_configDic = new Dictionary<uint,Item_t_system_config>();
                foreach (var item in Array)
                {
                    // Uses indexer assignment instead of Add, so a duplicate f_id does not throw.
                    // The later row in Array replaces the earlier one.
                    m_configDic[item.f_id] = item;
                }
            }
            return m_configDic;
        }
    }

    /// <summary>
    /// Returns null for an unknown id, because TryGetValue sets the out value to its default. Most
    /// getters below read .f_value on this result directly, so their row must exist or the getter
    /// throws NullReferenceException.
    /// </summary>
    public Item_t_system_config GetConfig(uint id)
    {
        Item_t_system_config result;
        ConfigDic.TryGetValue(id, out result);
        return result;
    }

    #region 泡泡模式相关

    /// <summary>
    /// Starts as an empty array, not null, so the Length check in the getter works on first use.
    /// Filled lazily from row 1.
    /// </summary>
    private float[] bubbleJudgeRange = new float[0]; // 泡泡模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [3835 | RAW | Integration]泡泡模式判定范围 </summary>
    public float[] BubbleJudgeRange
	{
		get {
            // Length 0 means "not parsed yet". If row 1 yields no entries, the array stays empty
            // and the row is looked up and split again on every read.
            if (bubbleJudgeRange.Length == 0) {
                // This lookup is outside the try block, so a missing row 1 raises
                // NullReferenceException to the caller instead of being logged.
                string config = GetConfig(1).f_value;
                // RemoveEmptyEntries drops blanks. For example, "30|60||90|" gives three entries,
                // not five, and the array gets length 3.
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                // The array is sized before any entry is parsed, so a later parse failure still
                // leaves a non-empty array. The Length check above then stops it from ever being
                // parsed again.
                bubbleJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // The invariant culture makes '.' the decimal separator on every device
                        // locale. "0.05" parses, while "0,05" throws and is caught below.
                        bubbleJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("泡泡模式判定值配置错误:" + config + ", exception:" + e.Message);
                        // Leaving the loop after the first bad entry keeps the remaining slots at
                        // 0. For example, "30|60|x|120" logs once and stores [30, 60, 0, 0] for
                        // the rest of the session.
                        break;
                    }
                }
            }
			return bubbleJudgeRange;
		}
	}

    /// <summary>
    /// Row 9 holds '|'-separated "combo,ratio" entries. An empty array means not parsed yet, as
    /// with bubbleJudgeRange.
    /// </summary>
    private BubbleComboRatio[] bubbleComboRank = new BubbleComboRatio[0];

    /// <summary> [3843 | RAW | Integration]泡泡模式下的比率改变 </summary>
    public BubbleComboRatio[] BubbleComboRank
    {
        get {
            if (bubbleComboRank.Length == 0) {
                string config = GetConfig(9).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                bubbleComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++) {
                    // An entry with no comma, such as "20", splits into one element. item[1] then
                    // throws IndexOutOfRangeException, which the catch below handles like a format
                    // error.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try {
                        // uint.Parse without a provider uses the current culture. A negative
                        // number throws OverflowException, and text that is not a number throws
                        // FormatException, both caught below.
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        bubbleComboRank[i] = comboRatio;
                    } catch (Exception e) {
                        Debug.LogError("泡泡模式Combo系数配置错误:" + config + ", exception:" + e.Message);
                        // Stopping here leaves every later slot null, not a default pair. For
                        // example, "10,105|20|30,115" stores [(10,105), null, null], and readers
                        // of this array meet those nulls.
                        break;
                    }
                }
            }
            return bubbleComboRank;
        }
    }

    /// <summary>
    /// Zero is the "not loaded" marker, so if row 2 itself holds 0, the getter looks it up and
    /// parses it again on every read.
    /// </summary>
    private uint singleNotePoint;
    /// <summary> [3831 | RAW | Integration]泡泡模式洞型  单键洞基础分 </summary>
    public uint SingleNotePoint
    {
        get
        {
            if (singleNotePoint == 0)
            {
                // Parse errors and a missing row are not caught here; they reach the caller. Since
                // the assignment never completes, the field stays 0 and the next read tries again.
                singleNotePoint = uint.Parse(GetConfig(2).f_value);
            }
            return singleNotePoint;
        }
    }

    /// <summary>
    /// Same lazy pattern as SingleNotePoint, reading row 3.
    /// </summary>
    private uint doubleNotePoint;
    /// <summary> [3838 | RAW | Integration]泡泡模式洞型  双键洞 </summary>
    public uint DoubleNotePoint
	{
		get
		{
			if (doubleNotePoint == 0)
			{
                doubleNotePoint = uint.Parse(GetConfig(3).f_value);
			}
			return doubleNotePoint;
		}
	}

    /// <summary>
    /// Same lazy pattern, reading row 4.
    /// </summary>
    private uint longNotePoint;
    /// <summary> [3839 | RAW | Integration]泡泡模式洞型  长洞 </summary>
    public uint LongNotePoint
	{
		get
		{
			if (longNotePoint == 0)
			{
                longNotePoint = uint.Parse(GetConfig(4).f_value);
			}
			return longNotePoint;
		}
	}

    /// <summary>
    /// Same lazy pattern, reading row 43.
    /// </summary>
    private uint slideNotePoint;
    /// <summary> [3891 | RAW | Integration]泡泡接球模式洞型  滑动洞 </summary>
    public uint SlideNotePoint
    {
        get
        {
            if (slideNotePoint == 0)
            {
                slideNotePoint = uint.Parse(GetConfig(43).f_value);
            }
            return slideNotePoint;
        }
    }

    /// <summary>
    /// A float cached with 0f as the "not loaded" marker. A configured 0 or 0.0 is parsed again on
    /// every read.
    /// </summary>
    private float slideNoteLimitTime;
    /// <summary> [3892 | RAW | Integration]泡泡接球模式限制墙 </summary>
    public float SlideNoteLimitTime
    {
        get
        {
            if (slideNoteLimitTime == 0)
            {
                // Parsed with the invariant culture like the judge ranges, so "1.5" means one and
                // a half on every locale. Row 44 is also read by GALSAVANSlideNoteLimitTime.
                slideNoteLimitTime = float.Parse(GetConfig(44).f_value, provider: CultureInfo.InvariantCulture);
            }
            return slideNoteLimitTime;
        }
    }

    /// <summary>
    /// Cached ratio from row 5. The four judge ratios of this mode use rows 5 to 8 in the order
    /// PERFECT, GREAT, Cool, Bad.
    /// </summary>
    private uint bubblePerfectRatio;
    /// <summary> [3833 | RAW | Integration]泡泡模式PERFECT比例系数 </summary>
    public uint BubblePerfectRatio
	{
		get
		{
			if (bubblePerfectRatio == 0)
			{
                // Throws to the caller if row 5 is missing or is not a non-negative integer; the
                // field is left at 0, so later reads retry.
                bubblePerfectRatio = uint.Parse(GetConfig(5).f_value);
			}
			return bubblePerfectRatio;
		}
	}

    /// <summary>
    /// Backs the property BUbbleGreateRatio. It is read from row 6 with the same
    /// zero-means-unloaded caching.
    /// </summary>
    private uint bubbleGreatRatio;
    /// <summary> [3834 | RAW | Integration]泡泡模式GREAT比例系数 </summary>
    public uint BUbbleGreateRatio
	{
		get
		{
			if (bubbleGreatRatio == 0)
			{
                bubbleGreatRatio = uint.Parse(GetConfig(6).f_value);
			}
			return bubbleGreatRatio;
		}
	}

    /// <summary>
    /// Cached from row 7. Same caching and failure behaviour as BubblePerfectRatio.
    /// </summary>
    private uint bubbleCoolRatio;
    /// <summary> [3836 | RAW | Integration]泡泡模式Cool比例系数 </summary>
    public uint BubbleCoolRatio
	{
		get
		{
			if (bubbleCoolRatio == 0)
			{
                bubbleCoolRatio = uint.Parse(GetConfig(7).f_value);
			}
			return bubbleCoolRatio;
		}
	}

    /// <summary>
    /// Cached from row 8. Same caching and failure behaviour as BubblePerfectRatio.
    /// </summary>
    private uint bubbleBadRatio;
    /// <summary> [3837 | RAW | Integration]泡泡模式Bad比例系数 </summary>
    public uint BubbleBadRatio
	{
		get
		{
			if (bubbleBadRatio == 0)
			{
                bubbleBadRatio = uint.Parse(GetConfig(8).f_value);
			}
			return bubbleBadRatio;
		}
	}

    /// <summary>
    /// The explicit "= 0" changes nothing, since a uint field already starts at 0. The getter
    /// caches row 10. DanceBallCritNoteScore reads the same row into its own field.
    /// </summary>
    private uint bubbleCritNoteScore = 0;
    /// <summary> [3840 | RAW | Integration]泡泡模式洞型  CRIT洞 </summary>
    public uint BubbleCritNoteScore
	{
		get
		{
			if(bubbleCritNoteScore == 0)
			{
                bubbleCritNoteScore = uint.Parse(GetConfig(10).f_value);
			}
			return bubbleCritNoteScore;
		}
	}

    /// <summary>
    /// Cached from row 11 with the zero-means-unloaded rule.
    /// </summary>
    private uint bubbleCritNoteRatio = 0;
    /// <summary> [3841 | RAW | Integration]泡泡模式CRIT洞比例系数 </summary>
    public uint BubbleCritNoteRatio
	{
		get
		{
			if(bubbleCritNoteRatio == 0)
			{
                bubbleCritNoteRatio = uint.Parse(GetConfig(11).f_value);
			}
			return bubbleCritNoteRatio;
		}
	}

    /// <summary>
    /// Cached from row 12. DanceBallCritRoundRatio parses this same row separately.
    /// </summary>
    private uint bubbleCritRoundRatio = 0;
    /// <summary> [3842 | RAW | Integration]泡泡模式CRIT_ROUND洞比例系数 </summary>
    public uint BubbleCritRoundRatio
	{
		get
		{
			if(bubbleCritRoundRatio == 0)
			{
                bubbleCritRoundRatio = uint.Parse(GetConfig(12).f_value);
			}
			return bubbleCritRoundRatio;
		}
	}

	#endregion

    #region 劲舞模式相关

    /// <summary>
    /// Per-judge base scores from row 27, split on '|' like the judge ranges. Here each entry must
    /// be a non-negative integer.
    /// </summary>
    private uint[] auLevelScoreBasic = new uint[0]; // 劲舞模式Perfect/Great/Cool/Bad/Miss
    /// <summary> [3853 | RAW | Integration]劲舞模式PERFECT/GREAT/COOL/BAD/MISS的基础分 </summary>
    public uint[] AuLevelScoreBasic
    {
        get
        {
            if (auLevelScoreBasic.Length == 0)
            {
                // A missing row 27 throws NullReferenceException outside the try, so nothing is
                // logged and the field stays empty for a retry.
                string config = GetConfig(27).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                auLevelScoreBasic = new uint[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // A bad entry such as "-5" or "1.5" throws, and the break below leaves it
                        // and all later slots at 0. For example, "100|80|x" gives [100, 80, 0].
                        auLevelScoreBasic[i] = uint.Parse(configItemArray[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("劲舞模式基础分配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return auLevelScoreBasic;
        }
    }

    /// <summary>
    /// Cached from row 28. The four ratios of this mode come from rows 28 to 31 in the order
    /// PERFECT, GREAT, Cool, BAD.
    /// </summary>
    private uint auPerfectRatio;
    /// <summary> [3854 | RAW | Integration]劲舞模式PERFECT比例系数 </summary>
    public uint AuPerfectRatio
    {
        get
        {
            if (auPerfectRatio == 0)
            {
                auPerfectRatio = uint.Parse(GetConfig(28).f_value);
            }
            return auPerfectRatio;
        }
    }

    /// <summary>
    /// Backs AuCreateRatio, read from row 29 with zero as the unloaded marker.
    /// </summary>
    private uint auCreateRatio;
    /// <summary> [3855 | RAW | Integration]劲舞模式GREAT比例系数 </summary>
    public uint AuCreateRatio
    {
        get
        {
            if (auCreateRatio == 0)
            {
                auCreateRatio = uint.Parse(GetConfig(29).f_value);
            }
            return auCreateRatio;
        }
    }

    /// <summary>
    /// Cached from row 30.
    /// </summary>
    private uint auCoolRatio;
    /// <summary> [3856 | RAW | Integration]劲舞模式Cool比例系数 </summary>
    public uint AuCoolRatio
    {
        get
        {
            if (auCoolRatio == 0)
            {
                auCoolRatio = uint.Parse(GetConfig(30).f_value);
            }
            return auCoolRatio;
        }
    }

    /// <summary>
    /// Cached from row 31.
    /// </summary>
    private uint auBadRatio;
    /// <summary> [3857 | RAW | Integration]劲舞模式BAD比例系数 </summary>
    public uint AuBadRatio
    {
        get
        {
            if (auBadRatio == 0)
            {
                auBadRatio = uint.Parse(GetConfig(31).f_value);
            }
            return auBadRatio;
        }
    }

    /// <summary>
    /// Combo pairs from row 32, in the same "combo,ratio|combo,ratio" format and with the same
    /// failure rules as BubbleComboRank.
    /// </summary>
    private BubbleComboRatio[] auPerfectComboRank = new BubbleComboRatio[0];
    /// <summary> [3852 | RAW | Integration]劲舞模式连P获得增益 </summary>
    public BubbleComboRatio[] AuPerfectComboRank
    {
        get
        {
            if (auPerfectComboRank.Length == 0)
            {
                string config = GetConfig(32).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                auPerfectComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // An entry with no comma throws on item[1]. That slot and all later ones stay
                    // null after the break.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        auPerfectComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        // The log prints the whole raw row, not just the bad entry, so the failing
                        // position has to be found by reading that text.
                        Debug.LogError("劲舞模式连P系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return auPerfectComboRank;
        }
    }

    /// <summary>
    /// Cached from row 33; a configured 0 is re-read on every access.
    /// </summary>
    private uint auShowTimeRatio;
    /// <summary> [3858 | RAW | Integration]劲舞模式AD.IN/AD.OUT的倍率系数 </summary>
    public uint AuShowTimeRatio
    {
        get
        {
            if (auShowTimeRatio == 0)
            {
                auShowTimeRatio = uint.Parse(GetConfig(33).f_value);
            }
            return auShowTimeRatio;
        }
    }

    /// <summary>
    /// Judge windows from row 34, parsed with the invariant culture. On a bad entry the rest stay 0
    /// for the session.
    /// </summary>
    private float[] auJudgeRange = new float[0]; // 劲舞模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [3859 | RAW | Integration]劲舞模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] AuJudgeRange
    {
        get
        {
            if (auJudgeRange.Length == 0)
            {
                string config = GetConfig(34).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                auJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        auJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("劲舞模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return auJudgeRange;
        }
    }

    /// <summary>
    /// Parsed as a byte, so row 15 must hold an integer from 0 to 255. A value such as "300" throws
    /// OverflowException to the caller, and the field stays 0.
    /// </summary>
    private byte angelWishSendNum;
    /// <summary>
    /// [3845 | RAW | Integration] 分数兑礼心愿池一次获取数量
    /// </summary>
    public byte AngelWishSendNum
    {
        get
        {
            if (angelWishSendNum == 0)
            {
                // A missing row 15 throws NullReferenceException here. Nothing is logged, and the
                // next read tries again.
                angelWishSendNum = byte.Parse(GetConfig(15).f_value);
            }
            return angelWishSendNum;
        }
    }

    /// <summary>
    /// Same byte rules as AngelWishSendNum (0 to 255, zero re-read on every access), reading row
    /// 18.
    /// </summary>
    private byte spriteWishSendNum;
    /// <summary>
    /// [3848|RAW| Integration]  精灵心愿池一次获取的数量
    /// </summary>
    public byte SpriteWishSendNum
	{
		get
		{
			if(spriteWishSendNum == 0)
			{
                spriteWishSendNum = byte.Parse(GetConfig(18).f_value);
			}
			return spriteWishSendNum;
		}
	}

    #endregion

    #region 动感模式相关

    /// <summary>
    /// Judge windows from row 46, with the same parsing, culture and failure rules as
    /// BubbleJudgeRange.
    /// </summary>
    private float[] dynJudgeRange = new float[0]; // 动感模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [3934 | RAW | Integration]动感模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] DynJudgeRange
    {
        get
        {
            if (dynJudgeRange.Length == 0)
            {
                string config = GetConfig(46).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                dynJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // Only the invariant decimal point is accepted. For example, "0.033|0.066"
                        // gives [0.033, 0.066].
                        dynJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("动感模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return dynJudgeRange;
        }
    }

    /// <summary>
    /// Integers from row 47 split on '|'. A bad entry stops parsing and leaves it and all later
    /// slots at 0.
    /// </summary>
    private uint[] dynJudgeLevelRange = new uint[0]; // 动感模式 组成Level的额外判定
    /// <summary> [3935 | RAW | Integration]动感模式组成Level的额外判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public uint[] DynJudgeLevelRange
    {
        get
        {
            if (dynJudgeLevelRange.Length == 0)
            {
                string config = GetConfig(47).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                dynJudgeLevelRange = new uint[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // Decimals are rejected here, unlike the float ranges: "1.5" throws
                        // FormatException and ends parsing at that slot.
                        dynJudgeLevelRange[i] = uint.Parse(configItemArray[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("动感模式Level判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return dynJudgeLevelRange;
        }
    }

    /// <summary>
    /// Cached from row 48. This mode's four judge ratios come from rows 48 to 51 in the order
    /// PERFECT, GREAT, Cool, BAD.
    /// </summary>
    private uint dynPerfectRatio;
    /// <summary> [3936 | RAW | Integration]动感模式PERFECT比例系数 </summary>
    public uint DynPerfectRatio
    {
        get
        {
            if (dynPerfectRatio == 0)
            {
                dynPerfectRatio = uint.Parse(GetConfig(48).f_value);
            }
            return dynPerfectRatio;
        }
    }

    /// <summary>
    /// Backs DynCreateRatio, read from row 49.
    /// </summary>
    private uint dynCreateRatio;
    /// <summary> [3937 | RAW | Integration]动感模式GREAT比例系数 </summary>
    public uint DynCreateRatio
    {
        get
        {
            if (dynCreateRatio == 0)
            {
                dynCreateRatio = uint.Parse(GetConfig(49).f_value);
            }
            return dynCreateRatio;
        }
    }

    /// <summary>
    /// Cached from row 50.
    /// </summary>
    private uint dynCoolRatio;
    /// <summary> [3938 | RAW | Integration]动感模式Cool比例系数 </summary>
    public uint DynCoolRatio
    {
        get
        {
            if (dynCoolRatio == 0)
            {
                dynCoolRatio = uint.Parse(GetConfig(50).f_value);
            }
            return dynCoolRatio;
        }
    }

    /// <summary>
    /// Cached from row 51.
    /// </summary>
    private uint dynBadRatio;
    /// <summary> [3939 | RAW | Integration]动感模式BAD比例系数 </summary>
    public uint DynBadRatio
    {
        get
        {
            if (dynBadRatio == 0)
            {
                dynBadRatio = uint.Parse(GetConfig(51).f_value);
            }
            return dynBadRatio;
        }
    }

    /// <summary>
    /// Cached from row 52 with zero as the "not loaded" marker. Parse errors reach the caller.
    /// </summary>
    private uint dynCrazyScoreRatio;
    /// <summary> [3940 | RAW | Integration]动感模式增加Crazy时 每100点TotalScoreBasic增加几个 </summary>
    public uint DynCrazyScoreRatio
    {
        get
        {
            if (dynCrazyScoreRatio == 0)
            {
                dynCrazyScoreRatio = uint.Parse(GetConfig(52).f_value);
            }
            return dynCrazyScoreRatio;
        }
    }

    /// <summary>
    /// Cached from row 53. Same rules as DynCrazyScoreRatio.
    /// </summary>
    private uint dynCrazyBaseValue;
    /// <summary> [3941 | RAW | Integration]动感模式增加Crazy时 用几百分之几的TotalScoreBasic与基础值相加 </summary>
    public uint DynCrazyBaseValue
    {
        get
        {
            if (dynCrazyBaseValue == 0)
            {
                dynCrazyBaseValue = uint.Parse(GetConfig(53).f_value);
            }
            return dynCrazyBaseValue;
        }
    }

    /// <summary>
    /// Unlike the split-based arrays, this one is filled from five separate rows, 54 to 58, each
    /// holding one integer.
    /// </summary>
    private uint[] dynJudgeLevelCrazyRatio = new uint[0]; // 动感模式 不同 Level增加Crazy的系数不同 
    /// <summary> [3942 | RAW | Integration]动感模式不同 Level增加Crazy的系数不同 SuperPerfect/Perfect/Great/Cool/Bad </summary>
    public uint[] DynJudgeLevelCrazyRatio
    {
        get
        {
            if (dynJudgeLevelCrazyRatio.Length == 0)
            {
                // The array is assigned before the five parses run. If row 56 fails, the exception
                // reaches the caller, but [a, b, 0, 0, 0] stays stored, and later reads return it
                // without retrying because Length is already 5.
                dynJudgeLevelCrazyRatio = new uint[5];
                dynJudgeLevelCrazyRatio[0] = uint.Parse(GetConfig(54).f_value);
                dynJudgeLevelCrazyRatio[1] = uint.Parse(GetConfig(55).f_value);
                dynJudgeLevelCrazyRatio[2] = uint.Parse(GetConfig(56).f_value);
                dynJudgeLevelCrazyRatio[3] = uint.Parse(GetConfig(57).f_value);
                dynJudgeLevelCrazyRatio[4] = uint.Parse(GetConfig(58).f_value);
            }
            return dynJudgeLevelCrazyRatio;
        }
    }

    /// <summary>
    /// Filled from three single-value rows, 59 to 61, one per slot in the order the comment lists.
    /// </summary>
    private uint[] dynMaxCrazyValue = new uint[0]; // 动感模式 三种Crazy值的上限 分别是 自己的Crazy连击声援 舞团声援 队伍声援
    /// <summary> [3943 | RAW | Integration]动感模式三种Crazy值的上限 分别是 自己的Crazy连击声援 舞团声援 队伍声援 </summary>
    public uint[] DynMaxCrazyValue
    {
        get
        {
            if (dynMaxCrazyValue.Length == 0)
            {
                // As with DynJudgeLevelCrazyRatio, the length-3 array is stored before parsing. A
                // failure on row 60 leaves [a, 0, 0] in place for the session after the exception
                // reaches the caller.
                dynMaxCrazyValue = new uint[3];
                dynMaxCrazyValue[0] = uint.Parse(GetConfig(59).f_value);
                dynMaxCrazyValue[1] = uint.Parse(GetConfig(60).f_value);
                dynMaxCrazyValue[2] = uint.Parse(GetConfig(61).f_value);
            }
            return dynMaxCrazyValue;
        }
    }
    #endregion

    #region 轨迹模式相关

    /// <summary>
    /// Cached from row 106. A configured 0 is re-parsed on every access, and parse errors reach the
    /// caller.
    /// </summary>
    private uint trackSingleScore;
    /// <summary> [4014 | RAW | Integration]轨迹模式洞型  单键洞分数 </summary>
    public uint TrackSingleScore
    {
        get
        {
            if (trackSingleScore == 0)
            {
                trackSingleScore = uint.Parse(GetConfig(106).f_value);
            }
            return trackSingleScore;
        }
    }

    /// <summary>
    /// Cached from row 107.
    /// </summary>
    private uint trackDoubleScore;
    /// <summary> [4015 | RAW | Integration]轨迹模式洞型  双键洞分数 </summary>
    public uint TrackDoubleScore
    {
        get
        {
            if (trackDoubleScore == 0)
            {
                trackDoubleScore = uint.Parse(GetConfig(107).f_value);
            }
            return trackDoubleScore;
        }
    }

    /// <summary>
    /// Cached from row 108.
    /// </summary>
    private uint trackLongScore;
    /// <summary> [4016 | RAW | Integration]轨迹模式洞型  长洞分数 </summary>
    public uint TrackLongScore
    {
        get
        {
            if (trackLongScore == 0)
            {
                trackLongScore = uint.Parse(GetConfig(108).f_value);
            }
            return trackLongScore;
        }
    }

    /// <summary>
    /// Cached from row 124. Its row id is not next to the other note scores of this mode.
    /// </summary>
    private uint trackLongDoubleScore;
    /// <summary> [4032 | RAW | Integration]轨迹模式洞型  长按+双击洞分数 </summary>
    public uint TrackLongDoubleScore
    {
        get
        {
            if (trackLongDoubleScore == 0)
            {
                trackLongDoubleScore = uint.Parse(GetConfig(124).f_value);
            }
            return trackLongDoubleScore;
        }
    }

    /// <summary>
    /// Cached from row 120. Unlike its neighbours it is written in the compact brace style, but the
    /// behaviour is the same.
    /// </summary>
    private uint trackSliderScore;
    /// <summary> [4028 | RAW | Integration]轨迹模式洞型  滑动洞分数 (flash轨迹变打飞机)</summary>
    public uint TrackSliderScore
    {
        get {
            if (trackSliderScore == 0) {
                trackSliderScore = uint.Parse(GetConfig(120).f_value);
            }
            return trackSliderScore;
        }
    }

    /// <summary>
    /// Cached from row 109. This mode's four judge ratios come from rows 109 to 112 in the order
    /// PERFECT, GREAT, Cool, Bad.
    /// </summary>
    private uint trackPerfectRatio;
    /// <summary> [4019 | RAW | Integration]轨迹模式PERFECT比例系数 </summary>
    public uint TrackPerfectRatio
    {
        get
        {
            if (trackPerfectRatio == 0)
            {
                trackPerfectRatio = uint.Parse(GetConfig(109).f_value);
            }
            return trackPerfectRatio;
        }
    }

    /// <summary>
    /// Cached from row 110.
    /// </summary>
    private uint trackGreatRatio;
    /// <summary> [4020 | RAW | Integration]轨迹模式GREAT比例系数 </summary>
    public uint TrackGreatRatio
    {
        get
        {
            if (trackGreatRatio == 0)
            {
                trackGreatRatio = uint.Parse(GetConfig(110).f_value);
            }
            return trackGreatRatio;
        }
    }

    /// <summary>
    /// Cached from row 111.
    /// </summary>
    private uint trackCoolRatio;
    /// <summary> [4021 | RAW | Integration]轨迹模式Cool比例系数 </summary>
    public uint TrackCoolRatio
    {
        get
        {
            if (trackCoolRatio == 0)
            {
                trackCoolRatio = uint.Parse(GetConfig(111).f_value);
            }
            return trackCoolRatio;
        }
    }

    /// <summary>
    /// Cached from row 112.
    /// </summary>
    private uint trackBadRatio;
    /// <summary> [4022 | RAW | Integration]轨迹模式Bad比例系数 </summary>
    public uint TrackBadRatio
    {
        get
        {
            if (trackBadRatio == 0)
            {
                trackBadRatio = uint.Parse(GetConfig(112).f_value);
            }
            return trackBadRatio;
        }
    }

    /// <summary>
    /// Cached from row 114. The explicit "= 0" matches the default and is also the unloaded marker.
    /// </summary>
    private uint trackCritNoteScore = 0;
    /// <summary> [4024 | RAW | Integration]轨迹模式CRIT洞 </summary>
    public uint TrackCritNoteScore
    {
        get
        {
            if (trackCritNoteScore == 0)
            {
                trackCritNoteScore = uint.Parse(GetConfig(114).f_value);
            }
            return trackCritNoteScore;
        }
    }

    /// <summary>
    /// Cached from row 115.
    /// </summary>
    private uint trackCritNoteRatio = 0;
    /// <summary> [4025 | RAW | Integration]轨迹模式CRIT洞比例系数 </summary>
    public uint TrackCritNoteRatio
    {
        get
        {
            if (trackCritNoteRatio == 0)
            {
                trackCritNoteRatio = uint.Parse(GetConfig(115).f_value);
            }
            return trackCritNoteRatio;
        }
    }

    /// <summary>
    /// Cached from row 116.
    /// </summary>
    private uint trackCritRoundRatio = 0;
    /// <summary> [4026 | RAW | Integration]轨迹模式CRITROUND洞比例系数 </summary>
    public uint TrackCritRoundRatio
    {
        get
        {
            if (trackCritRoundRatio == 0)
            {
                trackCritRoundRatio = uint.Parse(GetConfig(116).f_value);
            }
            return trackCritRoundRatio;
        }
    }

    /// <summary>
    /// Judge windows from row 105, using the shared split, invariant-culture parse and
    /// break-on-error pattern.
    /// </summary>
    private float[] trackJudgeRange = new float[0]; // 轨迹模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [4013 | RAW | Integration]轨迹模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] TrackJudgeRange
    {
        get
        {
            if (trackJudgeRange.Length == 0)
            {
                string config = GetConfig(105).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                trackJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // For example, "0.04|0.08|0.12" parses to three floats. A stray letter in
                        // the second entry leaves [0.04, 0, 0].
                        trackJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("轨迹模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return trackJudgeRange;
        }
    }

    /// <summary>
    /// Combo pairs from row 113. TaikoComboRank parses the same row into its own separate array.
    /// </summary>
    private BubbleComboRatio[] trackComboRank = new BubbleComboRatio[0];
    /// <summary> [4023 | RAW | Integration]轨迹模式下的比率改变 </summary>
    public BubbleComboRatio[] TrackComboRank
    {
        get
        {
            if (trackComboRank.Length == 0)
            {
                string config = GetConfig(113).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                trackComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // Each entry must have at least two comma-separated numbers. Extra fields
                    // after the second are ignored.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        trackComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("轨迹模式Combo系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return trackComboRank;
        }
    }

    /// <summary>
    /// Not cached: every read looks up row 123 and parses it again, so a missing row or bad text
    /// throws on every call.
    /// </summary>
    public uint IdolNoticeDayRefreshCount
    {
        get
        {
            return uint.Parse(GetConfig(123).f_value);
        }
    }

    #endregion

    #region 偷遛相关

    /// <summary>
    /// Like all getters in this region, it has no backing field: each read calls GetConfig(128) and
    /// uint.Parse again.
    /// </summary>
    public uint ComeAcrossTotalTimes
    {
        get
        {
            return uint.Parse(GetConfig(128).f_value);
        }
    }

    /// <summary> 自动停车间隔 </summary>
    public uint ComeAcrossAutoStopInterval
    {
        // Parses row 129 on every read. It throws NullReferenceException if the row is absent.
        get
        {
            return uint.Parse(GetConfig(129).f_value);
        }
    }

    /// <summary> 多久左右可以被撞飞 </summary>
    public uint ComeAcrossCanDropInterval
    {
        // Parses row 130 on every read.
        get
        {
            return uint.Parse(GetConfig(130).f_value);
        }
    }

    /// <summary> 驻留时间 </summary>
    public uint ComeAcrossKeepTime
    {
        // Parses row 135 on every read.
        get
        {
            return uint.Parse(GetConfig(135).f_value);
        }
    }

    /// <summary> 每天次数 </summary>
    public uint ComeAcrossCDTime
    {
        // Parses row 136 on every read. The value comes from that row whatever the property name
        // suggests.
        get
        {
            return uint.Parse(GetConfig(136).f_value);
        }
    }
    #endregion

    #region 情侣系统相关

    /// <summary>
    /// Zero means not loaded. This getter never throws for a missing row or bad text and returns 0
    /// instead.
    /// </summary>
    private uint coupleBubbleComboLvl;
    /// <summary> [5000 | RAW | Integration] 情侣档位，泡泡模式的comboLv激活情侣效果 </summary>
    public uint CoupleBubbleComboLvl
    {
        get
        {
            // The null check skips parsing when row 138 is absent. GetConfig is then called a
            // second time on the next line for the same row.
            if (coupleBubbleComboLvl == 0 && GetConfig(138)!=null)
            {
                // TryParse writes 0 into the field when it fails. That both returns 0 and leaves
                // the field marked as unloaded, so the next read tries again and nothing is
                // logged.
                uint.TryParse(GetConfig(138).f_value, out coupleBubbleComboLvl);
            }
            return coupleBubbleComboLvl;
        }
    }

    /// <summary>
    /// Starts null, not as an empty array, which is why the getter checks both null and Length.
    /// </summary>
    private float[] bubbleLoveTrough;    
    /// <summary> [5001 | RAW | Integration]情侣视觉梗比例，老版泡泡模式 </summary>
    public float[] BubbleLoveTrough
    {
        get
        {
            if (bubbleLoveTrough == null || bubbleLoveTrough.Length == 0)
            {
                // When row 139 is missing, an error is logged and the getter returns null. Every
                // later read logs again.
                if(GetConfig(139) != null)
                {
                    // An empty or all-separator value gives a zero-length array. It is parsed
                    // again on the next read, because Length 0 also means not loaded.
                    string[] configItemArray = GetConfig(139).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    bubbleLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        // NumberStyles.Any also accepts whitespace, thousands separators, currency
                        // symbols and exponents. An entry that still fails becomes 0 without any
                        // log.
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out bubbleLoveTrough[i]);
                        // The row stores percentages, which are turned into fractions here. For
                        // example, "50|75|100" becomes [0.5, 0.75, 1.0].
                        bubbleLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 139));
                }                
            }
            return bubbleLoveTrough;
        }
    }


    /// <summary>
    /// Same null-guarded TryParse pattern as CoupleBubbleComboLvl, reading row 144. It returns 0
    /// when the row is missing or unreadable.
    /// </summary>
    private uint coupleTrackComboLvl;
    /// <summary> [5005 | RAW | Integration] 情侣档位，轨迹模式的comboLv激活情侣效果 </summary>
    public uint CoupleTrackComboLvl
    {
        get
        {
            if (coupleTrackComboLvl == 0 && GetConfig(144) != null)
            {
                uint.TryParse(GetConfig(144).f_value, out coupleTrackComboLvl);
            }
            return coupleTrackComboLvl;
        }
    }

    /// <summary>
    /// Null until first read. It is filled from row 145 by the same percent-to-fraction parse as
    /// BubbleLoveTrough.
    /// </summary>
    private float[] trackLoveTrough;    
    /// <summary> [5006 | RAW | Integration]情侣视觉梗比例，老版轨迹模式 </summary>
    public float[] TrackLoveTrough
    {
        get
        {
            if (trackLoveTrough == null || trackLoveTrough.Length == 0)
            {
                if (GetConfig(145) != null)
                {
                    // GetConfig is called twice for row 145, once for the null check and once
                    // here. Both return the same cached dictionary entry.
                    string[] configItemArray = GetConfig(145).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    trackLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out trackLoveTrough[i]);
                        // Scales each percentage to a fraction, so "80" becomes 0.8. Unparsable
                        // entries stay 0.
                        trackLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 145));
                }

            }
            return trackLoveTrough;
        }
    }

    /// <summary>
    /// Null until first read. It is filled from row 150 and returns null, after logging, if the row
    /// is absent.
    /// </summary>
    private float[] auditionLoveTrough;     
    /// <summary> [5011 | RAW | Integration]情侣视觉梗比例，劲舞模式 </summary>
    public float[] AuditionLoveTrough
    {
        get
        {
            if (auditionLoveTrough == null || auditionLoveTrough.Length == 0)
            {
                if (GetConfig(150) != null)
                {
                    string[] configItemArray = GetConfig(150).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    auditionLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out auditionLoveTrough[i]);
                        // Same percent-to-fraction step: "25|50" gives [0.25, 0.5].
                        auditionLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 150));
                }


                
            }
            return auditionLoveTrough;
        }
    }

    /// <summary>
    /// Filled lazily from row 155 with the same TryParse and 0.01 scaling. It returns null when the
    /// row is missing.
    /// </summary>
    private float[] dynamicLoveTrough; 
    /// <summary> [5016 | RAW | Integration]情侣视觉梗比例，动感模式 </summary>
    public float[] DynamicLoveTrough
    {
        get
        {
            if (dynamicLoveTrough == null || dynamicLoveTrough.Length == 0)
            {
                if (GetConfig(155) != null)
                {
                    string[] configItemArray = GetConfig(155).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    dynamicLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out dynamicLoveTrough[i]);
                        // Each entry is divided by 100 through a multiply by 0.01f, so float
                        // rounding applies to values such as "33".
                        dynamicLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 155));
                }
            }
            return dynamicLoveTrough;
        }
    }
    #endregion

    #region 飞机相关
    /// <summary>
    /// Reads row 209 with the null guard and TryParse. A missing row or bad text returns 0 and is
    /// retried on the next read.
    /// </summary>
    private uint coupleGALSAVANComboLvl;
    /// <summary> [5049 | RAW | Integration] 情侣档位，飞机模式的comboLv激活情侣效果 </summary>
    public uint CoupleGALSAVANComboLvl
    {
        get
        {
            if (coupleGALSAVANComboLvl == 0 && GetConfig(209) != null)
            {
                uint.TryParse(GetConfig(209).f_value, out coupleGALSAVANComboLvl);
            }
            return coupleGALSAVANComboLvl;
        }
    }

    /// <summary>
    /// Percent list from row 210, turned into fractions the same way as the other love-trough
    /// arrays. It returns null after logging when the row is absent.
    /// </summary>
    private float[] galsavanLoveTrough;
    /// <summary> [5050 | RAW | Integration]情侣视觉梗比例，飞机模式 </summary>
    public float[] GALSAVANLoveTrough
    {
        get
        {
            if (galsavanLoveTrough == null || galsavanLoveTrough.Length == 0)
            {
                if (GetConfig(210) != null)
                {
                    string[] configItemArray = GetConfig(210).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    galsavanLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out galsavanLoveTrough[i]);
                        // For example, "60|90" becomes [0.6, 0.9]. An unreadable entry stays 0.
                        galsavanLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 210));
                }
            }
            return galsavanLoveTrough;
        }
    }

    #endregion

    /// <summary>
    /// Cached from row 162, using zero as the unloaded marker like the others.
    /// </summary>
    private uint vipLevelAntiKick; // Vip等级免踢
    /// <summary>
    /// [6016 | RAW | Integration]Vip等级免踢
    /// </summary>
    public uint VipLevelAntiKick
	{
		get {
			// For a uint, "<= 0" is the same test as "== 0", so a configured 0 is parsed again on
			// every read.
			if(vipLevelAntiKick <= 0)
			{
				vipLevelAntiKick = uint.Parse(GetConfig(162).f_value);	
			}
			
			return vipLevelAntiKick;
	}
	}

    #region 太鼓相关

    /// <summary>
    /// Parses row 113, the same row as TrackComboRank, but into its own array. Both properties
    /// therefore always hold equal values, each parsed once.
    /// </summary>
    private BubbleComboRatio[] taikoComboRank = new BubbleComboRatio[0];
    /// <summary> [3843 | RAW | Integration]太鼓模式下的比率改变 </summary>
    public BubbleComboRatio[] TaikoComboRank
    {
        get
        {
            if (taikoComboRank.Length == 0)
            {
                string config = GetConfig(113).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                taikoComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // Same "combo,ratio" split. A malformed entry leaves it and every later slot
                    // null after the break below.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        taikoComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("太鼓模式Combo系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return taikoComboRank;
        }
    }
    #endregion

    #region 劲爆模式相关

    /// <summary>
    /// Combo pairs from row 182, in the same format and with the same null-after-failure rule as
    /// AuPerfectComboRank.
    /// </summary>
    private BubbleComboRatio[] burstAuPerfectComboRank = new BubbleComboRatio[0];
    /// <summary> [3852 | RAW | Integration]劲爆模式连P获得增益 </summary>
    public BubbleComboRatio[] BurstAuPerfectComboRank
    {
        get
        {
            if (burstAuPerfectComboRank.Length == 0)
            {
                string config = GetConfig(182).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                burstAuPerfectComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // An entry missing its ratio throws IndexOutOfRangeException on item[1], which
                    // is caught and ends parsing.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        burstAuPerfectComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("劲爆模式连P系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return burstAuPerfectComboRank;
        }
    }

    /// <summary>
    /// Cached from row 178. This mode's ratios use rows 178 to 181 in the order PERFECT, GREAT,
    /// Cool, BAD.
    /// </summary>
    private uint burstAuPerfectRatio;
    /// <summary> [3854 | RAW | Integration]劲爆模式PERFECT比例系数 </summary>
    public uint BurstAuPerfectRatio
    {
        get
        {
            if (burstAuPerfectRatio == 0)
            {
                burstAuPerfectRatio = uint.Parse(GetConfig(178).f_value);
            }
            return burstAuPerfectRatio;
        }
    }
    /// <summary>
    /// Backs BurstAuCreateRatio, read from row 179.
    /// </summary>
    private uint burstAuCreateRatio;
    /// <summary> [3855 | RAW | Integration]劲爆模式GREAT比例系数 </summary>
    public uint BurstAuCreateRatio
    {
        get
        {
            if (burstAuCreateRatio == 0)
            {
                burstAuCreateRatio = uint.Parse(GetConfig(179).f_value);
            }
            return burstAuCreateRatio;
        }
    }
    /// <summary>
    /// Cached from row 180.
    /// </summary>
    private uint burstAuCoolRatio;
    /// <summary> [3856 | RAW | Integration]劲爆模式Cool比例系数 </summary>
    public uint BurstAuCoolRatio
    {
        get
        {
            if (burstAuCoolRatio == 0)
            {
                burstAuCoolRatio = uint.Parse(GetConfig(180).f_value);
            }
            return burstAuCoolRatio;
        }
    }
    /// <summary>
    /// Cached from row 181.
    /// </summary>
    private uint burstAuBadRatio;
    /// <summary> [3857 | RAW | Integration]劲爆模式BAD比例系数 </summary>
    public uint BurstAuBadRatio
    {
        get
        {
            if (burstAuBadRatio == 0)
            {
                burstAuBadRatio = uint.Parse(GetConfig(181).f_value);
            }
            return burstAuBadRatio;
        }
    }
    /// <summary>
    /// Cached from row 183. A configured 0 is re-parsed on every access.
    /// </summary>
    private uint burstAuShowTimeRatio;
    /// <summary> [3858 | RAW | Integration]劲爆模式AD.IN/AD.OUT的倍率系数 </summary>
    public uint BurstAuShowTimeRatio
    {
        get
        {
            if (burstAuShowTimeRatio == 0)
            {
                burstAuShowTimeRatio = uint.Parse(GetConfig(183).f_value);
            }
            return burstAuShowTimeRatio;
        }
    }

    /// <summary>
    /// Judge windows from row 184, with the invariant-culture float parse and break-on-error
    /// pattern.
    /// </summary>
    private float[] burstAuJudgeRange = new float[0]; // 劲爆模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [3859 | RAW | Integration]劲爆模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] BurstAuJudgeRange
    {
        get
        {
            if (burstAuJudgeRange.Length == 0)
            {
                string config = GetConfig(184).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                burstAuJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // A bad entry ends parsing and leaves later windows at 0. The array is not
                        // parsed again because its Length is no longer 0.
                        burstAuJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("劲舞模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return burstAuJudgeRange;
        }
    }
    /// <summary>
    /// Cached from row 175. Parse errors and a missing row reach the caller.
    /// </summary>
    private uint burstAuNormalScore;
    /// <summary> [6028 | RAW | Integration]劲爆模式普通车分数 </summary>
    public uint BurstAuNormalScore
    {
        get
        {
            if (burstAuNormalScore == 0)
            {
                burstAuNormalScore = uint.Parse(GetConfig(175).f_value);
            }
            return burstAuNormalScore;
        }
    }
    /// <summary>
    /// Cached from row 176.
    /// </summary>
    private uint burstAuReverseScore;
    /// <summary> [6029 | RAW | Integration]劲爆模式加时车分数 </summary>
    public uint BurstAuReverseScore
    {
        get
        {
            if (burstAuReverseScore == 0)
            {
                burstAuReverseScore = uint.Parse(GetConfig(176).f_value);
            }
            return burstAuReverseScore;
        }
    }
    /// <summary>
    /// Cached from row 177.
    /// </summary>
    private uint burstAuDoubleScore;
    /// <summary> [6030 | RAW | Integration]劲爆模式双押车分数 </summary>
    public uint BurstAuDoubleScore
    {
        get
        {
            if (burstAuDoubleScore == 0)
            {
                burstAuDoubleScore = uint.Parse(GetConfig(177).f_value);
            }
            return burstAuDoubleScore;
        }
    }


    /// <summary>
    /// Null until first read, then filled from row 186 as fractions of the configured percentages.
    /// </summary>
    private float[] burstAuLoveTrough;
    /// <summary> [5011 | RAW | Integration]情侣视觉梗比例，劲爆模式</summary>
    public float[] BurstAuLoveTrough
    {
        get
        {
            if (burstAuLoveTrough == null || burstAuLoveTrough.Length == 0)
            {
                if (GetConfig(186) != null)
                {
                    string[] configItemArray = GetConfig(186).f_value.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                    burstAuLoveTrough = new float[configItemArray.Length];
                    for (int i = 0, max = configItemArray.Length; i < max; i++)
                    {
                        float.TryParse(configItemArray[i],
                            System.Globalization.NumberStyles.Any,
                            System.Globalization.CultureInfo.InvariantCulture,
                            out burstAuLoveTrough[i]);
                        // For example, "40|70" becomes [0.4, 0.7]. Entries that fail TryParse stay
                        // 0 without a log.
                        burstAuLoveTrough[i] *= 0.01f;
                    }
                }
                else
                {
                    Debug.LogError(string.Format("t_system_config error! id: {0} not find", 186));
                }



            }
            return burstAuLoveTrough;
        }
    }
    #endregion

    #region 飞机相关

    /// <summary>
    /// Judge windows from row 195, using the same parse-and-break pattern as the other judge
    /// ranges.
    /// </summary>
    private float[] galsavanJudgeRange = new float[0]; // 飞机模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [3859 | RAW | Integration]飞机模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] GALSAVANJudgeRange
    {
        get
        {
            if (galsavanJudgeRange.Length == 0)
            {
                string config = GetConfig(195).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                galsavanJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // Parsed with the invariant culture. After the first bad entry the rest
                        // stay 0 for the session.
                        galsavanJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("泡泡模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return galsavanJudgeRange;
        }
    }
    /// <summary>
    /// Combo pairs from row 203. A malformed entry leaves null slots from that point on.
    /// </summary>
    private BubbleComboRatio[] galsavanComboRank = new BubbleComboRatio[0];
    /// <summary> [3843 | RAW | Integration]飞机模式下的比率改变 </summary>
    public BubbleComboRatio[] GALSAVANComboRank
    {
        get
        {
            if (galsavanComboRank.Length == 0)
            {
                string config = GetConfig(203).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                galsavanComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // Each '|'-separated entry is split again on ','. Only the first two fields
                    // are read.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        galsavanComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("泡泡模式Combo系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return galsavanComboRank;
        }
    }
    /// <summary>
    /// Cached from row 196. A configured 0 is re-read on every access.
    /// </summary>
    private uint galsavanSingleNotePoint;
    /// <summary> [6108|RAW| Integration]  飞机模式洞型  单键洞基础分 </summary>
    public uint GALSAVANSingleNotePoint
    {
        get
        {
            if (galsavanSingleNotePoint == 0)
            {
                galsavanSingleNotePoint = uint.Parse(GetConfig(196).f_value);
            }
            return galsavanSingleNotePoint;
        }
    }
    /// <summary>
    /// Cached from row 197.
    /// </summary>
    private uint galsavanDoubleNotePoint;
    /// <summary> [6109|RAW| Integration]  飞机模式洞型  双键洞 </summary>
    public uint GALSAVANDoubleNotePoint
    {
        get
        {
            if (galsavanDoubleNotePoint == 0)
            {
                galsavanDoubleNotePoint = uint.Parse(GetConfig(197).f_value);
            }
            return galsavanDoubleNotePoint;
        }
    }
    /// <summary>
    /// Cached from row 198.
    /// </summary>
    private uint galsavanLongNotePoint;
    /// <summary> [6110|RAW| Integration]  飞机模式洞型  长洞 </summary>
    public uint GALSAVANLongNotePoint
    {
        get
        {
            if (galsavanLongNotePoint == 0)
            {
                galsavanLongNotePoint = uint.Parse(GetConfig(198).f_value);
            }
            return galsavanLongNotePoint;
        }
    }
    /// <summary>
    /// Cached from row 207.
    /// </summary>
    private uint galsavanSlideNotePoint;
    /// <summary> [6117|RAW| Integration]  飞机接球模式洞型  滑动洞 </summary>
    public uint GALSAVANSlideNotePoint
    {
        get
        {
            if (galsavanSlideNotePoint == 0)
            {
                galsavanSlideNotePoint = uint.Parse(GetConfig(207).f_value);
            }
            return galsavanSlideNotePoint;
        }
    }
    /// <summary>
    /// A float cached with 0f as the unloaded marker.
    /// </summary>
    private float galsavanSlideNoteLimitTime;
    /// <summary> [3892 | RAW | Integration]泡泡接球模式限制墙 </summary>
    public float GALSAVANSlideNoteLimitTime
    {
        get
        {
            if (galsavanSlideNoteLimitTime == 0)
            {
                // Reads row 44, the same row as SlideNoteLimitTime, so the two properties parse
                // the same text into separate fields.
                galsavanSlideNoteLimitTime = float.Parse(GetConfig(44).f_value, provider: CultureInfo.InvariantCulture);
            }
            return galsavanSlideNoteLimitTime;
        }
    }
    /// <summary>
    /// Cached from row 199. This mode's four ratios use rows 199 to 202 in the order PERFECT,
    /// GREAT, Cool, Bad.
    /// </summary>
    private uint galsavanPerfectRatio;
    /// <summary> [3833 | RAW | Integration]飞机模式PERFECT比例系数 </summary>
    public uint GALSAVANPerfectRatio
    {
        get
        {
            if (galsavanPerfectRatio == 0)
            {
                galsavanPerfectRatio = uint.Parse(GetConfig(199).f_value);
            }
            return galsavanPerfectRatio;
        }
    }

    /// <summary>
    /// Backs GALSAVANGreateRatio, read from row 200.
    /// </summary>
    private uint galsavanGreatRatio;
    /// <summary> [3834 | RAW | Integration]飞机模式GREAT比例系数 </summary>
    public uint GALSAVANGreateRatio
    {
        get
        {
            if (galsavanGreatRatio == 0)
            {
                galsavanGreatRatio = uint.Parse(GetConfig(200).f_value);
            }
            return galsavanGreatRatio;
        }
    }

    /// <summary>
    /// Cached from row 201.
    /// </summary>
    private uint galsavanCoolRatio;
    /// <summary> [3836 | RAW | Integration]飞机模式Cool比例系数 </summary>
    public uint GALSAVANCoolRatio
    {
        get
        {
            if (galsavanCoolRatio == 0)
            {
                galsavanCoolRatio = uint.Parse(GetConfig(201).f_value);
            }
            return galsavanCoolRatio;
        }
    }

    /// <summary>
    /// Cached from row 202.
    /// </summary>
    private uint galsavanBadRatio;
    /// <summary> [3837 | RAW | Integration]飞机模式Bad比例系数 </summary>
    public uint GALSAVANBadRatio
    {
        get
        {
            if (galsavanBadRatio == 0)
            {
                galsavanBadRatio = uint.Parse(GetConfig(202).f_value);
            }
            return galsavanBadRatio;
        }
    }

    /// <summary>
    /// Cached from row 204. The explicit "= 0" is the default and also the unloaded marker.
    /// </summary>
    private uint galsavanCritNoteScore = 0;
    /// <summary> [3840 | RAW | Integration]飞机模式洞型  CRIT洞 </summary>
    public uint GALSAVANCritNoteScore
    {
        get
        {
            if (galsavanCritNoteScore == 0)
            {
                galsavanCritNoteScore = uint.Parse(GetConfig(204).f_value);
            }
            return galsavanCritNoteScore;
        }
    }

    /// <summary>
    /// Cached from row 205.
    /// </summary>
    private uint galsavanCritNoteRatio = 0;
    /// <summary> [3841 | RAW | Integration]飞机模式CRIT洞比例系数 </summary>
    public uint GALSAVANCritNoteRatio
    {
        get
        {
            if (galsavanCritNoteRatio == 0)
            {
                galsavanCritNoteRatio = uint.Parse(GetConfig(205).f_value);
            }
            return galsavanCritNoteRatio;
        }
    }

    /// <summary>
    /// Cached from row 206.
    /// </summary>
    private uint galsavanCritRoundRatio = 0;
    /// <summary> [3842 | RAW | Integration]飞机模式CRIT_ROUND洞比例系数 </summary>
    public uint GALSAVANCritRoundRatio
    {
        get
        {
            if (galsavanCritRoundRatio == 0)
            {
                galsavanCritRoundRatio = uint.Parse(GetConfig(206).f_value);
            }
            return galsavanCritRoundRatio;
        }
    }
    #endregion

    /// <summary>
    /// [6218|RAW| Integration]  在社区聊天栏发言限制字数
    /// </summary>
    public int ChatCharLimit
    {
        // Not cached: each read parses row 220 as a signed int. Unlike the uint getters, a
        // negative value is accepted.
        get { return int.Parse(GetConfig(220).f_value); }
    }

    #region 星光舞会相关

    /// <summary>
    /// Judge windows from row 226, with the same split, invariant-culture parse and break-on-error
    /// behaviour.
    /// </summary>
    private float[] danceBallJudgeRange = new float[0]; // 舞会模式判定范围 Perfect/Great/Cool/Bad/Miss
    /// <summary> [6259 | RAW | Integration]舞会模式判定范围 Perfect/Great/Cool/Bad/Miss </summary>
    public float[] DanceBallJudgeRange
    {
        get
        {
            if (danceBallJudgeRange.Length == 0)
            {
                string config = GetConfig(226).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                danceBallJudgeRange = new float[configItemArray.Length];
                for (int i = 0, max = configItemArray.Length; i < max; i++)
                {
                    try
                    {
                        // For example, "0.05|0.1" gives [0.05, 0.1]. A comma decimal such as
                        // "0,05" throws and is logged once.
                        danceBallJudgeRange[i] = float.Parse(configItemArray[i], provider: CultureInfo.InvariantCulture);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("舞会模式判定值配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return danceBallJudgeRange;
        }
    }

    /// <summary>
    /// Combo pairs from row 234, with the same format and null-after-failure rule as the other
    /// combo rank tables.
    /// </summary>
    private BubbleComboRatio[] danceBallComboRank = new BubbleComboRatio[0];
    /// <summary> [3843 | RAW | Integration]舞会模式下的比率改变 </summary>
    public BubbleComboRatio[] DanceBallComboRank
    {
        get
        {
            if (danceBallComboRank.Length == 0)
            {
                string config = GetConfig(234).f_value;
                string[] configItemArray = config.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                danceBallComboRank = new BubbleComboRatio[configItemArray.Length];
                for (int i = 0; i < configItemArray.Length; i++)
                {
                    // An entry without a comma throws on item[1], so it and every later slot stay
                    // null.
                    string[] item = configItemArray[i].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        uint combo = uint.Parse(item[0]);
                        uint ratio = uint.Parse(item[1]);
                        BubbleComboRatio comboRatio = new BubbleComboRatio(combo, ratio);
                        danceBallComboRank[i] = comboRatio;
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("舞会模式Combo系数配置错误:" + config + ", exception:" + e.Message);
                        break;
                    }
                }
            }
            return danceBallComboRank;
        }
    }
    /// <summary>
    /// Reads row 12, the same row as BubbleCritRoundRatio, caching it in its own field.
    /// </summary>
    private uint danceBallCritRoundRatio = 0;
    /// <summary> [3842 | RAW | Integration]舞会模式CRIT_ROUND洞比例系数 </summary>
    public uint DanceBallCritRoundRatio
    {
        get
        {
            if (danceBallCritRoundRatio == 0)
            {
                danceBallCritRoundRatio = uint.Parse(GetConfig(12).f_value);
            }
            return danceBallCritRoundRatio;
        }
    }
    /// <summary>
    /// Reads row 10, the same row as BubbleCritNoteScore, so both properties return the same value.
    /// </summary>
    private uint danceBallCritNoteScore = 0;
    /// <summary> [3840 | RAW | Integration]泡泡模式洞型  CRIT洞 </summary>
    public uint DanceBallCritNoteScore
    {
        get
        {
            if (danceBallCritNoteScore == 0)
            {
                danceBallCritNoteScore = uint.Parse(GetConfig(10).f_value);
            }
            return danceBallCritNoteScore;
        }
    }


    #endregion






    #region 静态接口

    /// <summary>
    /// Only the load callback in LoadFromBundle sets this, so it stays null until that callback
    /// runs. The private setter stops any other code from replacing it.
    /// </summary>
    public static Config_t_system_config Singleton { get; private set; }

    /// <summary>
    /// The one public entry point for loading. It must run, and its load must finish, before code
    /// reads Singleton or any of its getters.
    /// </summary>
    public static void Init()
    {
        LoadFromBundle();
    }

    #endregion

    #region 静态方法

    /// <summary> 从AssetBundle中加载配置文件 </summary>
    private static void LoadFromBundle()
    {
        // Creates a NormalAssetItem for the config asset path. The lambda passed to Load captures
        // it, so the callback can read AssetObj and release it.
        var assetItem = new NormalAssetItem("data/t_system_config.u");
        assetItem.Load(() =>
        {
            // The "as" cast yields null if the loaded object is not this type, and Singleton then
            // stays null without an error.
            Singleton = assetItem.AssetObj as Config_t_system_config;
            // Release runs only after the reference has been copied into Singleton. All later
            // getter calls go through that stored reference.
            assetItem.Release();
        });
    }
    #endregion
}

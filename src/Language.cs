/// <summary>
/// The client's display languages. zh is Simplified and tw Traditional Chinese; the other names
/// that the code uses for those two are aliases of the same values.
/// </summary>
public enum Language
{
    zh = 0,
    tw,
    en,
    th,
    vi,
    id,
    ko,
    de,
    es,
    pt,
    ru,
    tr,
    sg,

    Chinese = zh,
    ChineseSimple = zh,
    ChineseSimplified = zh,
    CN = zh,
    ZH_CN = zh,
    zh_CN = zh,
    ChineseTraditional = tw,
    CHT = tw,
    zh_TW = tw,
}

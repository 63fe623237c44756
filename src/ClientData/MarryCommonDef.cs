/*
 * Holds per-sex colours for lovers' names, names and positions, plus helpers that pick the boy or
 * girl value; any sex other than Sex_Man gets the girl value.
 */
using UnityEngine;
using JallaRa;

namespace ClientData
{
public class MarryCommonDef
{
    public static Color32 LoversNameColor_Boy = new Color32(33, 158, 239, 255);
    public static Color32 LoversNameColor_Girl = new Color32(255, 36, 156, 255);

    public static Color32 NameColor_Boy = new Color32(113, 229, 249, 255);
    public static Color32 NameColor_Girl = new Color32(247, 105, 132, 255);

    public static Color32 PosColor_Boy = new Color32(33, 158, 239, 255);
    public static Color32 PosColor_Girl = new Color32(255, 36, 156, 255);

    /// <summary>
    /// Colour-tag format strings whose {0} receives the name; the hex colours match the
    /// LoversNameColor values, and [-] closes the tag.
    /// </summary>
    public static string StrFormatColor_Boy = "[219eef]{0}[-]";
    public static string StrFormatColor_Girl = "[ff249c]{0}[-]";

    public static Color32 GetLoversNameColor(Sex_Type sexType)
    {
        if (sexType == Sex_Type.Sex_Man)
        {
            return LoversNameColor_Boy;
        }
        else
        {
            return LoversNameColor_Girl;
        }
    }

    public static string GetLoverColorName(string name, Sex_Type sexType)
    {
        var strFormat = StrFormatColor_Boy;
        if (sexType != Sex_Type.Sex_Man)
        {
            strFormat = StrFormatColor_Girl;
        }
        return string.Format(strFormat, name);
    }
}
}

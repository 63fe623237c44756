// Stands in for NGUI: NGUIText (text encoding tags and a simple glyph-size model; nothing is drawn).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class NGUIText
{
    public enum Alignment { Automatic, Left, Center, Right, Justified }
    public enum SymbolStyle { None, Normal, Colored, NoOutline }

    // The game's chat symbol (#12#) and sticker (&12&) codes.
    public const char SYMBOL_START = '#';
    public const char STICKER_START = '&';

    public static UIFont bitmapFont;
    public static Font dynamicFont;
    public static int fontSize = 16;
    public static float fontScale = 1f;
    public static float pixelDensity = 1f;
    public static FontStyle fontStyle = FontStyle.Normal;
    public static Alignment alignment = Alignment.Left;
    public static Color tint = Color.white;
    public static int rectWidth = 1000000;
    public static int rectHeight = 1000000;
    public static int regionWidth = 1000000;
    public static int regionHeight = 1000000;
    public static int maxLines = 0;
    public static bool gradient = false;
    public static Color gradientBottom = Color.white;
    public static Color gradientTop = Color.white;
    public static bool encoding = false;
    public static float spacingX = 0f;
    public static float spacingY = 0f;
    public static bool premultiply = false;
    public static SymbolStyle symbolStyle;
    public static int finalSize = 0;
    public static float finalSpacingX = 0f;
    public static float finalLineHeight = 0f;
    public static float baseline = 0f;
    public static bool useSymbols = false;

    public static void Update() => Update(true);
    /// <summary>
    /// request is ignored and no font is queried, so the final values come only from these fields;
    /// NGUI requests the dynamic font's characters when request is true.
    /// </summary>
    public static void Update(bool request)
    {
        finalSize = Mathf.RoundToInt(fontSize / pixelDensity);
        finalSpacingX = spacingX * fontScale;
        finalLineHeight = (fontSize + spacingY) * fontScale;
        useSymbols = encoding && symbolStyle != SymbolStyle.None;
    }
    /// <summary>
    /// The text is ignored here; NGUI uses it to request the dynamic font's characters.
    /// </summary>
    public static void Prepare(string text) => Update(false);

    public static float GetGlyphWidth(int ch, int prev) => GetGlyphWidth(ch, prev, fontScale);
    /// <summary>
    /// Widths come from no font. Characters below U+2E80 take half of fontSize and the rest a full
    /// fontSize, times scale, and prev is ignored. With fontSize 16 and scale 1, 'A' is 8 and a CJK
    /// character is 16.
    /// </summary>
    public static float GetGlyphWidth(int ch, int prev, float scale)
    {
        if (ch < 32) return 0f;
        float w = ch < 0x2E80 ? fontSize * 0.5f : fontSize;
        return w * scale;
    }

    public static bool IsHex(char ch) => (ch >= '0' && ch <= '9') || (ch >= 'a' && ch <= 'f') || (ch >= 'A' && ch <= 'F');
    static bool AllHex(string s) { foreach (char c in s) if (!IsHex(c)) return false; return true; }

    // Length of the encoding tag that starts at index (0 when there is none).
    public static int TagLength(string text, int index)
    {
        if (index >= text.Length || text[index] != '[') return 0;
        int close = text.IndexOf(']', index + 1);
        if (close < 0) return 0;
        string inner = text.Substring(index + 1, close - index - 1);
        switch (inner)
        {
            case "-": case "b": case "i": case "u": case "s": case "c": case "t":
            case "/b": case "/i": case "/u": case "/s": case "/c": case "/t":
            case "sub": case "/sub": case "sup": case "/sup": case "/url":
                return close - index + 1;
        }
        if (inner.StartsWith("url=")) return close - index + 1;
        if ((inner.Length == 2 || inner.Length == 6 || inner.Length == 8) && AllHex(inner)) return close - index + 1;
        return 0;
    }
    public static bool ParseSymbol(string text, ref int index)
    {
        int len = TagLength(text, index);
        if (len == 0) return false;
        index += len;
        return true;
    }
    public static string StripSymbols(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        var sb = new StringBuilder(text.Length);
        for (int i = 0; i < text.Length;)
        {
            int len = TagLength(text, i);
            if (len > 0) { i += len; continue; }
            sb.Append(text[i++]);
        }
        return sb.ToString();
    }

    public static string EncodeColor(Color c) => EncodeColor24(c);
    public static string EncodeColor(string text, Color c) => "[c][" + EncodeColor24(c) + "]" + text + "[-][/c]";
    public static string EncodeAlpha(float a) => NGUIMath.DecimalToHex8(Mathf.Clamp(Mathf.RoundToInt(a * 255f), 0, 255));
    public static string EncodeColor24(Color c) => NGUIMath.DecimalToHex24(NGUIMath.ColorToInt(c) >> 8);
    public static string EncodeColor32(Color c) => NGUIMath.DecimalToHex32(NGUIMath.ColorToInt(c));
    public static Color ParseColor(string text, int offset = 0) => ParseColor24(text, offset);
    public static Color ParseColor24(string text, int offset = 0)
    {
        int r = (NGUIMath.HexToDecimal(text[offset]) << 4) | NGUIMath.HexToDecimal(text[offset + 1]);
        int g = (NGUIMath.HexToDecimal(text[offset + 2]) << 4) | NGUIMath.HexToDecimal(text[offset + 3]);
        int b = (NGUIMath.HexToDecimal(text[offset + 4]) << 4) | NGUIMath.HexToDecimal(text[offset + 5]);
        float f = 1f / 255f;
        return new Color(f * r, f * g, f * b);
    }
    public static Color ParseColor32(string text, int offset = 0)
    {
        Color c = ParseColor24(text, offset);
        c.a = ((NGUIMath.HexToDecimal(text[offset + 6]) << 4) | NGUIMath.HexToDecimal(text[offset + 7])) / 255f;
        return c;
    }

    // Size of the text under the current settings (tags skipped when encoding is on).
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        if (encoding) text = StripSymbols(text);
        float x = 0f, maxX = 0f, lineHeight = finalLineHeight > 0f ? finalLineHeight : fontSize + spacingY;
        int lines = 1;
        foreach (char ch in text)
        {
            if (ch == '\n') { maxX = Mathf.Max(maxX, x); x = 0f; ++lines; continue; }
            float w = GetGlyphWidth(ch, 0) + finalSpacingX;
            if (x + w > regionWidth && x > 0f) { maxX = Mathf.Max(maxX, x); x = 0f; ++lines; }
            x += w;
        }
        maxX = Mathf.Max(maxX, x);
        return new Vector2(maxX, lines * lineHeight - spacingY * fontScale);
    }
    public static bool WrapText(string text, out string finalText) => WrapText(text, out finalText, false, false);
    public static bool WrapText(string text, out string finalText, bool keepCharCount) => WrapText(text, out finalText, keepCharCount, false);
    /// <summary>
    /// Lines break before whichever character would pass regionWidth, not at word boundaries as in
    /// NGUI, and keepCharCount and wrapLineColors are ignored.
    /// </summary>
    public static bool WrapText(string text, out string finalText, bool keepCharCount, bool wrapLineColors)
    {
        finalText = text ?? "";
        if (regionWidth < 1 || regionHeight < 1 || string.IsNullOrEmpty(text)) return !string.IsNullOrEmpty(text) || regionWidth >= 1;
        var sb = new StringBuilder();
        float x = 0f, lineHeight = finalLineHeight > 0f ? finalLineHeight : fontSize;
        int lines = 1;
        bool fits = true;
        for (int i = 0; i < text.Length; ++i)
        {
            int tag = encoding ? TagLength(text, i) : 0;
            if (tag > 0) { sb.Append(text, i, tag); i += tag - 1; continue; }
            char ch = text[i];
            if (ch == '\n') { x = 0f; ++lines; sb.Append(ch); continue; }
            float w = GetGlyphWidth(ch, 0) + finalSpacingX;
            if (x + w > regionWidth && x > 0f) { sb.Append('\n'); x = 0f; ++lines; }
            if ((maxLines > 0 && lines > maxLines) || lines * lineHeight > regionHeight + 0.5f) { fits = false; break; }
            sb.Append(ch);
            x += w;
        }
        finalText = sb.ToString();
        return fits;
    }
    public static void PrintExactCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices)
    {
        if (string.IsNullOrEmpty(text)) return;
        float x = 0f, y = 0f, lineHeight = finalLineHeight > 0f ? finalLineHeight : fontSize;
        for (int i = 0; i < text.Length; ++i)
        {
            int tag = encoding ? TagLength(text, i) : 0;
            if (tag > 0) { i += tag - 1; continue; }
            char ch = text[i];
            if (ch == '\n') { x = 0f; y += lineHeight; continue; }
            if (ch < 32) continue;
            float w = GetGlyphWidth(ch, 0);
            if (x + w > regionWidth && x > 0f) { x = 0f; y += lineHeight; }
            indices.Add(i);
            verts.Add(new Vector3(x, -y - lineHeight));
            verts.Add(new Vector3(x + w + finalSpacingX, -y));
            x += w + finalSpacingX;
        }
    }
    public static void PrintApproximateCharacterPositions(string text, BetterList<Vector3> verts, BetterList<int> indices) => PrintExactCharacterPositions(text, verts, indices);
    public static int GetExactCharacterIndex(BetterList<Vector3> verts, BetterList<int> indices, Vector2 pos)
    {
        for (int i = 0; i < indices.size; ++i)
        {
            Vector3 a = verts[i * 2], b = verts[i * 2 + 1];
            if (pos.x >= a.x && pos.x <= b.x && pos.y >= a.y && pos.y <= b.y) return indices[i];
        }
        return 0;
    }
    public static int GetApproximateCharacterIndex(BetterList<Vector3> verts, BetterList<int> indices, Vector2 pos) => GetExactCharacterIndex(verts, indices, pos);
    public static string GetEndOfLineThatFits(string text)
    {
        if (string.IsNullOrEmpty(text)) return text;
        float x = 0f;
        for (int i = text.Length - 1; i >= 0; --i)
        {
            x += GetGlyphWidth(text[i], 0) + finalSpacingX;
            if (x > regionWidth) return text.Substring(i + 1);
        }
        return text;
    }
}

/*
 * Converts between Unity colors and eight-digit RRGGBBAA hex strings, scaling each channel between
 * a 0..1 float and a 0..255 byte, so HexToColor reads back what ColorToHex writes.
 */
using UnityEngine;

namespace Help
{
    public static class Color
    {
        public static string ColorToHex(this UnityEngine.Color color)
        {
            // Each channel is rounded to the nearest integer and written as two uppercase hex
            // digits, so opaque red (1,0,0,1) gives "FF0000FF".
            int r = Mathf.RoundToInt(color.r * 255);
            int g = Mathf.RoundToInt(color.g * 255);
            int b = Mathf.RoundToInt(color.b * 255);
            int a = Mathf.RoundToInt(color.a * 255);

            return $"{r:X2}{g:X2}{b:X2}{a:X2}";
        }

        public static UnityEngine.Color HexToColor(this string hex)
        {
            // Needs at least eight hex digits with no leading '#'; any characters after the eighth
            // are ignored.
            byte r = byte.Parse(hex.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
            byte g = byte.Parse(hex.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
            byte b = byte.Parse(hex.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
            byte a = byte.Parse(hex.Substring(6, 2), System.Globalization.NumberStyles.HexNumber);

            float red = r / 255f;
            float green = g / 255f;
            float blue = b / 255f;
            float alpha = a / 255f;

            return new UnityEngine.Color(red, green, blue, alpha);
        }
    }
}

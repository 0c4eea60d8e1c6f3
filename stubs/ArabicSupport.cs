// Stand-in for ArabicSupport (Arabic text fixer): plain visual order, no letter shaping.
using System;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string text)
        {
            return Fix(text, false, false);
        }

        public static string Fix(string text, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(text)) return text;
            string[] lines = text.Split('\n');
            for (int l = 0; l < lines.Length; l++)
            {
                StringBuilder sb = new StringBuilder();
                foreach (char c in lines[l])
                {
                    if (!showTashkeel && c >= '\u064B' && c <= '\u0652') continue;
                    sb.Append(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
                }
                char[] chars = sb.ToString().ToCharArray();
                Array.Reverse(chars);
                lines[l] = new string(chars);
            }
            return string.Join("\n", lines);
        }
    }
}

// Stand-in for ArabicSupport (Arabic text fixer): right-to-left visual order for lines with Arabic letters, no letter shaping.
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
                if (Array.FindIndex(chars, IsArabicLetter) < 0) continue;
                // Only the visual order changes here: each letter keeps its own code point,
                // whereas the ArabicSupport library also replaces letters with their joined
                // presentation forms.
                Array.Reverse(chars);
                // Numbers and Latin words read left to right: each run keeps its order.
                for (int start = 0; start < chars.Length; start++)
                {
                    int end = start;
                    while (end < chars.Length && char.IsLetterOrDigit(chars[end]) && !IsArabicLetter(chars[end])) end++;
                    Array.Reverse(chars, start, end - start);
                    start = end;
                }
                lines[l] = new string(chars);
            }
            return string.Join("\n", lines);
        }

        static bool IsArabicLetter(char c)
        {
            return c >= '\u0600' && c <= '\u06FF' && char.IsLetter(c);
        }
    }
}

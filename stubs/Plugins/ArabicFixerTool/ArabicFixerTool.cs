// Stands in for ArabicFixerTool of the ArabicSupport asset (the helper that src's ArabicFixer.cs
// hands each line to). FixLine joins Arabic and Persian letters into their contextual
// presentation forms (isolated, initial, medial, final; lam-alef ligatures; letters that join only
// to the letter before) and puts the line in display order for a left-to-right text renderer:
// right-to-left text reversed, runs of Latin text and numbers kept in reading order, brackets
// mirrored. A line without right-to-left letters keeps its order. showTashkeel keeps the vowel
// marks; useHinduNumbers writes digits as Arabic-Indic ones.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace ArabicSupport
{
    public static class ArabicFixerTool
    {
        public static bool showTashkeel = true;
        public static bool useHinduNumbers;

        const char Lam = '\u0644';
        const char Tatweel = '\u0640';
        const char Zwnj = '\u200C';
        const char Zwj = '\u200D';

        // letter, its isolated presentation form, and how many forms there are from there on:
        // 1 = isolated only, 2 = isolated and final (joins only to the letter before),
        // 4 = isolated, final, initial, medial.
        static readonly int[] table =
        {
            0x0621, 0xFE80, 1, 0x0622, 0xFE81, 2, 0x0623, 0xFE83, 2, 0x0624, 0xFE85, 2, 0x0625, 0xFE87, 2,
            0x0626, 0xFE89, 4, 0x0627, 0xFE8D, 2, 0x0628, 0xFE8F, 4, 0x0629, 0xFE93, 2, 0x062A, 0xFE95, 4,
            0x062B, 0xFE99, 4, 0x062C, 0xFE9D, 4, 0x062D, 0xFEA1, 4, 0x062E, 0xFEA5, 4, 0x062F, 0xFEA9, 2,
            0x0630, 0xFEAB, 2, 0x0631, 0xFEAD, 2, 0x0632, 0xFEAF, 2, 0x0633, 0xFEB1, 4, 0x0634, 0xFEB5, 4,
            0x0635, 0xFEB9, 4, 0x0636, 0xFEBD, 4, 0x0637, 0xFEC1, 4, 0x0638, 0xFEC5, 4, 0x0639, 0xFEC9, 4,
            0x063A, 0xFECD, 4, 0x0641, 0xFED1, 4, 0x0642, 0xFED5, 4, 0x0643, 0xFED9, 4, 0x0644, 0xFEDD, 4,
            0x0645, 0xFEE1, 4, 0x0646, 0xFEE5, 4, 0x0647, 0xFEE9, 4, 0x0648, 0xFEED, 2, 0x0649, 0xFEEF, 2,
            0x064A, 0xFEF1, 4, 0x067E, 0xFB56, 4, 0x0686, 0xFB7A, 4, 0x0698, 0xFB8A, 2, 0x06A9, 0xFB8E, 4,
            0x06AF, 0xFB92, 4, 0x06C0, 0xFBA4, 2, 0x06CC, 0xFBFC, 4
        };

        static readonly Dictionary<char, int> isolatedForm = new Dictionary<char, int>();
        static readonly Dictionary<char, int> formCount = new Dictionary<char, int>();

        // alef kind -> isolated lam-alef ligature (the final form is the next code).
        static readonly Dictionary<char, char> lamAlef = new Dictionary<char, char>
        {
            { '\u0622', '\uFEF5' }, { '\u0623', '\uFEF7' }, { '\u0625', '\uFEF9' }, { '\u0627', '\uFEFB' }
        };

        const string Mirrored = "()[]{}<>«»";

        static ArabicFixerTool()
        {
            for (int i = 0; i < table.Length; i += 3)
            {
                isolatedForm[(char)table[i]] = table[i + 1];
                formCount[(char)table[i]] = table[i + 2];
            }
        }

        public static string FixLine(string str)
        {
            List<char> letters = new List<char>();
            foreach (char c in str)
            {
                if (!showTashkeel && IsTashkeel(c))
                    continue;
                letters.Add(useHinduNumbers && c >= '0' && c <= '9' ? (char)('\u0660' + (c - '0')) : c);
            }
            return DisplayOrder(Shape(letters));
        }

        static bool IsTashkeel(char c)
        {
            return (c >= '\u064B' && c <= '\u0655') || c == '\u0670';
        }

        // Connects to the letter after it.
        static bool JoinsNext(char c)
        {
            int n;
            return c == Tatweel || c == Zwj || (formCount.TryGetValue(c, out n) && n == 4);
        }

        // Connects to the letter before it.
        static bool JoinsPrevious(char c)
        {
            int n;
            return c == Tatweel || c == Zwj || (formCount.TryGetValue(c, out n) && n >= 2);
        }

        // The nearest letter before (step -1) or after (step 1) i, vowel marks skipped; '\0' at the ends.
        static char Neighbour(List<char> letters, int i, int step)
        {
            for (i += step; i >= 0 && i < letters.Count; i += step)
                if (!IsTashkeel(letters[i]))
                    return letters[i];
            return '\0';
        }

        static List<char> Shape(List<char> letters)
        {
            List<char> shaped = new List<char>();
            int skip = -1;
            for (int i = 0; i < letters.Count; i++)
            {
                char c = letters[i];
                if (i == skip || c == Zwnj || c == Zwj)
                    continue;
                if (!isolatedForm.ContainsKey(c))
                {
                    shaped.Add(c);
                    continue;
                }
                bool joinsBefore = JoinsPrevious(c) && JoinsNext(Neighbour(letters, i, -1));
                char next = Neighbour(letters, i, 1);
                char ligature;
                if (c == Lam && lamAlef.TryGetValue(next, out ligature))
                {
                    shaped.Add((char)(ligature + (joinsBefore ? 1 : 0)));
                    skip = letters.IndexOf(next, i + 1);
                    continue;
                }
                bool joinsAfter = JoinsNext(c) && JoinsPrevious(next);
                int form = joinsBefore ? (joinsAfter ? 3 : 1) : (joinsAfter ? 2 : 0);
                shaped.Add((char)(isolatedForm[c] + form));
            }
            return shaped;
        }

        enum Dir { R, L, EN, N }

        static Dir Classify(char c)
        {
            if (char.IsDigit(c))
                return Dir.EN;
            if ((c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF'))
                return Dir.R;
            return char.IsLetter(c) ? Dir.L : Dir.N;
        }

        static bool IsMark(char c)
        {
            return CharUnicodeInfo.GetUnicodeCategory(c) == UnicodeCategory.NonSpacingMark;
        }

        // A simplified bidirectional ordering for a right-to-left line: numbers after Latin text
        // count as Latin, a separator between digits belongs to the number, other neutrals go
        // left-to-right only between left-to-right text. Left-to-right runs keep their order,
        // everything else is reversed, marks staying after their letter.
        static string DisplayOrder(List<char> s)
        {
            int n = s.Count;
            Dir[] dir = new Dir[n];
            Dir lastStrong = Dir.R;
            bool anyRtl = false;
            for (int i = 0; i < n; i++)
            {
                dir[i] = IsMark(s[i]) ? (i > 0 ? dir[i - 1] : Dir.R) : Classify(s[i]);
                if (dir[i] == Dir.EN && lastStrong == Dir.L)
                    dir[i] = Dir.L;
                else if (dir[i] == Dir.R || dir[i] == Dir.L)
                    lastStrong = dir[i];
                anyRtl |= dir[i] == Dir.R;
            }
            if (!anyRtl)
                return new string(s.ToArray());
            for (int i = 1; i < n - 1; i++)
                if (dir[i] == Dir.N && dir[i - 1] == Dir.EN && dir[i + 1] == Dir.EN && ".,:/".IndexOf(s[i]) >= 0)
                    dir[i] = Dir.EN;
            for (int i = 0; i < n; i++)
            {
                if (dir[i] != Dir.N)
                    continue;
                int end = i;
                while (end < n && dir[end] == Dir.N)
                    end++;
                bool ltr = i > 0 && dir[i - 1] == Dir.L && end < n && dir[end] == Dir.L;
                for (; i < end; i++)
                    dir[i] = ltr ? Dir.L : Dir.R;
                i--;
            }
            // Units in reading order: a left-to-right run, or one right-to-left letter with its marks.
            List<string> units = new List<string>();
            for (int i = 0; i < n;)
            {
                StringBuilder unit = new StringBuilder();
                if (dir[i] != Dir.R)
                {
                    while (i < n && dir[i] != Dir.R)
                        unit.Append(s[i++]);
                }
                else
                {
                    int m = Mirrored.IndexOf(s[i]);
                    unit.Append(m < 0 ? s[i] : Mirrored[m ^ 1]);
                    for (i++; i < n && dir[i] == Dir.R && IsMark(s[i]); i++)
                        unit.Append(s[i]);
                }
                units.Add(unit.ToString());
            }
            units.Reverse();
            return string.Concat(units);
        }
    }
}

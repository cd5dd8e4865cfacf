using System.Text;
using ArabicSupport;

/// <summary>
/// Makes Persian text showable through ArabicSupport.ArabicFixer.Fix1 with its defaults: letters
/// joined, each line in right-to-left order, Hindu digits. WordWrap breaks long text into lines.
/// </summary>
public static class PersianParser
{
    public static string FixedPersian(string s)
    {
        return ArabicFixer.Fix1(s);
    }

    /// <summary>
    /// Wraps first, then fixes: ArabicFixer fixes each line on its own, so the lines keep their order
    /// from top to bottom and each one reads right to left.
    /// </summary>
    public static string FixedPersian(string s, int lineLength)
    {
        return ArabicFixer.Fix1(WordWrap(s, lineLength));
    }

    /// <summary>
    /// Breaks s at spaces into lines of at most width characters. A word longer than width gets a
    /// line of its own; line breaks already in s are kept.
    /// </summary>
    public static string WordWrap(string s, int width)
    {
        StringBuilder result = new StringBuilder();
        string[] lines = s.Split('\n');
        for (int i = 0; i < lines.Length; i++)
        {
            if (i > 0)
            {
                result.Append('\n');
            }
            bool lineStart = true;
            int lineLength = 0;
            foreach (string word in lines[i].Split(' '))
            {
                if (!lineStart && lineLength + 1 + word.Length > width)
                {
                    result.Append('\n');
                    lineStart = true;
                    lineLength = 0;
                }
                if (!lineStart)
                {
                    result.Append(' ');
                    lineLength++;
                }
                result.Append(word);
                lineLength += word.Length;
                lineStart = false;
            }
        }
        return result.ToString();
    }
}

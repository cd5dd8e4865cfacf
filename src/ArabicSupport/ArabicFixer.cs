/*
 * Runs ArabicFixerTool.FixLine on each line of a string and joins the fixed lines back with the
 * platform newline. Before any fixing, it sets the tool's static tashkeel and Hindu-number flags,
 * so those settings also stay in place for later FixLine calls.
 */
using System;

namespace ArabicSupport
{
	public class ArabicFixer {


		public static string Fix1 (string str) {
			return Fix1 (str, false, true);
		}
		public static string Fix1 (string str, bool showTashkeel, bool useHinduNumbers ){
			ArabicFixerTool.showTashkeel = showTashkeel;
			ArabicFixerTool.useHinduNumbers = useHinduNumbers;

			// Bare \n is first turned into Environment.NewLine so that the single separator used
			// by Split below matches every line break.
			if (str.Contains ("\n"))
				str = str.Replace ("\n", Environment.NewLine);

			if (!str.Contains (Environment.NewLine)) {
				return ArabicFixerTool.FixLine (str);
			} else {
				string[] seperator = { Environment.NewLine };
				// StringSplitOptions.None keeps empty entries, so blank lines from back-to-back
				// newlines are fixed and joined like any other line.
				string[] lines = str.Split (seperator, StringSplitOptions.None);
				if (lines.Length == 0 || lines.Length == 1) {
					return ArabicFixerTool.FixLine (str);
				} else {
					string r = ArabicFixerTool.FixLine (lines [0]);
					int i = 1;
					if (lines.Length > 1) {
						while (i < lines.Length) {
							r += Environment.NewLine + ArabicFixerTool.FixLine (lines [i]);
							i++;
						}
					}
					return r;
				}
			}
		}
	}
}

/*
 * Prepares localized strings for right-to-left Arabic display. Get leaves text with no Arabic
 * characters alone apart from dropping commas between digits. Otherwise it normalizes ellipses and
 * number commas, returns short slash-separated pairs and the shaped language name untouched, and
 * passes each newline-separated line to GetLine. GetLine splits a line into text runs and markup
 * tags, shapes each run with ArabicFixer, repositions percent signs, brackets, exclamation marks
 * and colons, and concatenates the pieces in reverse order. The _preserve list is instance state
 * that each PreservePrepare call clears and refills.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ArabicSupport;
using UnityEngine;
using LocalizationString = System.Collections.Generic.KeyValuePair<string, string>;

namespace Base.Managers
{
	public class ArabicLocalizationStringProvider : ILocalizationStringProvider
	{
		/// <summary>
		/// Matches any character in the Arabic Unicode block, U+0600 through U+06FF.
		/// </summary>
		private static readonly Regex _containsArabic = new Regex("[" + '\u0600'.ToString() + '-' + 'ۿ'.ToString() + "]");

		private const string PreservePrefix = "PRESERVE_TMPL_";
		private readonly Regex _preserveBack = new Regex(PreservePrefix + "([A-Z]+)");

		private readonly Regex _tagRegex = new Regex("(<[^<>]*>)");
		private readonly Regex _percentRegex = new Regex(@"(\d[\d ]*)%");
		private readonly Regex _numberFormat = new Regex(@"(?<=\d),(?=\d)");
		private readonly Regex _leftBracket = new Regex(@"\)(?=\d)");
		private readonly Regex _rightBracket = new Regex(@"(?<=\d)\(");
		private readonly Regex _preserveFull = new Regex(@"^ ?[^ ]+ ?[/\\] ?[^ ]+ ?$");
		private readonly Regex _preservePart = new Regex(@"(\[\d+\]|\[\d*…)");
		private readonly Regex _digits = new Regex(@"\d");
		private readonly Regex _ellipsis = new Regex(@"(?<!\.)\.\.\.(?!\.)");
		private readonly Regex _exclamation = new Regex(@"(^| )([^ ]+)(!+)( |$)");
		private readonly Regex _colon = new Regex(@"(^| )([^ ]+)(:)( |$)");

		private readonly string _arabic = ArabicFixer.Fix("العربية");

		private List<string> _preserve = new List<string>();

		private string NumToStringReplace(Match match)
		{
			return string.Empty;
		}

		private string NumToString(int num)
		{
			return _digits.Replace(num.ToString(), NumToStringReplace);
		}

		private string PreservePrepare(string text)
		{
			// Cleared first, so the list only holds matches from the line currently being
			// processed.
			_preserve.Clear();
			return _preservePart.Replace(text, PreserveReplace);
		}

		private string PreserveReplace(Match match)
		{
			string result = PreservePrefix + NumToString(_preserve.Count);
			_preserve.Add(match.Value);
			return result;
		}

		private string PreserveBackReplace(Match match)
		{
			return string.Empty;
		}

		private string PreserveBack(string text)
		{
			return _preserveBack.Replace(text, PreserveBackReplace);
		}

		private string GetLine(string value)
		{
			value = PreservePrepare(value);

			// Commas are padded so they stay separate tokens through shaping. The padded " , " is
			// turned into the Arabic comma "،" on return.
			value = value.Replace(",", " , ");
			// The capture group makes Split keep the tags, so even indices hold text and odd
			// indices hold tags: "a<b>c" gives ["a", "<b>", "c"].
			var tags = _tagRegex.Split(value);
			var tagIndex = new Stack<int>();
			for (var i = 0; i < tags.Length; i++)
			{
				if (i % 2 == 0)
				{
					// Moves a trailing percent sign in front of its number ("50%" becomes "%50")
					// before shaping. It then turns "(" after a digit into ")" and ")" before a
					// digit into "(", and rewrites "%(" as "(%".
					tags[i] = _leftBracket.Replace(
							_rightBracket.Replace(
							ArabicFixer.Fix(_percentRegex.Replace(tags[i], "%$1"), false, false), ")"), "(").Replace("%(", "(%");
					// A space-delimited word ending in "!" or ":" gets the mark moved in front of
					// it, so " ok! " becomes " !ok ".
					tags[i] = _exclamation.Replace(tags[i], "$1$3$2$4");
					tags[i] = _colon.Replace(tags[i], "$1$3$2$4");
				}
				else
				{
					// A closing tag swaps places with the most recent unmatched opening tag, so
					// the opening tag still comes first after the reversed concatenation below. A
					// closing tag with no open tag stays where it is.
					bool isClose = tags[i][1] == '/';
					if (isClose)
					{
						if (tagIndex.Count > 0)
						{
							int id = tagIndex.Pop();
							string tmp = tags[i];
							tags[i] = tags[id];
							tags[id] = tmp;
						}
					}
					else
					{
						tagIndex.Push(i);
					}
				}
			}

			var result = string.Empty;
			for (var i = 0; i < tags.Length; i++)
			{
				// Prepending reverses the segment order: after the swap, ["", "</b>", "x", "<b>",
				// ""] becomes "<b>x</b>".
				result = PreserveBack(tags[i]) + result;
			}

			return result.Replace(" , ", "،");
		}

		public string Get(string value)
		{
			if (!_containsArabic.IsMatch(value))
			{
				// Only commas between digits are dropped, so "1,000" becomes "1000".
				return _numberFormat.Replace(value, string.Empty);
			}

			value = _ellipsis.Replace(value, "…");
			value = _numberFormat.Replace(value, string.Empty);

			// A string holding a single token on each side of one slash or backslash, such as
			// "a/b", is returned without shaping.
			if (_preserveFull.IsMatch(value) || value == _arabic)
			{
				return value;
			}

			const string break_line = "\n";

			if (!value.Contains(break_line))
			{
				return GetLine(value);
			}
			var strArray = value.Split(new[] { '\n' });
			var sb = new System.Text.StringBuilder();
			for (int i = 0; i < strArray.Length; i++)
			{
				if (i > 0)
				{
					sb.Append(break_line);
				}
				sb.Append(GetLine(strArray[i]));
			}
			return sb.ToString();
		}

		public static bool ContainsArabic(string s)
		{
			return _containsArabic.IsMatch(s);
		}
	}
}

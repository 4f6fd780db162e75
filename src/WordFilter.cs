using System;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Stars out the words listed in the wordFilter resource, one per line, in any case.
/// </summary>
public static class WordFilter
{
	private static Regex words;

	public static string apply(string text)
	{
		if (words == null) {
			string[] list = Resources.Load<TextAsset>("wordFilter").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
			words = new Regex(string.Join("|", Array.ConvertAll(list, w => Regex.Escape(w.Trim()))), RegexOptions.IgnoreCase);
		}
		return words.Replace(text, m => new string('*', m.Length));
	}
}

/*
 * Turns text with [[name]] markers into a styled string. Names found in the FontAwesome cheatsheet
 * are replaced by their cheatsheet text, and unknown names stay as typed. Each icon character is
 * drawn with the bundled font-awesome.ttf, and each run of other characters gets the default
 * typeface.
 */
using Android.Content;
using Android.Graphics;
using Android.Text;
using LMS.App.UI.Helpers.Data;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Text.Style;

namespace LMS.App.Droid.Helpers
{
	public static class StringHelper
	{
		public static SpannableStringBuilder FormatTextWithFontAwesome(Context context, string text)
		{
			var regType = new Regex(@"\[\[([a-z-]*)\]\]");
			var linkedParts = regType.Matches(text).Cast<Match>()
				.Select(x => x.Groups[1].Value)
				.Where(x => FontAwesome.Cheatsheet.ContainsKey(x))
				.ToList();

			// Only the first character of each replacement is kept. Any occurrence of that
			// character in the text, icon or not, is therefore styled as an icon below.
			var allIcons = linkedParts.Select(x => FontAwesome.Cheatsheet[x].First()).ToList();

			foreach (var part in linkedParts)
			{
				text = text.Replace("[[" + part + "]]", FontAwesome.Cheatsheet[part]);
			}

			var typeface = Typeface.CreateFromAsset(context.Assets, "font-awesome.ttf");
			var compoundText = new SpannableStringBuilder(text);

			int plainTextStart = -1;

			// In a single pass, plainTextStart marks the open run of plain characters. An icon
			// closes the run and then gets its own one-character span. A run still open at the end
			// is closed after the loop.
			for (var i = 0; i < text.Length; i++)
			{
				if (!allIcons.Contains(text[i]))
				{
					if (plainTextStart == -1)
					{
						plainTextStart = i;
					}
				}
				else
				{
					if (plainTextStart != -1)
					{
						compoundText.SetSpan(new CustomTypefaceSpan("", Android.Graphics.Typeface.Default), plainTextStart, i, SpanTypes.ExclusiveExclusive);
						plainTextStart = -1;
					}

					compoundText.SetSpan(new CustomTypefaceSpan("", typeface), i, i + 1, SpanTypes.ExclusiveExclusive);
				}
			}

			if (plainTextStart != -1)
			{
				compoundText.SetSpan(new CustomTypefaceSpan("", Android.Graphics.Typeface.Default), plainTextStart, text.Length, SpanTypes.ExclusiveExclusive);
			}

			return compoundText;
		}
	}
}

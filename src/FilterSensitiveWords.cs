/*
 * Loads a word list asynchronously, lowercases it and builds a character trie of HashWordNode from
 * it. IsContainSensitiveWords then masks matches in user text with '*'. Until the load callback
 * has run, the trie is empty and no text matches.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UYooAsset;
using YooAsset;

public class FilterSensitiveWords
{
	public static Dictionary<char, string> specialCharDict;


	private static string[] sensitiveWordsArray = null;

	private static HashWordNode theRootNode = new HashWordNode();

	public static void Initialize()
	{
		string location = "txt/sensitivewords";
		YooAssetLoadAot.Single.LoadAsync(location, PackageType.None, delegate(AssetHandle ar)
		{
			string text = (ar.AssetObject as TextAsset).text.ToLowerInvariant();
			if (!text.Equals("") && !text.Equals(null))
			{
				// Splits only on CRLF, so lines separated by a bare LF stay joined in one entry.
				sensitiveWordsArray = text.Split(new string[]
				{
					"\r\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				foreach (string word in sensitiveWordsArray)
				{
					if (word.Length != 0)
					{
						theRootNode.AddRootNode(word.ToCharArray());
					}
				}
			}
		}, false);
	}

	/// <summary>
	/// Replaces each matched character in text with '*' and returns whether any word was masked.
	/// </summary>
	public static bool IsContainSensitiveWords(ref string text, out string SensitiveWords)
	{
		bool found = false;
		bool allLatin = false;
		string lowerText = text.ToLowerInvariant();
		char[] chars = text.ToCharArray();
		char[] lowerChars = lowerText.ToCharArray();
		SensitiveWords = "";
		Regex regex = new Regex("^[a-zA-Z]");
		for (int i = 0; i < chars.Length; i++)
		{
			// Matching runs on the lowercased copy, while masking and the reported words use the
			// original characters. Check returns the exclusive end index of a match, or 0 when
			// there is none.
			int matchEnd = theRootNode.Check(lowerChars, i);
			if (matchEnd != 0)
			{
				allLatin = true;
				for (int j = i; j < matchEnd; j++)
				{
					if (!regex.IsMatch(chars[j].ToString()))
					{
						allLatin = false;
						break;
					}
				}
				// A match made only of Latin letters counts only as a whole word, bounded by
				// spaces or by the ends of the text. Any other match counts anywhere. For example,
				// a listed "cat" inside "scatter" is skipped.
				if ((allLatin && (i == 0 || chars[i - 1].Equals(' ')) && (matchEnd >= chars.Length || chars[matchEnd].Equals(' '))) || !allLatin)
				{
					found = true;
					for (int k = i; k < matchEnd; k++)
					{
						// Characters from every hit are concatenated into SensitiveWords with no
						// separator.
						SensitiveWords += chars[k].ToString();
						chars[k] = '*';
					}
				}
			}
		}
		text = new string(chars);
		return found;
	}
}

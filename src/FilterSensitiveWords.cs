using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UYooAsset;
using YooAsset;

/// <summary>
/// Loads the banned-word list into a trie and masks matches in player text with '*'.
/// </summary>
public class FilterSensitiveWords
{
	public static Dictionary<char, string> specialCharDict;


	private static string[] sensitiveWordsArray = null;

	private static HashWordNode theRootNode = new HashWordNode();

	/// <summary>
	/// Loading is asynchronous; until the callback runs the trie is empty and no text is masked.
	/// </summary>
	public static void Initialize()
	{
		string location = "txt/sensitivewords";
		YooAssetLoadAot.Single.LoadAsync(location, PackageType.None, delegate(AssetHandle ar)
		{
			string text = (ar.AssetObject as TextAsset).text.ToLowerInvariant();
			if (!text.Equals("") && !text.Equals(null))
			{
				// Entries are lower-cased and split on CRLF only, so a file with bare LF line
				// endings becomes one entry.
				sensitiveWordsArray = text.Split(new string[]
				{
					"\r\n"
				}, StringSplitOptions.RemoveEmptyEntries);
				string[] array = sensitiveWordsArray;
				foreach (string text2 in array)
				{
					if (text2.Length != 0)
					{
						theRootNode.AddRootNode(text2.ToCharArray());
					}
				}
			}
		}, false);
	}

	/// <summary>
	/// Replaces each matched character in text with '*' and returns whether any match was found.
	/// </summary>
	public static bool IsContainSensitiveWords(ref string text, out string SensitiveWords)
	{
		bool flag = false;
		bool flag2 = false;
		// Matching uses the lower-cased copy while masking writes to the original casing.
		string text2 = text.ToLowerInvariant();
		char[] array = text.ToCharArray();
		char[] array2 = text2.ToCharArray();
		SensitiveWords = "";
		Regex regex = new Regex("^[a-zA-Z]");
		for (int i = 0; i < array.Length; i++)
		{
			// Check returns the index just past the match, or 0 when nothing matches.
			int num = theRootNode.Check(array2, i);
			if (num != 0)
			{
				flag = true;
				flag2 = true;
				for (int j = i; j < num; j++)
				{
					if (!regex.IsMatch(array[j].ToString()))
					{
						flag2 = false;
						break;
					}
				}
				// An all-Latin match is masked only when it stands as a whole word between spaces
				// or text edges, so "class" is not hit by a shorter word; other matches are always
				// masked.
				if ((flag2 && (i == 0 || array[i - 1].Equals(' ')) && (num >= array.Length || array[num].Equals(' '))) || !flag2)
				{
					for (int k = i; k < num; k++)
					{
						SensitiveWords += array[k].ToString();
						array[k] = '*';
					}
				}
			}
		}
		text = new string(array);
		return flag;
	}
}

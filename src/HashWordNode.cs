/*
 * Trie node for the sensitive-word filter. AddRootNode inserts a word one character per level and
 * marks the word's last node as an end, and Check walks the trie from a start index.
 */
using System.Collections.Generic;

public class HashWordNode
{
	public Dictionary<char, HashWordNode> childs = new Dictionary<char, HashWordNode>();

	public char key;

	public HashWordNode parent;

	public bool isEnd;

	public void AddRootNode(char[] words)
	{
		HashWordNode hashWordNode = this;

		for (int i = 0; i < words.Length; i++)
		{
			char c = words[i];
			if (!hashWordNode.childs.ContainsKey(c))
			{
				hashWordNode.childs.Add(c, new HashWordNode());
				hashWordNode.childs[c].key = c;
			}
			hashWordNode.childs[c].parent = hashWordNode;
			hashWordNode = hashWordNode.childs[c];
			if (i == words.Length - 1)
			{
				hashWordNode.isEnd = true;
			}
		}
	}

	public int Check(char[] words, int index)
	{
		// Returns at the first end node reached, so the shortest listed prefix wins. With "ab" and
		// "abc" listed, Check on "abcd" at 0 returns 2.
		if (this.isEnd)
		{
			return index;
		}
		if (index >= words.Length)
		{
			// Returns 0 for no match; the caller treats any non-zero value as the exclusive end
			// index of the match.
			return 0;
		}
		if (this.childs.ContainsKey(words[index]))
		{
			return this.childs[words[index]].Check(words, index + 1);
		}
		return 0;
	}
}

/*
 * Wraps text at spaces so that each break falls at or before index width. Each pass cuts at the
 * last space up to that index. When no such space exists, wrapping stops and the rest is appended
 * as it is.
 */
using System;
using System.Text;
using UnityEngine;

public class Linebreak : MonoBehaviour
{
	public static string LineBreak(string s, int width)
	{
		StringBuilder stringBuilder = new StringBuilder();
		while (s.Length > width)
		{
			// For "ab cd ef" with width 4, the space at 2 gives "ab\n", then "cd ef" gives "cd\n",
			// leaving "ef".
			int spaceIndex = s.LastIndexOf(' ', width);
			if (spaceIndex < 0)
			{
				break;
			}
			stringBuilder.Append(s.Substring(0, spaceIndex) + "\n");
			s = s.Substring(spaceIndex + 1, s.Length - (spaceIndex + 1));
		}
		stringBuilder.Append(s);
		return stringBuilder.ToString();
	}
}

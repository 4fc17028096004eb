using System;
using System.Text;
using UnityEngine;

public class Linebreak : MonoBehaviour
{
	/// <summary>
	/// Wraps at the last space at or before index width, dropping that space. A word longer than
	/// width ends the wrapping, so the rest stays on one line; for example "aaaa bb" with width 5
	/// gives "aaaa\nbb".
	/// </summary>
	public static string LineBreak(string s, int width)
	{
		StringBuilder stringBuilder = new StringBuilder();
		while (s.Length > width)
		{
			int num = s.LastIndexOf(' ', width);
			if (num < 0)
			{
				break;
			}
			stringBuilder.Append(s.Substring(0, num) + "\n");
			s = s.Substring(num + 1, s.Length - (num + 1));
		}
		stringBuilder.Append(s);
		return stringBuilder.ToString();
	}
}

/*
 * Wraps text at spaces so that lines fit a character width.
 */
using System.Text;
using UnityEngine;

public class StringUtil
{
    public static string LineBreak(string s, int width)
    {
        StringBuilder stringBuilder = new StringBuilder();

        while (s.Length > width)
        {
            // Searches backwards from index width. For example, "hello world foo" at width 8
            // becomes hello, world and foo on three lines, and a stretch with no space stops the
            // wrapping, leaving the rest unbroken.
            int i = s.LastIndexOf(' ',width);
            if (i >= 0)
            {
                stringBuilder.Append(s.Substring(0, i) + "\n");
                s = s.Substring(i + 1, s.Length - (i + 1));
            }
            else
            {
                break;
            }
        }
        stringBuilder.Append(s);

        return stringBuilder.ToString();
    }
}

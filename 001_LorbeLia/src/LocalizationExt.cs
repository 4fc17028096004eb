/*
 * Localizes a key, then expands [[name]] placeholders in the result by localizing each name. The
 * Language property keeps the chosen language in LocalSettings and Localization in step.
 */
using UnityEngine;
using System;

public static class LocalizationExt
{
    public static string Get(this string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return "(null)";
        }

        return DoLocalize(Localization.Get(key));
    }

    static string DoLocalize(string val)
    {
        int replacements = 0;
        // Each pass searches from the start again, so text inserted by a replacement is expanded
        // too; e.g. "Hi [[P]]" with P localized to "Lia" becomes "Hi Lia".
        for (int idx = val.IndexOf("[["); idx != -1; idx = val.IndexOf("[["))
        {
            // The tenth pass stops the loop, so at most nine placeholders are expanded and the
            // partly expanded text is returned.
            if (++replacements >= 10)
            {
                Log.Error("Localization", ErrorCode.TooManyLocalizationReplacements, "Too many replacements.");
                return val;
            }

            // This finds the first "]]" in the whole string; if it comes before the "[[" the text
            // is treated as malformed.
            int endOfConstant = val.IndexOf("]]");
            if (endOfConstant != -1 && endOfConstant > idx)
            {
                var constantName = val.Substring(idx + 2, endOfConstant - idx - 2);
                val = val.Substring(0, idx) + Localization.Get(constantName) + val.Substring(endOfConstant + 2);
            }
            else // Non matching square brackets, stop replacing.
            {
                Log.Error("Localization", ErrorCode.IllegalLocalizationFormat, "Non matching square brackets: " + val, val);
                break;
            }
        }
        return val;
    }

    public static string Language
    {
        get
        {
            string lang = Singleton<LocalSettings>.Instance.Language;
            return lang;
        }
        // The getter reads only LocalSettings, so both stores are set here.
        set
        {
            Singleton<LocalSettings>.Instance.Language = value;
            Localization.language = value;
        }
    }
}

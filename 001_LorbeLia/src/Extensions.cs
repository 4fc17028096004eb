/*
 * Small extension helpers: time checks against the local clock, colour to the UI library's inline
 * hex tag, resizing a sprite to its atlas entry, and a recursive dictionary printer.
 */
using System;
using System.Collections;
using System.Text;
using UnityEngine;

public static class Extensions
{
    public static bool IsAtLeastYesterday(this DateTime time)
    {
        // True once at least 24 hours have passed since time; a time 23 hours ago gives false.
        return DateTime.Now - time >= TimeSpan.FromDays(1);
    }

    public static bool IsFuture(this DateTime time)
    {
        // True only when time lies at least one tick after now; a time equal to now gives false.
        return (time - DateTime.Now) >= TimeSpan.FromTicks(1);
    }

    /// <summary>
    /// The colour as the hex code that the UI library's labels take inline, such as "[ff8000]".
    /// </summary>
    public static string ToNGUIHex(this Color color)
    {
        // Each channel is clamped to 0..1, scaled by 255 and truncated to two lowercase hex
        // digits, and alpha is dropped; r=1, g=0.2, b=0 gives 255, 51, 0 and so "[ff3300]".
        return "[" + ((int)(Mathf.Clamp01(color.r) * 255f)).ToString("x2") + ((int)(Mathf.Clamp01(color.g) * 255f)).ToString("x2") + ((int)(Mathf.Clamp01(color.b) * 255f)).ToString("x2") + "]";
    }

    public static void UpdateSpriteName(this UISprite sprite, string spriteName)
    {
        if (sprite == null) return;

        sprite.spriteName = spriteName;

        // Without an atlas, or with a name the atlas lacks, only the name changes and the size
        // stays.
        if (sprite.atlas == null) return;

        var spriteData = sprite.atlas.GetSprite(spriteName);

        if (spriteData == null) return;

        var pixelSize = sprite.atlas.pixelSize;

        // The size is the atlas entry plus its padding, times the atlas pixel size; width 30 with
        // padding 1 and 1 at pixelSize 2 gives 64.
        sprite.width = Mathf.RoundToInt((spriteData.width + spriteData.paddingLeft + spriteData.paddingRight) * pixelSize);
        sprite.height = Mathf.RoundToInt((spriteData.height + spriteData.paddingTop + spriteData.paddingBottom) * pixelSize);
    }

    public static string ToString(this IDictionary source, string separator)
    {
        if (source == null) throw new ArgumentNullException("source");
        // The early return matters, because the last step overwrites the final character, which
        // for an empty dictionary would be the opening brace.
        if (source.Count == 0) return "{}";

        StringBuilder builder = new StringBuilder("{");
        foreach (DictionaryEntry kvp in source)
        {
            builder.Append(kvp.Key).Append(separator);
            var dictionaryEntry = kvp.Value as IDictionary;
            if (dictionaryEntry != null)
            {
                // Nested dictionaries are printed the same way, in braces, in place of their
                // value.
                builder.Append(ToString(dictionaryEntry, separator));
            }
            else
            {
                builder.Append(kvp.Value);
            }
            builder.Append(',');
        }

        // Replaces the trailing comma of the last entry, so {a=1} with separator ":" becomes
        // "{a:1}".
        builder[builder.Length - 1] = '}';
        return builder.ToString();
    }
}

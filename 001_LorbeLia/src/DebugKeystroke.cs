/*
 * Cycles Localization.language through the known languages in order, wrapping back to the first
 * after the last. An empty language list is logged as an error and leaves the language unchanged.
 */
using UnityEngine;

public class DebugKeystroke : MonoBehaviour
{
    private void SelectNextLanguage()
    {
        if (Localization.knownLanguages.Length == 0)
        {
            Log.Error("Localization", ErrorCode.LanguageResourceNotFound, "Localization.languages", this);
            return;
        }
        // With 3 languages, index 2 gives 3, which wraps to 0. If the current language is not in
        // the list, the property returns 0, so the next language chosen is the one at index 1.
        var nextIndex = CurrentLanguageIndex + 1;
        if (nextIndex >= Localization.knownLanguages.Length)
        {
            nextIndex = 0;
        }
        var nextLanguageName = Localization.knownLanguages[nextIndex];
        SetCurrentLanguage(nextLanguageName);
    }

    private static void SetCurrentLanguage(string languageName)
    {
        Localization.language = languageName;
    }

    int CurrentLanguageIndex
    {
        get
        {
            var currentLanguage = Localization.language;
            var length = Localization.knownLanguages.Length;
            for (var i = 0; i < length; i++)
            {
                if (Localization.knownLanguages[i] == currentLanguage)
                {
                    return i;
                }
            }
            // Returns 0 after warning, rather than -1, so callers always get a valid index as long
            // as the list is not empty.
            Log.Warn("Localization", ErrorCode.LanguageIndexOutOfBounds, "Current language index not found for language " + currentLanguage
                , currentLanguage, this);
            return 0;
        }
    }
}

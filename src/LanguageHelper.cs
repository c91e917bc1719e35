/*
 * Turns Application.systemLanguage into a lowercase two-letter language code with one switch over
 * the SystemLanguage enum, reading the setting fresh on each call and keeping no state.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageHelper {

    public static string Get2LetterISOCodeFromSystemLanguage()
    {
        SystemLanguage fullCode = Application.systemLanguage;
        // Any SystemLanguage value without a case below keeps this default and is returned as
        // "en".
        string shortCode = "EN";

        // Each case overwrites the default; e.g. SystemLanguage.German sets "DE", which the final
        // lowercasing turns into "de".
        switch (fullCode)
        {
            case SystemLanguage.Afrikaans:
                shortCode = "AF";
                break;
            case SystemLanguage.Arabic:
                shortCode = "AR";
                break;
            case SystemLanguage.Basque:
                shortCode = "EU";
                break;
            case SystemLanguage.Belarusian:
                shortCode = "BE";
                break;
            case SystemLanguage.Bulgarian:
                shortCode = "BG";
                break;
            case SystemLanguage.Catalan:
                shortCode = "CA";
                break;
            // Only the generic Chinese member is matched; SystemLanguage.ChineseSimplified and
            // ChineseTraditional have no case and so return "en".
            case SystemLanguage.Chinese:
                shortCode = "ZH";
                break;
            case SystemLanguage.Czech:
                shortCode = "CS";
                break;
            case SystemLanguage.Danish:
                shortCode = "DA";
                break;
            case SystemLanguage.Dutch:
                shortCode = "NL";
                break;
            case SystemLanguage.English:
                shortCode = "EN";
                break;
            case SystemLanguage.Estonian:
                shortCode = "ET";
                break;
            case SystemLanguage.Faroese:
                shortCode = "FO";
                break;
            case SystemLanguage.Finnish:
                shortCode = "FI";
                break;
            case SystemLanguage.French:
                shortCode = "FR";
                break;
            case SystemLanguage.German:
                shortCode = "DE";
                break;
            case SystemLanguage.Greek:
                shortCode = "EL";
                break;
            case SystemLanguage.Hebrew:
                // Hebrew maps to "IW" and Indonesian below maps to "IN", the older two-letter
                // forms, so callers comparing against "he" or "id" will not match.
                shortCode = "IW";
                break;
            case SystemLanguage.Hungarian:
                shortCode = "HU";
                break;
            case SystemLanguage.Icelandic:
                shortCode = "IS";
                break;
            case SystemLanguage.Indonesian:
                shortCode = "IN";
                break;
            case SystemLanguage.Italian:
                shortCode = "IT";
                break;
            case SystemLanguage.Japanese:
                shortCode = "JA";
                break;
            case SystemLanguage.Korean:
                shortCode = "KO";
                break;
            case SystemLanguage.Latvian:
                shortCode = "LV";
                break;
            case SystemLanguage.Lithuanian:
                shortCode = "LT";
                break;
            case SystemLanguage.Norwegian:
                shortCode = "NO";
                break;
            case SystemLanguage.Polish:
                shortCode = "PL";
                break;
            case SystemLanguage.Portuguese:
                shortCode = "PT";
                break;
            case SystemLanguage.Romanian:
                shortCode = "RO";
                break;
            case SystemLanguage.Russian:
                shortCode = "RU";
                break;
            case SystemLanguage.SerboCroatian:
                // SerboCroatian gets the single code "SH" for the combined language rather than
                // separate Serbian or Croatian codes.
                shortCode = "SH";
                break;
            case SystemLanguage.Slovak:
                shortCode = "SK";
                break;
            case SystemLanguage.Slovenian:
                shortCode = "SL";
                break;
            case SystemLanguage.Spanish:
                shortCode = "ES";
                break;
            case SystemLanguage.Swedish:
                shortCode = "SV";
                break;
            case SystemLanguage.Thai:
                shortCode = "TH";
                break;
            case SystemLanguage.Turkish:
                shortCode = "TR";
                break;
            case SystemLanguage.Ukrainian:
                shortCode = "UK";
                break;
            // Unknown is handled explicitly with the same "EN" as the default, so it also returns
            // "en".
            case SystemLanguage.Unknown:
                shortCode = "EN";
                break;
             case SystemLanguage.Vietnamese:
                shortCode = "VI";
                break;

        }
        // Lowercasing once here lets every case be written in capitals; e.g. "ZH" for Chinese is
        // returned as "zh".
        shortCode = shortCode.ToLower();

        return shortCode;
    }
}

/*
 * Turns a culture name such as "de-DE" into the underscore form found in the table, and falls back
 * to en_US when no entry matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia;

public class BrivoViaLanguageProvider
{
    public const string DefaultLanguage = "en_US";

    private static readonly Dictionary<string, string> AllLangguages = new()
    {
        { "en-US", "en_US" },
        { "bg-BG", "bg_BG" },
        { "de-DE", "de_DE" },
        { "es-ES", "es_ES" },
        { "fr-FR", "fr_FR" },
        { "hi-IN", "hi_IN" },
        { "it-IT", "it_IT" },
        { "ja-JP", "ja_JP" },
        { "ru-RU", "ru_RU" },
        { "th-TH", "th_TH" },
        { "zh-CN", "zh_CN" },
        { "he-IL", "iw_IL" },
        { "ar-EG", "ar_AE" },
        { "pt-BR", "pt_BR" },
        { "pt-PT", "pt_PT" },
        { "sv-SE", "sv_SE" },
        { "cs-CZ", "cs_CZ" },
        { "pl-PL", "pl_PL" },
        { "tr-TR", "tr_TR" },
        { "kk-KZ", "kk_KZ" },
    };

    public string GetLanguageOrDefault(string fourLetterLanguageName)
    {
        // Treats the argument as a case-insensitive prefix of each key and takes the first hit, so
        // "de" finds "de-DE" and returns "de_DE". A miss yields a default pair whose Value is
        // null.
        string language = AllLangguages.FirstOrDefault(lang => lang.Key.StartsWith(fourLetterLanguageName, StringComparison.OrdinalIgnoreCase)).Value;

        return language ?? DefaultLanguage;
    }
}

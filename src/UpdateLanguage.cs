/*
 * Resolves and describes the setup window's display language: a command-line value takes
 * precedence, then the "Language" property of a per-user JSON settings file, then Persian.
 * Incoming codes are matched case-insensitively against All and returned in All's own spelling, so
 * later exact (case-sensitive) checks such as IsRtl, UsesPersianDigits, NativeName and Next
 * compare against the canonical constants. Next cycles through All in its listed order and wraps
 * around, and NativeName gives the label to show for each code.
 */
using System;
using System.Linq;

namespace Alvavan.Setup;

/// <summary>The setup window's supported languages.</summary>
public static class UpdateLanguage
{
    public const string Fa = "fa";
    public const string En = "en";
    public const string Ar = "ar";
    public const string De = "de";
    public const string Tr = "tr";
    public const string Fr = "fr";
    public const string EsEs = "es-ES";
    public const string EsMx = "es-MX";
    public const string PtPt = "pt-PT";
    public const string PtBr = "pt-BR";
    public const string Ca = "ca";
    public const string CaEsValencia = "ca-ES-valencia";
    public const string Gl = "gl";

    /// <summary>All supported languages, in rotation order.</summary>
    public static readonly string[] All =
    [
        Fa, En, Ar, De, Tr, Fr, EsEs, EsMx, PtPt, PtBr, Ca, CaEsValencia, Gl,
        It, Ja, Ko, ZhHans, ZhHant, Ru, Uk, Nl, Sv, Da, Nb, Nn, Pl, Fi, Cs, Sk,
        Ro, Hu, El, Vi, Id, Hr, Et, Lt, Lv, Sl, Bg, SrCyrl, SrLatn, Bs, Ms, Af,
        He, Mk, Is, Hy, Be, Th, Sq, Az, Fil, Hi, Eu, Ta, Bn, Uz, Ur, Mr, Te, Gu,
        Ne, Pa, Kk, Ka, Ml, Kn, Cy, Ga, Gd, Mt, Lb, Tt, Ug, Mi, Am, Or, As, Km, Lo, Kok,
    ];
    /// <summary>
    /// These constants are declared below All but are compile-time constants inlined into its
    /// initializer, so the array never sees unset values.
    /// </summary>
    public const string It = "it";
    public const string Ja = "ja";
    public const string Ko = "ko";
    public const string ZhHans = "zh-Hans";
    public const string ZhHant = "zh-Hant";
    public const string Ru = "ru";
    public const string Uk = "uk";
    public const string Nl = "nl";
    public const string Sv = "sv";
    public const string Da = "da";
    public const string Nb = "nb";
    public const string Nn = "nn";
    public const string Pl = "pl";
    public const string Fi = "fi";
    public const string Cs = "cs";
    public const string Sk = "sk";
    public const string Ro = "ro";
    public const string Hu = "hu";
    public const string El = "el";
    public const string Vi = "vi";
    public const string Id = "id";
    public const string Hr = "hr";
    public const string Et = "et";
    public const string Lt = "lt";
    public const string Lv = "lv";
    public const string Sl = "sl";
    public const string Bg = "bg";
    public const string SrCyrl = "sr-Cyrl";
    public const string SrLatn = "sr-Latn";
    public const string Bs = "bs";
    public const string Ms = "ms";
    public const string Af = "af";
    public const string He = "he";
    public const string Mk = "mk";
    public const string Is = "is";
    public const string Hy = "hy";
    public const string Be = "be";
    public const string Th = "th";
    public const string Sq = "sq";
    public const string Az = "az";
    public const string Fil = "fil";
    public const string Hi = "hi";
    public const string Eu = "eu";
    public const string Ta = "ta";
    public const string Bn = "bn";
    public const string Uz = "uz";
    public const string Ur = "ur";
    public const string Mr = "mr";
    public const string Te = "te";
    public const string Gu = "gu";
    public const string Ne = "ne";
    public const string Pa = "pa";
    public const string Kk = "kk";
    public const string Ka = "ka";
    public const string Ml = "ml";
    public const string Kn = "kn";
    public const string Cy = "cy";
    public const string Ga = "ga";
    public const string Gd = "gd";
    public const string Mt = "mt";
    public const string Lb = "lb";
    public const string Tt = "tt";
    public const string Ug = "ug";
    public const string Mi = "mi";
    public const string Am = "am";
    public const string Or = "or";
    public const string As = "as";
    public const string Km = "km";
    public const string Lo = "lo";
    public const string Kok = "kok";

    /// <summary>
    /// The matcher returns All's own casing for a case-insensitive match, e.g. "ZH-HANS" becomes
    /// "zh-Hans", or null when no entry matches.
    /// </summary>
    public static string Normalize(string? code) =>
        Localization.LanguageTags.Find<string>(code,
            tag => All.FirstOrDefault(l => string.Equals(l, tag, StringComparison.OrdinalIgnoreCase)));

    /// <summary>
    /// Returns null when the text is blank, is not valid JSON, has a non-object root, or lacks a
    /// string "Language" property; a string value that matches no supported code also comes back
    /// null via Normalize.
    /// </summary>
    public static string? FromSettingsJson(string? json)
    {
        if (string.IsNullOrWhiteSpace(json))
        {
            return null;
        }
        try
        {
            using var doc = System.Text.Json.JsonDocument.Parse(json);
            if (doc.RootElement.ValueKind == System.Text.Json.JsonValueKind.Object
                && doc.RootElement.TryGetProperty("Language", out var lang)
                && lang.ValueKind == System.Text.Json.JsonValueKind.String)
            {
                return Normalize(lang.GetString());
            }
        }
        catch (System.Text.Json.JsonException) { }
        return null;
    }

    /// <summary>
    /// An unrecognised command-line value falls through to the settings file, and an unrecognised
    /// setting falls through to Persian, so the result is always one of All's entries.
    /// </summary>
    public static string Resolve(string? argValue, string? settingsJson) =>
        Normalize(argValue) ?? FromSettingsJson(settingsJson) ?? Fa;

    /// <summary>
    /// The comparison is exact and case-sensitive, so pass a normalized code; "AR" would not be
    /// treated as right-to-left.
    /// </summary>
    public static bool IsRtl(string lang) => RtlLanguages.Contains(lang);

    public static bool UsesPersianDigits(string lang) => lang == Fa;

    /// <summary>
    /// Any code without an arm here throws, so a language added to All also needs a native name.
    /// </summary>
    public static string NativeName(string lang) => lang switch
    {
        Fa => "فارسی",
        En => "English",
        Ar => "العربية",
        De => "Deutsch",
        Tr => "Türkçe",
        Fr => "Français",
        EsEs => "español (España)",
        EsMx => "español (México)",
        PtPt => "português (Portugal)",
        PtBr => "português (Brasil)",
        Ca => "català",
        CaEsValencia => "valencià",
        Gl => "galego",
        It => "italiano",
        Ja => "日本語",
        Ko => "한국어",
        ZhHans => "简体中文",
        ZhHant => "繁體中文",
        Ru => "русский",
        Uk => "українська",
        Nl => "Nederlands",
        Sv => "svenska",
        Da => "dansk",
        Nb => "norsk bokmål",
        Nn => "norsk nynorsk",
        Pl => "polski",
        Fi => "suomi",
        Cs => "čeština",
        Sk => "slovenčina",
        Ro => "română",
        Hu => "magyar",
        El => "Ελληνικά",
        Vi => "Tiếng Việt",
        Id => "Bahasa Indonesia",
        Hr => "hrvatski",
        Et => "eesti",
        Lt => "lietuvių",
        Lv => "latviešu",
        Sl => "slovenščina",
        Bg => "български",
        SrCyrl => "српски (ћирилица)",
        SrLatn => "srpski (latinica)",
        Bs => "bosanski",
        Ms => "Melayu",
        Af => "Afrikaans",
        He => "עברית",
        Mk => "македонски",
        Is => "íslenska",
        Hy => "հայերեն",
        Be => "беларуская",
        Th => "ไทย",
        Sq => "shqip",
        Az => "azərbaycan",
        Fil => "Filipino",
        Hi => "हिन्दी",
        Eu => "euskara",
        Ta => "தமிழ்",
        Bn => "বাংলা",
        Uz => "O‘zbekcha",
        Ur => "اردو",
        Mr => "मराठी",
        Te => "తెలుగు",
        Gu => "ગુજરાતી",
        Ne => "नेपाली",
        Pa => "ਪੰਜਾਬੀ",
        Kk => "қазақ тілі",
        Ka => "ქართული",
        Ml => "മലയാളം",
        Kn => "ಕನ್ನಡ",
        Cy => "Cymraeg",
        Ga => "Gaeilge",
        Gd => "Gàidhlig",
        Mt => "Malti",
        Lb => "Lëtzebuergesch",
        Tt => "татар",
        Ug => "ئۇيغۇرچە",
        Mi => "Māori",
        Am => "አማርኛ",
        Or => "ଓଡ଼ିଆ",
        As => "অসমীয়া",
        Km => "ខ្មែរ",
        Lo => "ລາວ",
        Kok => "कोंकणी",
        _ => throw new ArgumentOutOfRangeException(nameof(lang), lang, "Language missing from UpdateLanguage.NativeName — add it there."),
    };

    /// <summary>
    /// These literals equal the Fa, Ar, He, Ur and Ug constants and must keep their exact lowercase
    /// spelling for IsRtl to match.
    /// </summary>
    public static readonly string[] RtlLanguages = ["fa", "ar", "he", "ur", "ug"];

    /// <summary>
    /// Steps to the following entry of All for a language toggle. With 83 entries, Gl at index 12
    /// gives It at index 13, and Kok at index 82 gives (82 + 1) % 83 = 0, which is Fa. A code not
    /// found in All (the search is case-sensitive) also restarts at Fa.
    /// </summary>
    public static string Next(string lang)
    {
        int i = Array.IndexOf(All, lang);
        return i >= 0 ? All[(i + 1) % All.Length] : Fa;
    }

    /// <summary>
    /// Returns the raw text of ui-settings.json under the user's application-data folder, or null
    /// if it is missing or unreadable.
    /// </summary>
    public static string? ReadSettingsJson()
    {
        try
        {
            var appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            var path = System.IO.Path.Combine(appData, "alvavan", "ui-settings.json");
            // If the file disappears between the existence check and the read, the resulting
            // IOException is caught below and also yields null.
            return System.IO.File.Exists(path) ? System.IO.File.ReadAllText(path) : null;
        }
        catch (Exception ex) when (ex is System.IO.IOException or UnauthorizedAccessException
            or System.Security.SecurityException or ArgumentException)
        {
            return null;
        }
    }

    /// <summary>
    /// Re-reads the command line and the settings file on each call, so a changed settings file is
    /// picked up the next time this runs.
    /// </summary>
    public static string Current() => Resolve(Cli.ValueOf("--lang"), ReadSettingsJson());
}

namespace Alvavan.Localization;

/// <summary>BCP 47 language tag helpers shared by the setup's language lists.</summary>
public static class LanguageTags
{
    /// <summary>
    /// Tries <paramref name="code"/> whole, then with its last "-part" dropped, and so on
    /// ("ca-ES-valencia", "ca-ES", "ca"); the first non-null match wins. Null or blank gives null.
    /// </summary>
    public static T? Find<T>(string? code, Func<string, T?> match)
    {
        if (string.IsNullOrWhiteSpace(code))
            return default;
        var tag = code;
        while (true)
        {
            if (match(tag) is { } found)
                return found;
            var cut = tag.LastIndexOf('-');
            if (cut <= 0)
                return default;
            tag = tag[..cut];
        }
    }

    /// <summary>The code as the language button shows it: "fa" gives "FA", "es-MX" gives "ES-MX".</summary>
    public static string MenuLabel(string code) => code.ToUpperInvariant();
}

/*
 * Checks the rules the jobs share: tag fallback in UpdateLanguage.Normalize, the order
 * UpdateLanguage.Resolve tries its sources in, and how Cli.ValueOf reads flags from the
 * process-wide Cli.Args.
 */
using Alvavan.Setup;

/// <summary>The language and command-line rules the jobs rest on.</summary>
public class RuleTests
{
    [Theory]
    [InlineData("fa-IR", "fa")]
    [InlineData("ca-ES-valencia", "ca-ES-valencia")]
    [InlineData("ca-ES", "ca")]
    [InlineData("sr-Latn-RS", "sr-Latn")]
    [InlineData("ES-es", "es-ES")]
    [InlineData("xx-YY", null)]
    [InlineData(" ", null)]
    [InlineData(null, null)]
    public void Language_tags_fall_back_by_dropping_their_last_part(string? code, string? expected)
        => Assert.Equal(expected, UpdateLanguage.Normalize(code));

    [Fact]
    public void Language_comes_from_the_command_line_then_the_saved_setting_then_persian()
    {
        const string saved = """{"Language":"de-AT"}""";

        Assert.Equal("en", UpdateLanguage.Resolve("en", saved));
        Assert.Equal("de", UpdateLanguage.Resolve("xx", saved));
        // The saved key is expected to match by case, so "language" is ignored and Persian wins.
        Assert.Equal("fa", UpdateLanguage.Resolve(null, """{"language":"de"}"""));
    }

    [Fact]
    public void A_flag_given_last_has_no_value()
    {
        Cli.Args = ["--dir", "a", "--DIR", "b", "--lang"];

        Assert.Equal("a", Cli.ValueOf("--dir"));
        Assert.Null(Cli.ValueOf("--lang"));
    }
}

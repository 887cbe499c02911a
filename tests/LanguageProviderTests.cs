/*
 * Checks that culture names map to the provider's language codes and that an unknown culture falls
 * back to en_US.
 */
namespace QuareFen.BrivoVia.Tests;

public class LanguageProviderTests
{
    [Theory]
    [InlineData("he-IL", "iw_IL")]
    [InlineData("PT", "pt_BR")]
    [InlineData("xx-YY", "en_US")]
    public void MapsCultureNamesAndFallsBackToEnglish(string culture, string expected)
    {
        Assert.Equal(expected, new BrivoViaLanguageProvider().GetLanguageOrDefault(culture));
    }
}

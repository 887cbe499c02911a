/*
 * Carries the same account id and License pair as ActiveEventPayload, using properties and no
 * Serializable attribute. Equality compares AccountId ordinally and null-safely, and License with
 * ==.
 */
namespace QuareFen.BrivoVia.Data;

public class ActiveEventPayload2
{
    public string AccountId { get; set; } = string.Empty;
    public License License { get; set; }

    /// <summary>
    /// AccountId starts as an empty string rather than null, and License keeps its default value.
    /// </summary>
    public ActiveEventPayload2()
    {
    }

    public ActiveEventPayload2(string accountId, License license)
    {
        AccountId = accountId;
        License = license;
    }

    public override bool Equals(object obj) => Equals(obj as ActiveEventPayload2);
    public bool Equals(ActiveEventPayload2 other)
    {
        return other != null &&
               string.Equals(AccountId, other.AccountId) &&
               License == other.License;
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }
}

/*
 * Holds an account id and a License as a serializable payload. Two payloads are equal when the
 * account id strings match ordinally and the License values compare equal with ==.
 */
using System;

namespace QuareFen.BrivoVia.Data;

[Obsolete("Old settings used for binary serialization/deserialization. Use ActiveEventPayload2")]
[Serializable]
public class ActiveEventPayload
{
    public string AccountId = string.Empty;
    public License License;

    public ActiveEventPayload()
    {
    }

    public ActiveEventPayload(string accountId, License license)
    {
        AccountId = accountId;
        License = license;
    }

    /// <summary>
    /// The as cast yields null for any other type, so comparing with an unrelated object returns
    /// false.
    /// </summary>
    public override bool Equals(object obj) => Equals(obj as ActiveEventPayload);
    public bool Equals(ActiveEventPayload other)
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

/*
 * Pairs an alias string with an AliasStatusType. The comparer treats two AliasInfo objects as
 * equal when both the alias and the status match.
 */
using System;
using System.Collections.Generic;

namespace QuareFen.BrivoVia.Data;

[Serializable]
public class AliasInfo
{
    public string Alias { get; set; }
    public AliasStatusType Status { get; set; }
}

public class AliasInfoEqualityComparer : IEqualityComparer<AliasInfo>
{
    public bool Equals(AliasInfo aliasInfo, AliasInfo otherAliasInfo)
    {
        if (aliasInfo != null && otherAliasInfo != null)
        {
            return aliasInfo.Alias.Equals(otherAliasInfo.Alias) && aliasInfo.Status.Equals(otherAliasInfo.Status);
        }

        // Reached when at least one side is null, so the result is true only if both are null.
        return aliasInfo == null && otherAliasInfo == null;
    }

    public int GetHashCode(AliasInfo obj)
    {
        // XOR of the two hashes, which requires obj and its Alias to be non-null.
        return obj.Alias.GetHashCode() ^ obj.Status.GetHashCode();
    }
}

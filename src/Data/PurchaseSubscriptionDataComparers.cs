/*
 * Decides equality of cached subscription entries field by field. The two comparers whose entries
 * carry feature maps share EqualDictionaries.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data;

/// <summary>
/// Value comparisons of the cached purchase subscriptions, used by PurchaseInfo2.Equals through
/// SequenceEqual; like the comparers of the server's subscriptions, a null argument throws and
/// feature maps compare regardless of order.
/// </summary>
public class ExpiringSubscriptionDataComparer : IEqualityComparer<ExpiringSubscriptionData>
{
    public bool Equals(ExpiringSubscriptionData x, ExpiringSubscriptionData y)
    {
        return x.ExpirationTime == y.ExpirationTime &&
               x.HasVariableAccounts == y.HasVariableAccounts &&
               x.NumAccounts == y.NumAccounts &&
               x.InTrialPeriod == y.InTrialPeriod &&
               x.Origin == y.Origin &&
               x.EnableAutoRenewEligible == y.EnableAutoRenewEligible &&
               FullSlotsSubscriptionDataComparer.EqualDictionaries(x.UserBenefitsAfterExpiration?.Features, y.UserBenefitsAfterExpiration?.Features);
    }

    public int GetHashCode(ExpiringSubscriptionData obj) => obj.GetHashCode();
}

public class ExpiredSubscriptionDataComparer : IEqualityComparer<ExpiredSubscriptionData>
{
    public bool Equals(ExpiredSubscriptionData x, ExpiredSubscriptionData y)
    {
        return x.ExpirationTime == y.ExpirationTime &&
               x.HasVariableAccounts == y.HasVariableAccounts &&
               x.NumAccounts == y.NumAccounts &&
               x.WasInTrialPeriod == y.WasInTrialPeriod &&
               x.Origin == y.Origin &&
               FullSlotsSubscriptionDataComparer.EqualDictionaries(x.ExpiredBenefits?.Features, y.ExpiredBenefits?.Features);
    }

    public int GetHashCode(ExpiredSubscriptionData obj) => obj.GetHashCode();
}

public class FullSlotsSubscriptionDataComparer : IEqualityComparer<FullSlotsSubscriptionData>
{
    public bool Equals(FullSlotsSubscriptionData x, FullSlotsSubscriptionData y) => x.Id == y.Id;

    /// <summary>
    /// Hashes the Id alone, which keeps the hash consistent with Equals.
    /// </summary>
    public int GetHashCode(FullSlotsSubscriptionData obj) => obj.Id.GetHashCode();

    internal static bool EqualDictionaries(Dictionary<string, string> d1, Dictionary<string, string> d2)
    {
        // Two null maps are equal; a null map and a non-null map are not.
        if (d1 == null || d2 == null)
            return d1 == d2;

        // Except compares whole key-value pairs, and keys are unique within a dictionary, so equal
        // counts with no pair left over mean the maps hold the same pairs. For example, {a:1,b:2}
        // and {b:2,a:1} are equal, while {a:1} and {a:2} differ because the pair (a,1) is left
        // over.
        return d1.Count == d2.Count && !d1.Except(d2).Any();
    }
}

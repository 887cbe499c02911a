/*
 * Plain settable shapes for a purchase's subscriptions. The comparers check every field of
 * ExpiringSubscriptionData and ExpiredSubscriptionData, reading the Features map inside each
 * benefits wrapper by content. FullSlotsSubscriptionData is compared by Id alone.
 */
using System.Collections.Generic;

namespace QuareFen.BrivoVia.Data;

/// <summary>
/// Subscriptions listed in a purchase, as cached in settings; ExpirationTime is a Unix time.
/// </summary>
public class ExpiringSubscriptionData
{
    public long ExpirationTime { get; set; }
    public int NumAccounts { get; set; }
    public bool HasVariableAccounts { get; set; }
    /// <summary>
    /// A null wrapper and a wrapper whose Features is null both hand null to the map comparison, so
    /// the comparer treats them as equal.
    /// </summary>
    public BenefitsAfterExpirationData UserBenefitsAfterExpiration { get; set; }
    public bool InTrialPeriod { get; set; }
    public string Origin { get; set; }
    public bool EnableAutoRenewEligible { get; set; }
}

public class ExpiredSubscriptionData
{
    public long ExpirationTime { get; set; }
    public int NumAccounts { get; set; }
    public bool HasVariableAccounts { get; set; }
    public bool WasInTrialPeriod { get; set; }
    public string Origin { get; set; }
    public ExpiredBenefitsData ExpiredBenefits { get; set; }
}

public class FullSlotsSubscriptionData
{
    /// <summary>
    /// The only field, and so the whole identity under its comparer.
    /// </summary>
    public long Id { get; set; }
}

public class BenefitsAfterExpirationData
{
    public Dictionary<string, string> Features { get; set; }
}

public class ExpiredBenefitsData
{
    public Dictionary<string, string> Features { get; set; }
}

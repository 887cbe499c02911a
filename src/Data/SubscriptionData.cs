using System.Collections.Generic;

namespace QuareFen.BrivoVia.Data;

/// <summary>
/// A subscription of the account as cached in settings; ValidFrom and ValidTo are Unix times, a
/// null ValidTo means no end date.
/// </summary>
public class SubscriptionData
{
    public int MaxAccounts { get; set; }
    public string MasterId { get; set; }
    public string CurrentUserRole { get; set; }
    public long? ValidFrom { get; set; }
    public long? ValidTo { get; set; }
    public string Origin { get; set; }
    public string OriginId { get; set; }
    public string OriginName { get; set; }
    public long Id { get; set; }
    public bool? InTrial { get; set; }
    public LastPaymentData LastPaymentPayload { get; set; }
    public Dictionary<string, string> Features { get; set; }
}

public class LastPaymentData
{
    public string CustomerEmail { get; set; }
}

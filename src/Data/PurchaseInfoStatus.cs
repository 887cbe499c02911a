namespace QuareFen.BrivoVia.Data;

/// <summary>
/// Member names are the status strings the server sends; FeaturesResultExtensions parses them by
/// name.
/// </summary>
public enum PurchaseInfoStatus
{
    nonexistent,
    active,
    ActiveNonExpiring,
    ActiveForever
}

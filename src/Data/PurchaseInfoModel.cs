/*
 * Holds one purchase as a fixed snapshot. The constructor copies each argument into a get-only
 * property, so no property can be reassigned after construction. The dictionaries and arrays are
 * stored by reference, though, so they stay shared with whoever built them and can still change.
 */
using System;
using System.Collections.Generic;
using QuareFen.BrivoVia.Data;

namespace OfficeSuite.MSConnect.Data;

/// <summary>
/// The purchase as handed to the premium service; built from PurchaseInfo2 by ToPurchaseInfoModel.
/// </summary>
public class PurchaseInfoModel
{
    /// <summary>
    /// Takes the eleven values in the same order as the properties below. Nothing is checked, so
    /// null maps or arrays are stored as given.
    /// </summary>
    public PurchaseInfoModel(PurchaseInfoStatus status, string planName, DateTime expires,
        Dictionary<string, string> features, Dictionary<string, string> available,
        long storageSize, int storageTier, string storageTitle,
        ExpiringSubscriptionData[] expiringSubscriptions, ExpiredSubscriptionData[] expiredSubscriptions,
        FullSlotsSubscriptionData[] subscriptionsWithFullSlots)
    {
        Status = status;
        PlanName = planName;
        Expires = expires;
        Features = features;
        Available = available;
        StorageSize = storageSize;
        StorageTier = storageTier;
        StorageTitle = storageTitle;
        ExpiringSubscriptions = expiringSubscriptions;
        ExpiredSubscriptions = expiredSubscriptions;
        SubscriptionsWithFullSlots = subscriptionsWithFullSlots;
    }

    public PurchaseInfoStatus Status { get; }
    public string PlanName { get; }
    /// <summary>
    /// Expires is a DateTime, while the subscription arrays carry their times as Unix-time longs.
    /// </summary>
    public DateTime Expires { get; }
    public Dictionary<string, string> Features { get; }
    public Dictionary<string, string> Available { get; }
    public long StorageSize { get; }
    public int StorageTier { get; }
    public string StorageTitle { get; }
    public ExpiringSubscriptionData[] ExpiringSubscriptions { get; }
    public ExpiredSubscriptionData[] ExpiredSubscriptions { get; }
    public FullSlotsSubscriptionData[] SubscriptionsWithFullSlots { get; }
}

/*
 * Converts a library FeaturesResult into a PurchaseInfo2. Scalar fields are copied, and the status
 * string is parsed into PurchaseInfoStatus. Feature maps are added entry by entry, and
 * subscription lists are mapped through SubscriptionDataExtensions. GetExpireDate turns the
 * optional Unix timestamp into a DateTime, using the parsed status to decide what a missing
 * timestamp means.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OfficeSuite.MSConnect.Conversions;
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class FeaturesResultExtensions
    {
        public static PurchaseInfo2 ToPurchaseInfo(this FeaturesResult features)
        {
            // Enum.Parse throws for a status string that names no PurchaseInfoStatus member, and a
            // null DefaultValidity becomes 0.
            PurchaseInfo2 purchaseInfo = new PurchaseInfo2
            {
                Status = (PurchaseInfoStatus)Enum.Parse(typeof(PurchaseInfoStatus), features.Status),
                Expires = GetExpireDate(features.Expires, purchaseInfoStatus: ((PurchaseInfoStatus)Enum.Parse(typeof(PurchaseInfoStatus), features.Status))),
                PlanName = features.PricingPlanName,
                StorageSize = features.StorageSize,
                StorageTitle = features.StorageTitle,
                StorageTier = features.StorageTier,
                BinPurgePeriod = features.BinPurgePeriod,
                DefaultValidity = features.DefaultValidity ?? 0,
                UploadFileSizeLimit = features.UploadFileSizeLimit
            };
            foreach (KeyValuePair<string, string> feature in features.Features)
            {
                purchaseInfo.Features.Add(feature.Key, feature.Value);
            }
            foreach (KeyValuePair<string, string> availableFeature in features.Available)
            {
                purchaseInfo.Available.Add(availableFeature.Key, availableFeature.Value);
            }
            // A null list on the source yields an empty array rather than null, so consumers can
            // enumerate these arrays directly.
            purchaseInfo.ExpiringSubscriptions = features?.ExpiringSubscriptions?.Select(subscription => subscription.ToExpiringSubscriptionData())?.ToArray() ?? new ExpiringSubscriptionData[0];
            purchaseInfo.ExpiredSubscriptions = features?.ExpiredSubscriptions?.Select(subscription => subscription.ToExpiredSubscriptionData())?.ToArray() ?? new ExpiredSubscriptionData[0];
            purchaseInfo.SubscriptionsWithFullSlots = features?.SubscriptionsWithFullSlots?.Select(subscription => subscription.ToFullSlotsSubscriptionData())?.ToArray() ?? new FullSlotsSubscriptionData[0];
            return purchaseInfo;
        }

        /// <summary>
        /// With a null timestamp, ActiveNonExpiring or ActiveForever gives DateTime.MaxValue and
        /// any other status gives DateTime.MinValue. A present timestamp is always converted,
        /// whatever the status.
        /// </summary>
        private static DateTime GetExpireDate(long? unixTimestamp, PurchaseInfoStatus purchaseInfoStatus)
        {
            DateTime expireDate = DateTime.MinValue;
            if (!unixTimestamp.HasValue)
            {
                if (purchaseInfoStatus == PurchaseInfoStatus.ActiveNonExpiring || purchaseInfoStatus == PurchaseInfoStatus.ActiveForever)
                {
                    expireDate = DateTime.MaxValue;
                }
            }
            else
            {
                expireDate = UnixTimeConverter.FromUnixTimestamp(unixTimestamp.GetValueOrDefault());
            }
            return expireDate;
        }
    }
}

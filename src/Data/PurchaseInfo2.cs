/*
 * Holds the purchase state as settable properties, the successor of PurchaseInfo with
 * DefaultValidity and SubscriptionsWithFullSlots added. Equality compares each scalar, the two
 * feature dictionaries as unordered key-value sets, and the three subscription arrays in order
 * through their data comparers. BrivoViaCachedData2 keeps two instances, Purchase and
 * ActivationKeyPurchase, and ClearLoginData replaces Purchase with a new default one.
 */
using OfficeSuite.MSConnect.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data
{
    public class PurchaseInfo2
    {
        /// <summary>
        /// Every collection starts empty rather than null; Equals depends on this, because its
        /// dictionary helper treats null as unequal and SequenceEqual needs both arrays.
        /// </summary>
        public Dictionary<string, string> Features { get; set; } = new Dictionary<string, string>();

        public Dictionary<string, string> Available { get; set; } = new Dictionary<string, string>();

        public PurchaseInfoStatus Status { get; set; } = PurchaseInfoStatus.nonexistent;

        public DateTime Expires { get; set; } = DateTime.MinValue;

        public string StorageTitle { get; set; } = string.Empty;

        public string PlanName { get; set; } = string.Empty;

        public long StorageSize { get; set; }

        public int StorageTier { get; set; }

        public long BinPurgePeriod { get; set; }

        public ExpiringSubscriptionData[] ExpiringSubscriptions { get; set; } = Array.Empty<ExpiringSubscriptionData>();

        public ExpiredSubscriptionData[] ExpiredSubscriptions { get; set; } = Array.Empty<ExpiredSubscriptionData>();

        public long UploadFileSizeLimit { get; set; }

        public uint DefaultValidity { get; set; }
        public FullSlotsSubscriptionData[] SubscriptionsWithFullSlots { get; set; } = Array.Empty<FullSlotsSubscriptionData>();

        public bool IsExpired()
        {
            // True only for an active status whose Expires lies before the current UTC time; a
            // default instance, with status nonexistent, is never expired.
            return Status == PurchaseInfoStatus.active && Expires < DateTime.UtcNow;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PurchaseInfo2);
        }

        public bool Equals(PurchaseInfo2 other)
        {
            // Uses == directly, so strings compare ordinally and DateTime compares ticks whatever
            // its Kind; arrays holding the same items in a different order compare unequal.
            return other != null &&
                   Status == other.Status &&
                   Expires == other.Expires &&
                   PlanName == other.PlanName &&
                   StorageSize == other.StorageSize &&
                   StorageTitle == other.StorageTitle &&
                   StorageTier == other.StorageTier &&
                   BinPurgePeriod == other.BinPurgePeriod &&
                   EqualDictionaries(Features, other.Features) &&
                   EqualDictionaries(Available, other.Available) &&
                   ExpiringSubscriptions.SequenceEqual(other.ExpiringSubscriptions, new ExpiringSubscriptionDataComparer()) &&
                   ExpiredSubscriptions.SequenceEqual(other.ExpiredSubscriptions, new ExpiredSubscriptionDataComparer()) &&
                   UploadFileSizeLimit == other.UploadFileSizeLimit &&
                   DefaultValidity == other.DefaultValidity &&
                   SubscriptionsWithFullSlots.SequenceEqual(other.SubscriptionsWithFullSlots, new FullSlotsSubscriptionDataComparer());
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Null on either side gives false even when both are null, so an instance whose Features
        /// or Available was set to null is unequal to every instance, itself included; otherwise
        /// the counts must match and each key-value pair of d1 must appear in d2.
        /// </summary>
        private static bool EqualDictionaries(Dictionary<string, string> d1, Dictionary<string, string> d2)
        {
            if (d1 == null || d2 == null)
                return false;

            return
                d1.Count == d2.Count &&
                !d1.Except(d2).Any();
        }

    }
}

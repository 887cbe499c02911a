/*
 * Keeps the older purchase state in public fields for binary serialization and is marked obsolete
 * in favour of PurchaseInfo2. After deserialization a hook replaces null collections with empty
 * ones, so the equality check, which calls Count and SequenceEqual on them, can run. Equality
 * compares the scalar fields, the two feature dictionaries as unordered key-value sets and the two
 * subscription arrays in order through ExpiringSubscriptionComparer and
 * ExpiredSubscriptionComparer.
 */
using OfficeSuite.MSConnect.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace QuareFen.BrivoVia.Data
{
    [Serializable]
    [Obsolete("Old settings used for binary serialization/deserialization. Use PurchaseInfo2")]
    public class PurchaseInfo
    {
        /// <summary>
        /// Readonly, so code can change the dictionary's contents but not replace it; the
        /// deserialization hook does not check it for null.
        /// </summary>
        public readonly Dictionary<string, string> Features = new Dictionary<string, string>();

        public Dictionary<string, string> Available = new Dictionary<string, string>();

        public PurchaseInfoStatus Status = PurchaseInfoStatus.nonexistent;

        public DateTime Expires = DateTime.MinValue;

        public string StorageTitle = string.Empty;

        public string PlanName = string.Empty;

        public long StorageSize;

        public int StorageTier;

        public long BinPurgePeriod;

        public ExpiringSubscription[] ExpiringSubscriptions = new ExpiringSubscription[0];

        public ExpiredSubscription[] ExpiredSubscriptions = new ExpiredSubscription[0];

        public long UploadFileSizeLimit;

        public bool IsExpired()
        {
            // Only an active purchase can be expired; DateTime comparison looks at ticks and
            // ignores Kind, so Expires has to hold a UTC time for the check against UtcNow to mean
            // what it says. A default instance, with status nonexistent, returns false.
            return Status == PurchaseInfoStatus.active && Expires < DateTime.UtcNow;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PurchaseInfo);
        }

        public bool Equals(PurchaseInfo other)
        {
            return other != null &&
                   Equals(Status, other.Status) &&
                   Equals(Expires, other.Expires) &&
                   Equals(PlanName, other.PlanName) &&
                   Equals(StorageSize, other.StorageSize) &&
                   Equals(StorageTitle, other.StorageTitle) &&
                   Equals(StorageTier, other.StorageTier) &&
                   Equals(BinPurgePeriod, other.BinPurgePeriod) &&
                   EqualDictionaries(Features, other.Features) &&
                   EqualDictionaries(Available, other.Available) &&
                   ExpiringSubscriptions.SequenceEqual(other.ExpiringSubscriptions, new ExpiringSubscriptionComparer()) &&
                   ExpiredSubscriptions.SequenceEqual(other.ExpiredSubscriptions, new ExpiredSubscriptionComparer()) &&
                   Equals(UploadFileSizeLimit, other.UploadFileSizeLimit);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Runs after the formatter has filled the fields; field initializers have not run for a
        /// deserialized object, so any field absent from the stored data is null here.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            //check if because of deserialization the structure is incomplete. If so we need to fix it.
            if (Available == null)
                Available = new Dictionary<string, string>();

            if (ExpiringSubscriptions == null)
                ExpiringSubscriptions = new ExpiringSubscription[0];

            if (ExpiredSubscriptions == null)
                ExpiredSubscriptions = new ExpiredSubscription[0];
        }

        private static bool EqualDictionaries(Dictionary<string, string> d1, Dictionary<string, string> d2)
        {
            // && binds tighter than ||, so this is reference equality, or else matching counts
            // plus no missing key-value pair; two nulls count as equal through the reference
            // check.
            return 
                d1 == d2 ||
                d1.Count == d2.Count &&
                !d1.Except(d2).Any();
        }

    }
}

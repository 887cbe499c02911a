/*
 * Gives SubscriptionData value equality and a matching hash for SequenceEqual and hash-based
 * collections, with Equals and GetHashCode drawing on the same seven scalar members and the
 * Features collection.
 */
using QuareFen.Extensions;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace QuareFen.BrivoVia.Data
{
    /// <summary>
    /// Value comparison used by BrivoViaCachedData2 to detect subscription changes.
    /// </summary>
    public class SubscriptionDataComparer : IEqualityComparer<SubscriptionData>
    {
        public bool Equals(SubscriptionData x, SubscriptionData y)
        {
            // The same reference, two nulls included, is equal at once; a single null is not.
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;

            return x.MasterId == y.MasterId &&
                   x.Origin == y.Origin &&
                   x.OriginId == y.OriginId &&
                   x.OriginName == y.OriginName &&
                   x.MaxAccounts == y.MaxAccounts &&
                   x.ValidFrom == y.ValidFrom &&
                   x.ValidTo == y.ValidTo &&
                   x.Features.SequenceCompare(y.Features);
        }

        public int GetHashCode([DisallowNull] SubscriptionData obj)
        {
            // A null argument throws instead of hashing to a fixed value.
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            int hash1 = HashCode.Combine(
                obj.MasterId?.GetHashCode() ?? 0,
                obj.Origin?.GetHashCode() ?? 0,
                obj.OriginId?.GetHashCode() ?? 0,
                obj.OriginName?.GetHashCode() ?? 0,
                obj.MaxAccounts.GetHashCode(),
                obj.ValidFrom.GetHashCode(),
                obj.ValidTo.GetHashCode());

            // Rolls the features into one number in enumeration order: start at 17, multiply by
            // 31, add each pair's hash; one feature of hash h gives 17*31 + h = 527 + h, and
            // overflow wraps in C#'s default unchecked context.
            int hash2 = 17;
            foreach (var feature in obj.Features)
            {
                hash2 = hash2 * 31 + HashCode.Combine(
                    feature.Key?.GetHashCode() ?? 0,
                    feature.Value?.GetHashCode() ?? 0);
            }

            // Null members hash as 0, and the scalar part and the feature part are combined into
            // the final value.
            return HashCode.Combine(hash1, hash2);
        }
    }
}

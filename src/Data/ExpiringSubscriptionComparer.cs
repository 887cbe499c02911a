/*
 * Compares two ExpiringSubscription values field by field for the ordered array check in
 * PurchaseInfo.Equals, including EnableAutoRenewEligible and the features under
 * UserBenefitsAfterExpiration.
 */
using OfficeSuite.MSConnect.Data;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data
{
    public class ExpiringSubscriptionComparer : IEqualityComparer<ExpiringSubscription>
    {
        public bool Equals(ExpiringSubscription x, ExpiringSubscription y)
        {
            return x.ExpirationTime == y.ExpirationTime &&
                   x.HasVariableAccounts == y.HasVariableAccounts &&
                   x.NumAccounts == y.NumAccounts &&
                   x.InTrialPeriod == y.InTrialPeriod &&
                   x.Origin == y.Origin &&
                   x.EnableAutoRenewEligible == y.EnableAutoRenewEligible &&
                   EqualDictionaries(x.UserBenefitsAfterExpiration?.Features, y.UserBenefitsAfterExpiration?.Features);
        }

        /// <summary>
        /// SequenceEqual calls only Equals, so this hash, taken from the object itself, plays no
        /// part in that check.
        /// </summary>
        public int GetHashCode(ExpiringSubscription obj)
        {
            return obj.GetHashCode();
        }


        /// <summary>
        /// Both null is equal and one null is not; otherwise the dictionaries match when their
        /// counts agree and no key-value pair of d1 is absent from d2, whatever the insertion
        /// order.
        /// </summary>
        private bool EqualDictionaries(Dictionary<string, string> d1, Dictionary<string, string> d2)
        {
            if (d1 == null && d2 == null)
                return true;

            if (d1 == null || d2 == null)
                return false;

            if (d1 == d2)
                return true;

            return
                d1.Count == d2.Count &&
                !d1.Except(d2).Any();
        }
    }
}

/*
 * Compares two ExpiredSubscription values field by field for the ordered array check in
 * PurchaseInfo.Equals, with the benefit features compared as dictionaries whatever their key
 * order.
 */
using OfficeSuite.MSConnect.Data;
using System.Collections.Generic;
using System.Linq;

namespace QuareFen.BrivoVia.Data
{
    public class ExpiredSubscriptionComparer : IEqualityComparer<ExpiredSubscription>
    {
        public bool Equals(ExpiredSubscription x, ExpiredSubscription y)
        {
            // A missing ExpiredBenefits becomes a null dictionary through ?., which
            // EqualDictionaries matches only with another null.
            return x.ExpirationTime == y.ExpirationTime &&
                   x.HasVariableAccounts == y.HasVariableAccounts &&
                   x.NumAccounts == y.NumAccounts &&
                   x.WasInTrialPeriod == y.WasInTrialPeriod &&
                   x.Origin == y.Origin &&
                   EqualDictionaries(x.ExpiredBenefits?.Features, y.ExpiredBenefits?.Features);
        }

        public int GetHashCode(ExpiredSubscription obj)
        {
             return obj.GetHashCode();
        }


        /// <summary>
        /// With equal counts and unique keys, every pair of d1 found in d2 means both hold the same
        /// pairs; Except compares key and value, so {a:1} against {a:2} leaves (a,1) and gives
        /// false.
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

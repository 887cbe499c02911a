/*
 * Converts library subscription results into local data objects, field by field. Each mapper
 * builds a fresh object and turns a null nested payload into a null nested object. Feature maps go
 * through Copy, so each result holds its own dictionary rather than sharing the source's.
 * FeaturesResultExtensions uses the expiring, expired and full-slots mappers for its subscription
 * arrays.
 */
using System.Collections.Generic;
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class SubscriptionDataExtensions
    {
        /// <summary>
        /// Of LastPaymentPayload, only CustomerEmail is carried into the new LastPaymentData.
        /// </summary>
        public static SubscriptionData ToSubscriptionData(this SubscriptionResult subscription)
        {
            SubscriptionData subscriptionData = new SubscriptionData
            {
                MaxAccounts = subscription.MaxAccounts,
                MasterId = subscription.MasterId,
                CurrentUserRole = subscription.CurrentUserRole,
                ValidFrom = subscription.ValidFrom,
                ValidTo = subscription.ValidTo,
                Origin = subscription.Origin,
                OriginId = subscription.OriginId,
                OriginName = subscription.OriginName,
                Id = subscription.Id,
                LastPaymentPayload = ((subscription.LastPaymentPayload == null) ? null : new LastPaymentData
                {
                    CustomerEmail = subscription.LastPaymentPayload.CustomerEmail
                }),
                InTrial = subscription.InTrial
            };
            // Features is set through Copy after the initializer: a null source map stays null,
            // and a non-null one is duplicated. Later edits to either dictionary do not affect the
            // other.
            subscriptionData.Features = Copy(subscription.Features);
            return subscriptionData;
        }

        /// <summary>
        /// A null UserBenefitsAfterExpiration maps to null; otherwise only its Features map is
        /// copied into a new benefits object.
        /// </summary>
        public static ExpiringSubscriptionData ToExpiringSubscriptionData(this ExpiringSubscription subscription)
        {
            return new ExpiringSubscriptionData
            {
                ExpirationTime = subscription.ExpirationTime,
                NumAccounts = subscription.NumAccounts,
                HasVariableAccounts = subscription.HasVariableAccounts,
                UserBenefitsAfterExpiration = ((subscription.UserBenefitsAfterExpiration == null) ? null : new BenefitsAfterExpirationData
                {
                    Features = Copy(subscription.UserBenefitsAfterExpiration.Features)
                }),
                InTrialPeriod = subscription.InTrialPeriod,
                Origin = subscription.Origin,
                EnableAutoRenewEligible = subscription.EnableAutoRenewEligible
            };
        }

        /// <summary>
        /// Parallels the expiring mapper but carries WasInTrialPeriod and ExpiredBenefits instead
        /// of trial, renewal and future-benefit fields. A null ExpiredBenefits stays null.
        /// </summary>
        public static ExpiredSubscriptionData ToExpiredSubscriptionData(this ExpiredSubscription subscription)
        {
            return new ExpiredSubscriptionData
            {
                ExpirationTime = subscription.ExpirationTime,
                NumAccounts = subscription.NumAccounts,
                HasVariableAccounts = subscription.HasVariableAccounts,
                WasInTrialPeriod = subscription.WasInTrialPeriod,
                Origin = subscription.Origin,
                ExpiredBenefits = ((subscription.ExpiredBenefits == null) ? null : new ExpiredBenefitsData
                {
                    Features = Copy(subscription.ExpiredBenefits.Features)
                })
            };
        }

        /// <summary>
        /// Only the Id is kept.
        /// </summary>
        public static FullSlotsSubscriptionData ToFullSlotsSubscriptionData(this FullSlotsSubscription subscription)
        {
            return new FullSlotsSubscriptionData
            {
                Id = subscription.Id
            };
        }

        /// <summary>
        /// Shallow copy: a new dictionary with the same entries. Null in gives null out, so callers
        /// need no null check of their own.
        /// </summary>
        private static Dictionary<string, string> Copy(Dictionary<string, string> source)
        {
            if (source == null)
            {
                return null;
            }
            return new Dictionary<string, string>(source);
        }
    }
}

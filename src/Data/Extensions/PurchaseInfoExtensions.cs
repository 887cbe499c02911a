/*
 * Wraps a PurchaseInfo2 in a PurchaseInfoModel by passing eleven values positionally, so argument
 * order must match the constructor. BinPurgePeriod, DefaultValidity and UploadFileSizeLimit are
 * not passed.
 */
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia.Data.Extensions
{
    public static class PurchaseInfoExtensions
    {
        public static PurchaseInfoModel ToPurchaseInfoModel(this PurchaseInfo2 purchaseInfo)
        {
            return new PurchaseInfoModel(purchaseInfo.Status, purchaseInfo.PlanName, purchaseInfo.Expires, purchaseInfo.Features, purchaseInfo.Available, purchaseInfo.StorageSize, purchaseInfo.StorageTier, purchaseInfo.StorageTitle, purchaseInfo.ExpiringSubscriptions, purchaseInfo.ExpiredSubscriptions, purchaseInfo.SubscriptionsWithFullSlots);
        }
    }
}

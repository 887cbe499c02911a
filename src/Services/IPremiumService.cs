using OfficeSuite.MSConnect.Data;
using QuareFen.BrivoVia.Data;

namespace QuareFen.BrivoVia.Services;

/// <summary>
/// The host's premium state; BrivoViaService tells it the cached purchases on every reload.
/// </summary>
public interface IPremiumService
{
    bool IsPremium { get; }

    void Update(PurchaseInfoModel purchase, PurchaseInfoModel activationKeyPurchase, bool isSignedIn, SubscriptionData[] subscriptions, bool updateSettings);
}

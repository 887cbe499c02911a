/*
 * Contract for a service that exposes a User through IUserProvider, the IMSConnect and IMSEvents
 * APIs, and purchase-derived limits such as BinPurgePeriod and MaxAccounts. It raises events for
 * user-info changes, for sign-in and sign-out (ordinary and single-sign), for purchase refreshes
 * and for finished initialization. Login and purchase results are handed in through
 * HandleLoginData and HandlePurchaseData.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.EventArguments;
using QuareFen.BrivoVia.Login;
using OfficeSuite.MSConnect.Contracts;
using OfficeSuite.MSConnect.Data;

namespace QuareFen.BrivoVia
{
    public interface IMSConnectService : IUserProvider
    {
        event EventHandler<UserInfoArgs> UserInfoChanged;

        event EventHandler<UserInfoArgs> SignedIn;

        event EventHandler<UserInfoArgs> SignedOut;

        event EventHandler<UserInfoArgs> SingleSignedIn;

        event EventHandler<UserInfoArgs> SingleSignedOut;

        event EventHandler PurchaseRefreshed;

        event EventHandler InitFinished;

        bool IsInitialized { get; }

        bool IsCacheLoaded { get; }

        /// <summary>
        /// A Task lets callers await cache loading instead of polling IsCacheLoaded.
        /// </summary>
        Task CacheLoaded { get; }

        IMSConnect Api { get; }

        IMSEvents EventApi { get; }

        long BinPurgePeriod { get; }

        long UploadFileSizeLimit { get; }

        DateTime LastCheckForFeatures { get; }

        ChannelProductData ChannelProduct { get; }

        int MaxAccounts { get; }

        /// <summary>
        /// The bool result carries the outcome of the sign-out attempt.
        /// </summary>
        Task<bool> TryLogout();

        Task<bool> TrySingleSignOut();

        /// <summary>
        /// Takes the library LoginKind rather than the local LoginType enum, plus separate
        /// single-sign and purchase-association flags.
        /// </summary>
        Task HandleLoginData(LoginData loginData, ExtendedFeaturesResult extendedFeatures, LoginKind loginType, bool isSingleSign, bool isPurchaseAssociated, IList<ChannelProductActivation> channelProducts);

        Task HandlePurchaseData(ExtendedFeaturesResult features, IEnumerable<ChannelProductActivation> channelProducts);

        Task LogInWithExchangeCode(string exchangeCode, string account);

        Task RefreshLogin();

        Task RefreshPurchase();

        Task SetPassword(string pass, CancellationToken ct);

        Task<string> GetExchangeCodeForWeb(CancellationToken cancellationToken);

        Task MakeAccountGDPRCompliant(CancellationToken cancellationToken);

        Task SaveProfilePicture(string profilePictureUrl);

        void AbortOperation();

        Task<string> GetExchangeCodeParameters();
    }
}

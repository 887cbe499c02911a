// Stand-in for the account-server client library (OfficeSuite.MSConnect): its API contracts, the
// data it returns and its exceptions, with the members the library uses. The working server
// stand-in that implements the contracts is AccountServer.cs.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Data.Login;

namespace OfficeSuite.MSConnect.Contracts
{
    public interface IMSConnect
    {
        Task<LoginData> SignInWithExchangeCode(string exchangeCode, string account, CancellationToken cancellationToken);
        Task<LoginData> RefreshToken(string account, string token, CancellationToken cancellationToken);
        Task Logout(string account, string token, CancellationToken cancellationToken);
        Task SetPassword(string password, string account, string token, CancellationToken cancellationToken);
        Task<string> GetExchangeCode(string account, string token, string clientId, CancellationToken cancellationToken);
        Task SaveMeta(string account, string token, Dictionary<string, string> meta, CancellationToken cancellationToken);
        Task SaveDeviceInfo(DeviceInfoPayload deviceInfo, CancellationToken cancellationToken);
        Task<ExtendedFeaturesResult> GetExtendedFeatures(string account, string token, IEnumerable<string> features, string[] activationKeys, CancellationToken cancellationToken);
        Task<ExtendedFeaturesResult> GetExtendedFeatures(IEnumerable<string> features, string[] activationKeys, CancellationToken cancellationToken);
        Task<IList<ChannelProductActivation>> GetChannelProducts(string account, string token, CancellationToken cancellationToken);
        Task<IList<ChannelProductActivation>> GetChannelProducts(CancellationToken cancellationToken);
    }

    public interface IBrivoViaAPI : IMSConnect
    {
        string Lang { get; set; }
        bool IsGDPRCompliant { get; }
    }

    public interface IMSEvents
    {
        Task LogActiveEvent(Dictionary<string, string> payload, CancellationToken cancellationToken);
    }

    public interface IMSEventApi : IMSEvents
    {
        string Lang { get; set; }
    }

    public interface IDevices
    {
        Task ReportInAppEvent(InAppEventReport report, CancellationToken cancellationToken);
    }
}

namespace OfficeSuite.MSConnect.Data
{
    /// <summary>
    /// Numbered as the library's LoginType, with LoginWithMy at exchangeCode's value.
    /// </summary>
    public enum LoginKind
    {
        email = 1,
        facebook,
        google,
        phoneNumber,
        apple,
        LoginWithMy
    }

    public enum ApiErrorCode
    {
    }

    /// <summary>
    /// Members as the library's AliasStatusType.
    /// </summary>
    public enum AliasStatus
    {
        yes,
        no,
        noButCanLogin
    }

    public class LoginData
    {
        public string AccountId { get; set; }
        public string Token { get; set; }
        public DateTime TokenExpires { get; set; }
        public bool Verified { get; set; }
        public UserProfile Profile { get; set; } = new UserProfile();
    }

    public class ProfileAlias
    {
        public string Alias { get; set; }
        public AliasStatus Status { get; set; }
    }

    public class ExtendedFeaturesResult
    {
        public FeaturesResult UserFeatures { get; set; } = new FeaturesResult();
        public Dictionary<string, FeaturesResult> Keys { get; set; } = new Dictionary<string, FeaturesResult>();
        public List<SubscriptionResult> Subscriptions { get; set; }
    }

    public class FeaturesResult
    {
        public string Status { get; set; }
        public long? Expires { get; set; }
        public string PricingPlanName { get; set; }
        public long StorageSize { get; set; }
        public string StorageTitle { get; set; }
        public int StorageTier { get; set; }
        public long BinPurgePeriod { get; set; }
        public uint? DefaultValidity { get; set; }
        public long UploadFileSizeLimit { get; set; }
        public Dictionary<string, string> Features { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, string> Available { get; set; } = new Dictionary<string, string>();
        public List<ExpiringSubscription> ExpiringSubscriptions { get; set; }
        public List<ExpiredSubscription> ExpiredSubscriptions { get; set; }
        public List<FullSlotsSubscription> SubscriptionsWithFullSlots { get; set; }
    }

    public class SubscriptionResult
    {
        public int MaxAccounts { get; set; }
        public string MasterId { get; set; }
        public string CurrentUserRole { get; set; }
        public long? ValidFrom { get; set; }
        public long? ValidTo { get; set; }
        public string Origin { get; set; }
        public string OriginId { get; set; }
        public string OriginName { get; set; }
        public long Id { get; set; }
        public LastPayment LastPaymentPayload { get; set; }
        public bool? InTrial { get; set; }
        public Dictionary<string, string> Features { get; set; }
    }

    public class LastPayment
    {
        public string CustomerEmail { get; set; }
    }

    public class Benefits
    {
        public Dictionary<string, string> Features { get; set; }
    }

    public class ExpiringSubscription
    {
        public long ExpirationTime { get; set; }
        public int NumAccounts { get; set; }
        public bool HasVariableAccounts { get; set; }
        public Benefits UserBenefitsAfterExpiration { get; set; }
        public bool InTrialPeriod { get; set; }
        public string Origin { get; set; }
        public bool EnableAutoRenewEligible { get; set; }
    }

    public class ExpiredSubscription
    {
        public long ExpirationTime { get; set; }
        public int NumAccounts { get; set; }
        public bool HasVariableAccounts { get; set; }
        public bool WasInTrialPeriod { get; set; }
        public string Origin { get; set; }
        public Benefits ExpiredBenefits { get; set; }
    }

    public class FullSlotsSubscription
    {
        public long Id { get; set; }
    }

    public class ChannelProductActivation
    {
        public string Channel { get; set; }
        public string RateProductUrl { get; set; }
        public DateTime Activated { get; set; }
    }

    public class DeviceInfoPayload
    {
        public string OS { get; set; }
        public string Form { get; set; }
        public string AppVersion { get; set; }
        public string BuildNumber { get; set; }
        public string WindowsVersion { get; set; }
        public string WindowsName { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string UserName { get; set; }
        public string ComputerName { get; set; }
        public string ClientId { get; set; }
        public string AnalyticsProperty { get; set; }
        public string InstallationId { get; set; }
        public string InstallationSource { get; set; }
        public int Timezone { get; set; }
        public int Dpi { get; set; }
        public int ScreenWidth { get; set; }
        public int ScreenHeight { get; set; }
        public bool Is64BitOS { get; set; }
    }

    public class InAppEventReport
    {
        public string Name { get; set; }
        public Dictionary<string, string> Parameters { get; set; }
    }
}

namespace OfficeSuite.MSConnect.Data.Login
{
    public class UserProfile
    {
        public string Name { get; set; }
        public string Email { get; set; }
        public bool? HasEmail { get; set; }
        public string PhoneNumber { get; set; }
        public bool? HasPhoneNumber { get; set; }
        public string ProfilePic { get; set; }
        public bool CustomProfile { get; set; }
        public string CurrentAlias { get; set; }
        public List<ProfileAlias> Aliases { get; set; } = new List<ProfileAlias>();
        public bool? HasPassword { get; set; }
        public ProfileMetadata Metadata { get; set; }
    }

    public class ProfileMetadata
    {
        public bool Gdpr { get; set; }
    }
}

namespace OfficeSuite.MSConnect.Exceptions
{
    public class MSConnectException : Exception
    {
        public MSConnectException()
        {
        }

        public MSConnectException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class ServerUnavailableException : MSConnectException
    {
        public ServerUnavailableException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }
}

namespace OfficeSuite.MSConnect.Conversions
{
    public static class UnixTimeConverter
    {
        public static DateTime FromUnixTimestamp(long unixTimestamp) => DateTimeOffset.FromUnixTimeSeconds(unixTimestamp).UtcDateTime;
    }
}

// Stand-in for the account server (sign-in and billing), which is not rebuilt: a plain in-memory
// server behind the client contracts. Every answer is computed from its own state; it answers
// unpaid (status nonexistent) unless a caller's own SetPurchase or SetActivationKey says otherwise,
// and a caller can make it unavailable or slow.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Contracts;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Data.Login;
using OfficeSuite.MSConnect.Exceptions;

namespace OfficeSuite.MSConnect.Server
{
    public sealed class AccountServer : IBrivoViaAPI, IMSEventApi, IDevices
    {
        private const string Unpaid = "nonexistent";

        private readonly object gate = new();
        private readonly Dictionary<string, Account> accounts = new();
        private readonly Dictionary<string, string> tokens = new();
        private readonly Dictionary<string, string> exchangeCodes = new();
        private readonly Dictionary<string, FeaturesResult> activationKeys = new();
        private int pendingCalls;
        private int issued;

        public string Lang { get; set; }

        public bool IsGDPRCompliant { get; set; }

        public bool IsAvailable { get; set; } = true;

        /// <summary>
        /// How long each call takes; a cancellation during it ends the call.
        /// </summary>
        public TimeSpan Latency { get; set; } = TimeSpan.Zero;

        public int PendingCalls => Volatile.Read(ref pendingCalls);

        public List<DeviceInfoPayload> DeviceInfos { get; } = new();

        public List<Dictionary<string, string>> ActiveEvents { get; } = new();

        public List<InAppEventReport> InAppEvents { get; } = new();

        public void AddAccount(string accountId, string email, string name)
        {
            lock (gate)
            {
                accounts[accountId] = new Account { Id = accountId, Email = email, Name = name };
            }
        }

        /// <summary>
        /// Issues a single-use code that signs the account in, as the web sign-in would.
        /// </summary>
        public string IssueExchangeCode(string accountId)
        {
            lock (gate)
            {
                string code = "code-" + ++issued;
                exchangeCodes[code] = Find(accountId).Id;
                return code;
            }
        }

        public void SetPurchase(string accountId, FeaturesResult features, List<SubscriptionResult> subscriptions = null)
        {
            lock (gate)
            {
                Account account = Find(accountId);
                account.Features = features;
                account.Subscriptions = subscriptions;
            }
        }

        public void SetActivationKey(string key, FeaturesResult features)
        {
            lock (gate)
            {
                activationKeys[key] = features;
            }
        }

        /// <summary>
        /// Adds a channel product activation for the account, or for the device when accountId is null.
        /// </summary>
        public void AddChannelProduct(string accountId, ChannelProductActivation product)
        {
            lock (gate)
            {
                (accountId == null ? Device : Find(accountId)).ChannelProducts.Add(product);
            }
        }

        public bool IsTokenValid(string token)
        {
            lock (gate)
            {
                return token != null && tokens.ContainsKey(token);
            }
        }

        public string PasswordOf(string accountId)
        {
            lock (gate)
            {
                return Find(accountId).Password;
            }
        }

        public Dictionary<string, string> MetaOf(string accountId)
        {
            lock (gate)
            {
                return new Dictionary<string, string>(Find(accountId).Meta);
            }
        }

        public async Task<LoginData> SignInWithExchangeCode(string exchangeCode, string account, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                if (exchangeCode == null || !exchangeCodes.Remove(exchangeCode, out string accountId) || (account != null && account != accountId))
                {
                    throw new MSConnectException("The exchange code is not valid.");
                }
                return SignIn(accounts[accountId]);
            }
        }

        public async Task<LoginData> RefreshToken(string account, string token, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Account signedIn = Authorize(account, token);
                tokens.Remove(token);
                return SignIn(signedIn);
            }
        }

        public async Task Logout(string account, string token, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Authorize(account, token);
                tokens.Remove(token);
            }
        }

        public async Task SetPassword(string password, string account, string token, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Authorize(account, token).Password = password;
            }
        }

        public async Task<string> GetExchangeCode(string account, string token, string clientId, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Authorize(account, token);
            }
            return IssueExchangeCode(account);
        }

        public async Task SaveMeta(string account, string token, Dictionary<string, string> meta, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Account signedIn = Authorize(account, token);
                foreach (KeyValuePair<string, string> entry in meta)
                {
                    signedIn.Meta[entry.Key] = entry.Value;
                }
            }
        }

        public async Task SaveDeviceInfo(DeviceInfoPayload deviceInfo, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                DeviceInfos.Add(deviceInfo);
            }
        }

        public async Task<ExtendedFeaturesResult> GetExtendedFeatures(string account, string token, IEnumerable<string> features, string[] activationKeys, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                Account signedIn = Authorize(account, token);
                return Features(signedIn.Features, signedIn.Subscriptions, activationKeys);
            }
        }

        public async Task<ExtendedFeaturesResult> GetExtendedFeatures(IEnumerable<string> features, string[] activationKeys, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                return Features(null, null, activationKeys);
            }
        }

        public async Task<IList<ChannelProductActivation>> GetChannelProducts(string account, string token, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                return Authorize(account, token).ChannelProducts.ToList();
            }
        }

        public async Task<IList<ChannelProductActivation>> GetChannelProducts(CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                return Device.ChannelProducts.ToList();
            }
        }

        public async Task LogActiveEvent(Dictionary<string, string> payload, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                ActiveEvents.Add(payload);
            }
        }

        public async Task ReportInAppEvent(InAppEventReport report, CancellationToken cancellationToken)
        {
            await Enter(cancellationToken);
            lock (gate)
            {
                InAppEvents.Add(report);
            }
        }

        private Account Device { get; } = new();

        private async Task Enter(CancellationToken cancellationToken)
        {
            if (!IsAvailable)
            {
                throw new ServerUnavailableException("The account server is unavailable.");
            }

            Interlocked.Increment(ref pendingCalls);
            try
            {
                await Task.Delay(Latency, cancellationToken);
            }
            finally
            {
                Interlocked.Decrement(ref pendingCalls);
            }
        }

        private Account Find(string accountId)
        {
            return accountId != null && accounts.TryGetValue(accountId, out Account account)
                ? account
                : throw new MSConnectException($"Unknown account '{accountId}'.");
        }

        private Account Authorize(string accountId, string token)
        {
            if (token == null || !tokens.TryGetValue(token, out string owner) || owner != accountId)
            {
                throw new MSConnectException("The token is not valid.");
            }
            return accounts[owner];
        }

        private LoginData SignIn(Account account)
        {
            string token = "token-" + ++issued;
            tokens[token] = account.Id;
            return new LoginData
            {
                AccountId = account.Id,
                Token = token,
                TokenExpires = DateTime.UtcNow.AddDays(30),
                Verified = true,
                Profile = new UserProfile
                {
                    Name = account.Name,
                    Email = account.Email,
                    HasEmail = account.Email != null,
                    CurrentAlias = account.Email,
                    Aliases = new List<ProfileAlias> { new ProfileAlias { Alias = account.Email, Status = AliasStatus.yes } },
                    HasPassword = account.Password != null,
                    Metadata = new ProfileMetadata { Gdpr = account.Meta.TryGetValue("gdpr", out string gdpr) && gdpr == "true" },
                },
            };
        }

        private ExtendedFeaturesResult Features(FeaturesResult userFeatures, List<SubscriptionResult> subscriptions, string[] keys)
        {
            return new ExtendedFeaturesResult
            {
                UserFeatures = userFeatures ?? new FeaturesResult { Status = Unpaid },
                Keys = (keys ?? Array.Empty<string>()).ToDictionary(key => key, key => activationKeys.GetValueOrDefault(key) ?? new FeaturesResult { Status = Unpaid }),
                Subscriptions = subscriptions,
            };
        }

        private sealed class Account
        {
            public string Id;
            public string Email;
            public string Name;
            public string Password;
            public FeaturesResult Features;
            public List<SubscriptionResult> Subscriptions;
            public readonly List<ChannelProductActivation> ChannelProducts = new();
            public readonly Dictionary<string, string> Meta = new();
        }
    }
}

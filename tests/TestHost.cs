/*
 * Implements every host-side interface in one class, so a single instance is passed for several
 * constructor parameters and tests inspect its public fields to see what the services did. Calls
 * to the single-sign store and device-id provider are recorded as strings or counts, the premium
 * update just stores the two purchases, and logging keeps only debug messages. Each instance gets
 * its own settings path and server, so tests do not share state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Server;
using OfficeSuite.Settings;
using QuareFen.BrivoVia.Configuration;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Services;
using QuareFen.BrivoVia.SingleSign;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

namespace QuareFen.BrivoVia.Tests;

/// <summary>
/// The host's part, as the suite's app plays it: its small services, a settings file in a fresh
/// folder and the account-server stand-in with one account.
/// </summary>
public sealed class TestHost : ILogger, ITelemetry, IDispatcher, IActivationKeyProvider, IPremiumService, IDeviceInfoLoader, ISingleSignStore, IDeviceIdProvider, IQuarefenRegistries
{
    public const string Account = "acc-1";

    /// <summary>
    /// A new GUID folder per instance; every service and sender built from this host shares this
    /// one file.
    /// </summary>
    public readonly string SettingsPath = Path.Combine(Path.GetTempPath(), "brivovia-tests", Guid.NewGuid().ToString("N"), "settings.json");
    public readonly AccountServer Server = new();
    public string ActivationKey;
    public PurchaseInfoModel Purchase;
    public PurchaseInfoModel KeyPurchase;
    public DeviceInfo2 DeviceInfo = new() { OS = "linux", MachineName = "test" };
    public readonly List<string> SingleSignCalls = new();
    public int DeviceIdsCreated;
    public bool NewInstallation = true;
    /// <summary>
    /// Concurrent because messages can arrive from background tasks while a test polls it with
    /// SpinWait.
    /// </summary>
    public readonly ConcurrentQueue<string> Debug = new();

    public TestHost()
    {
        Server.AddAccount(Account, "ann@example.test", "Ann");
    }

    public BrivoViaService CreateService(int refreshTokenMinutes = 60)
    {
        // refreshTokenMinutes goes into the config along with the single feature name storage; the
        // server object fills two of the parameters.
        return new BrivoViaService(Server, Server, this, this, this, new SharedSettingsRepository(SettingsPath), () => this, this, this,
            new MSConnectServiceConfig(refreshTokenMinutes, new[] { "storage" }), this);
    }

    public static FeaturesResult Paid(string status = "active", long? expires = 4102444800) => new() { Status = status, Expires = expires, BinPurgePeriod = 30, UploadFileSizeLimit = 1000 };

    /// <summary>
    /// A null purchase or any other status counts as not premium.
    /// </summary>
    public bool IsPremium => Purchase?.Status is PurchaseInfoStatus.active or PurchaseInfoStatus.ActiveForever or PurchaseInfoStatus.ActiveNonExpiring;

    /// <summary>
    /// Only the two purchases are kept; the signed-in flag, subscriptions and update flag are
    /// ignored.
    /// </summary>
    public void Update(PurchaseInfoModel purchase, PurchaseInfoModel activationKeyPurchase, bool isSignedIn, SubscriptionData[] subscriptions, bool updateSettings) => (Purchase, KeyPurchase) = (purchase, activationKeyPurchase);

    public bool TryGetActivationKey(out string key) => (key = ActivationKey) != null;

    /// <summary>
    /// Runs the action inline on the calling thread instead of dispatching it.
    /// </summary>
    public Task InvokeAsync(Func<Task> action) => action();

    public Task<DeviceInfo2> LoadAsync() => Task.FromResult(DeviceInfo);

    public DeviceInfo2 Load() => DeviceInfo;

    public void Save(string accountId, string token, LoginKind loginType) => SingleSignCalls.Add($"Save {accountId} {loginType}");

    public void UpdateToken(string token, string accountId, LoginKind loginType) => SingleSignCalls.Add($"UpdateToken {accountId}");

    public void MarkSignedOutDueToServerError() => SingleSignCalls.Add("MarkSignedOutDueToServerError");

    public void Clear() => SingleSignCalls.Add("Clear");

    /// <summary>
    /// Pre-increment, so the first id is device-1 and DeviceIdsCreated counts the calls.
    /// </summary>
    public string GetDeviceId() => "device-" + ++DeviceIdsCreated;

    public bool IsNewInstallation() => NewInstallation;

    public void LogDebug(string message) => Debug.Enqueue(message);
    public void LogInfo(string message) { }
    public void LogInfo(string message, Exception exception) { }
    public void LogError(string message) { }
    public void LogError(Exception exception) { }
    public void LogError(string message, Exception exception) { }
    public void SendMessage(string message, SeverityLevel severityLevel) { }
    public void SendException(Exception exception) { }
    public void SendException(string message, Exception exception) { }
}

// The caller's part: the host's small services, the settings store on a file in the given folder
// and the account-server stand-in with one account; then the library's jobs, printed.
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Server;
using OfficeSuite.Settings;
using QuareFen.BrivoVia;
using QuareFen.BrivoVia.Configuration;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.DeviceIdentification;
using QuareFen.BrivoVia.InAppEvents;
using QuareFen.BrivoVia.Services;
using QuareFen.BrivoVia.SingleSign;
using QuareFen.Constants.AppInfo;
using QuareFen.Core.Contracts;
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.Telemetry;

// The first command-line argument chooses the folder. Without one, a "brivovia-example" folder
// under the temp path is used, and the settings file sits inside it.
string folder = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "brivovia-example");
var settings = new SharedSettingsRepository(Path.Combine(folder, "settings.json"));
var server = new AccountServer();
server.AddAccount("account-1", "ann@example.test", "Ann");
// One Host object serves every host role below, so all the services share its state, such as the
// Purchase that Update stores.
var host = new Host();

Console.WriteLine($"Language: {new BrivoViaLanguageProvider().GetLanguageOrDefault(CultureInfo.CurrentCulture.Name)}");
// Host is passed both as the device id provider and as the device info loader. Its GetDeviceId
// returns a new GUID on each call.
Console.WriteLine($"Device id: {new DeviceIdService(settings, host, "example", host).GetDeviceId()}");

var service = new BrivoViaService(server, server, host, host, host, settings, () => host, host, host, new MSConnectServiceConfig(60, new[] { "storage" }), host);
// Handlers are attached before the first call, so every event raised from InitAsync onward is
// printed; a handler attached later would miss earlier events. The "-" stands in for a user with
// no account.
service.UserInfoChanged += (_, e) => Console.WriteLine($"Event UserInfoChanged: {e.OldUser.Account ?? "-"} -> {e.NewUser.Account ?? "-"}");
service.SignedIn += (_, e) => Console.WriteLine($"Event SignedIn: {e.NewUser.Name} <{e.NewUser.Email}>");
service.SignedOut += (_, e) => Console.WriteLine($"Event SignedOut: {e.OldUser.Account}");
service.InitFinished += (_, _) => Console.WriteLine("Event InitFinished");
service.PurchaseRefreshed += (_, _) => Console.WriteLine("Event PurchaseRefreshed");

await service.InitAsync("en_US");
// On a fresh server the first code is "code-1". Codes are single-use: sign-in removes the code and
// issues "token-2" from the same counter.
await service.LogInWithExchangeCode(server.IssueExchangeCode("account-1"), "account-1");
Console.WriteLine($"User: {service.User.Account} {service.User.Name} signed in: {service.User.IsLogged}");
await service.RefreshPurchase();
// Host.Purchase changes only through Update, so "?." prints nothing while no purchase has been
// passed in. IsPremium is true only for status active; ActiveNonExpiring and ActiveForever give
// false here.
Console.WriteLine($"Purchase: {host.Purchase?.Status}, premium: {host.IsPremium}, max accounts: {service.MaxAccounts}, channel product: {service.ChannelProduct.Channel ?? "none"}");
Console.WriteLine($"Exchange code parameters: {await service.GetExchangeCodeParameters()}");

await new FileFirstOpenEventSender(settings, () => server, host, new MsConnectAppInfo("example"), TimeProvider.System, host, host).ReportIfFirstAsync(".docx");
Console.WriteLine($"First-open events sent: {server.InAppEvents.Count}");
Console.WriteLine($"Logged out: {await service.TryLogout()}");

class Host : ILogger, ITelemetry, IDispatcher, IActivationKeyProvider, IPremiumService, IDeviceInfoLoader, ISingleSignStore, IDeviceIdProvider, IQuarefenRegistries
{
    /// <summary>
    /// Update ignores all of its arguments except the purchase.
    /// </summary>
    public PurchaseInfoModel Purchase;
    /// <summary>
    /// Holds the account id from Save or UpdateToken, and the clearing calls set it back to null;
    /// the token and login kind are not kept.
    /// </summary>
    private string singleSign;

    public bool IsPremium => Purchase?.Status == PurchaseInfoStatus.active;
    public void Update(PurchaseInfoModel purchase, PurchaseInfoModel activationKeyPurchase, bool isSignedIn, SubscriptionData[] subscriptions, bool updateSettings) => Purchase = purchase;
    /// <summary>
    /// Always false with a null key. The assignment yields null, and null compared with null for
    /// inequality is false.
    /// </summary>
    public bool TryGetActivationKey(out string key) => (key = null) != null;
    /// <summary>
    /// Runs the action at once on the calling thread and hands back its task, instead of queuing
    /// it.
    /// </summary>
    public Task InvokeAsync(Func<Task> action) => action();
    public Task<DeviceInfo2> LoadAsync() => Task.FromResult(Load());
    /// <summary>
    /// Timezone is the standard UTC offset in minutes, without daylight saving; a zone at UTC+05:30
    /// gives 330.
    /// </summary>
    public DeviceInfo2 Load() => new() { OS = RuntimeInformation.OSDescription, MachineName = Environment.MachineName, UserName = Environment.UserName, Is64BitOS = Environment.Is64BitOperatingSystem, Timezone = (int)TimeZoneInfo.Local.BaseUtcOffset.TotalMinutes };
    public void Save(string accountId, string token, LoginKind loginType) => singleSign = accountId;
    public void UpdateToken(string token, string accountId, LoginKind loginType) => singleSign = accountId;
    public void MarkSignedOutDueToServerError() => singleSign = null;
    public void Clear() => singleSign = null;
    /// <summary>
    /// Format "N" gives 32 hex digits with no hyphens.
    /// </summary>
    public string GetDeviceId() => Guid.NewGuid().ToString("N");
    // Every run of the example counts as a new installation, so only the stored flag stops a second report.
    public bool IsNewInstallation() => true;
    /// <summary>
    /// Debug messages, info messages and telemetry are dropped; only errors reach the console.
    /// </summary>
    public void LogDebug(string message) { }
    public void LogInfo(string message) { }
    public void LogInfo(string message, Exception exception) { }
    public void LogError(string message) => Console.WriteLine("Error: " + message);
    public void LogError(Exception exception) => Console.WriteLine("Error: " + exception.Message);
    public void LogError(string message, Exception exception) => Console.WriteLine($"Error: {message} {exception.Message}");
    public void SendMessage(string message, SeverityLevel severityLevel) { }
    public void SendException(Exception exception) { }
    public void SendException(string message, Exception exception) { }
}

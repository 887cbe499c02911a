/*
 * Exercises the account service end to end against the test host's in-process server: start-up
 * refresh, sign-in and sign-out, purchase and subscription handling, token changes and
 * cancellation. Services made by host.CreateService() are expected to share the host's server,
 * stored account and purchase state, so a later service sees what an earlier one left behind.
 * Several tests use this to simulate a restart. Assertions check both the service's own state and
 * what the server recorded, such as device infos, active events, tokens and single-sign store
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Data;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Exceptions;

namespace QuareFen.BrivoVia.Tests;

public class BrivoViaServiceTests
{
    /// <summary>
    /// xUnit builds the class anew for every [Fact], so each test gets a fresh host and no server
    /// state carries over between tests.
    /// </summary>
    private readonly TestHost host = new();

    /// <summary>
    /// Loads the cached account, then signs in with a code the server issues for TestHost.Account.
    /// InitAsync is never run here, so the start-up steps for this account are still due for the
    /// next service that initializes.
    /// </summary>
    private async Task<BrivoViaService> LoggedInWithoutInit()
    {
        BrivoViaService service = host.CreateService();
        service.LoadCachedAccount("en_US");
        await service.LogInWithExchangeCode(host.Server.IssueExchangeCode(TestHost.Account), TestHost.Account);
        return service;
    }

    /// <summary>
    /// Paid user features plus optional subscriptions. A null list is the case where MaxAccounts is
    /// expected to come out as -1, the same value a sign-out leaves.
    /// </summary>
    private static ExtendedFeaturesResult Features(List<SubscriptionResult> subscriptions = null) => new() { UserFeatures = TestHost.Paid(), Subscriptions = subscriptions };

    [Fact]
    public async Task InitAsyncRefreshesTheDueTokenSendsDeviceInfoAndPings()
    {
        // The first service signs in but never starts up, so its token is still the old one when
        // the second service runs InitAsync.
        string oldToken = (await LoggedInWithoutInit()).User.Token;
        BrivoViaService service = host.CreateService();
        bool finished = false;
        service.InitFinished += (_, _) => finished = true;

        await service.InitAsync("de_DE");

        Assert.True(finished);
        Assert.True(service.IsInitialized);
        Assert.NotEqual(oldToken, service.User.Token);
        Assert.True(host.Server.IsTokenValid(service.User.Token));
        Assert.Equal("de_DE", host.Server.Lang);
        // Assert.Single checks that exactly one device info was sent and returns it. One start-up
        // is expected to send it once and ping once for the signed-in account.
        Assert.Equal("test", Assert.Single(host.Server.DeviceInfos).ComputerName);
        Assert.Equal(TestHost.Account, Assert.Single(host.Server.ActiveEvents)["account_id"]);
        // The single-sign store must be told of the refreshed token for this account.
        Assert.Contains("UpdateToken " + TestHost.Account, host.SingleSignCalls);
    }

    [Fact]
    public async Task StartUpRefreshRunsEachStepOnlyWhenDue()
    {
        // A first start with nobody signed in does its steps for no account, which is why the ping
        // list later begins with a null account_id.
        await host.CreateService().InitAsync("en_US");
        string token = (await LoggedInWithoutInit()).User.Token;
        BrivoViaService second = host.CreateService();
        // The second start finds the sign-in's token due and refreshes it. It is also expected to
        // do features, device info and the ping for the account.
        await second.InitAsync("en_US");
        // A purchase set now is only seen if the third start fetches features. The assertion that
        // Purchase stays nonexistent shows that step was skipped because it was not due.
        host.Server.SetPurchase(TestHost.Account, TestHost.Paid());

        BrivoViaService third = host.CreateService();
        await third.InitAsync("en_US");

        // The token was refreshed by the second start; features, device info and the ping for this
        // account were all done a moment ago.
        Assert.NotEqual(token, second.User.Token);
        Assert.Equal(second.User.Token, third.User.Token);
        Assert.Equal(PurchaseInfoStatus.nonexistent, host.Purchase.Status);
        Assert.Single(host.Server.DeviceInfos);
        // Two pings in all: null from the anonymous first start and the account's from the second.
        // The third start adds none.
        Assert.Equal(new[] { null, TestHost.Account }, host.Server.ActiveEvents.ConvertAll(e => e["account_id"]));

        // A changed device info is expected to be sent on the next start, even though the third
        // start, with unchanged info, sent nothing.
        host.DeviceInfo = new DeviceInfo2 { OS = "linux", MachineName = "renamed" };
        BrivoViaService fourth = host.CreateService();
        await fourth.InitAsync("en_US");
        Assert.Equal("renamed", host.Server.DeviceInfos[1].ComputerName);

        // A later refresh on the same service runs again and sends what changed since.
        host.DeviceInfo = new DeviceInfo2 { OS = "linux", MachineName = "again" };
        await fourth.RefreshFromServerAsync();
        Assert.Equal("again", host.Server.DeviceInfos[2].ComputerName);
    }

    [Fact]
    public async Task FailedStartUpFailsOnlyTheNextOperation()
    {
        // Without device info the start-up throws NullReferenceException. The test expects the
        // next operation, the sign-in, to fail with it once, and then later operations to work.
        host.DeviceInfo = null;
        BrivoViaService service = host.CreateService();
        await Assert.ThrowsAsync<NullReferenceException>(() => service.InitAsync("en_US"));
        string code = host.Server.IssueExchangeCode(TestHost.Account);
        await Assert.ThrowsAsync<NullReferenceException>(() => service.LogInWithExchangeCode(code, TestHost.Account));

        // The same exchange code is reused, so the failed attempt above is expected not to have
        // used it up.
        await service.LogInWithExchangeCode(code, TestHost.Account);
        host.DeviceInfo = new DeviceInfo2 { OS = "linux", MachineName = "test" };
        // Exactly one device info afterwards shows that nothing was recorded by the failed start,
        // and that this refresh sent the info now present.
        await service.RefreshFromServerAsync();

        Assert.True(service.User.IsLogged);
        Assert.Equal("test", Assert.Single(host.Server.DeviceInfos).ComputerName);
    }

    [Fact]
    public async Task ExpiredPremiumIsCheckedAtOnceAndDroppedWhenTheServerIsUnreachable()
    {
        await host.CreateService().InitAsync("en_US");
        BrivoViaService service = await LoggedInWithoutInit();
        // An Expires of 1000 lies far in the past, which is what makes this premium already
        // expired when handed to the service.
        var expired = new ExtendedFeaturesResult { UserFeatures = TestHost.Paid(expires: 1000) };
        await service.HandlePurchaseData(expired, null);
        host.Server.SetPurchase(TestHost.Account, TestHost.Paid());

        // The next start is expected to recheck the expired premium at once and take the server's
        // new purchase instead, which is read back through its expiry year.
        await host.CreateService().InitAsync("en_US");

        Assert.Equal(2100, host.Purchase.Expires.Year);

        await service.HandlePurchaseData(expired, null);
        // With the server unreachable the expired premium cannot be confirmed, and the test
        // expects it to be dropped to nonexistent rather than kept.
        host.Server.IsAvailable = false;
        await host.CreateService().InitAsync("en_US");

        Assert.Equal(PurchaseInfoStatus.nonexistent, host.Purchase.Status);
    }

    [Fact]
    public async Task RefusedTokenRefreshSignsOutAndMarksTheSingleSignStore()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        // Stores a token the server never issued, so the refresh on the next start is refused.
        await service.HandleLoginData(new LoginData { AccountId = TestHost.Account, Token = "unknown" }, Features(), LoginKind.email, false, false, null);
        BrivoViaService restarted = host.CreateService();
        bool signedOut = false;
        restarted.SignedOut += (_, _) => signedOut = true;
        // Loading the cached account before InitAsync makes the restarted service begin signed in
        // with the refused token. The sign-out must then come from the failed refresh.
        restarted.LoadCachedAccount("en_US");

        await restarted.InitAsync("en_US");

        Assert.True(signedOut);
        Assert.False(restarted.User.IsLogged);
        Assert.Contains("MarkSignedOutDueToServerError", host.SingleSignCalls);
    }

    [Fact]
    public async Task HandleLoginDataTakesTheLoginAndAMissingTokenSignsOut()
    {
        BrivoViaService service = host.CreateService();
        service.LoadCachedAccount("en_US");
        var events = new List<string>();
        service.SignedIn += (_, _) => events.Add("SignedIn");
        service.SingleSignedIn += (_, _) => events.Add("SingleSignedIn");
        service.SignedOut += (_, _) => events.Add("SignedOut");
        // The list is out of date order: the expected pick is "new", which has the latest
        // Activated, not the first or last entry.
        var products = new List<ChannelProductActivation>
        {
            new() { Channel = "old", Activated = new DateTime(2025, 1, 1) },
            new() { Channel = "new", RateProductUrl = "rate", Activated = new DateTime(2026, 1, 1) },
            new() { Channel = "older", Activated = new DateTime(2024, 1, 1) },
        };

        // With both flags true this counts as a single-sign sign-in and raises only
        // SingleSignedIn. LoginWithMy is expected to map to LoginType.exchangeCode. MaxAccounts 4
        // comes from the one subscription, which has no ValidTo.
        await service.HandleLoginData(new LoginData { AccountId = "a1", Token = "t1" }, Features(new() { new() { MaxAccounts = 4 } }), LoginKind.LoginWithMy, true, true, products);

        Assert.Equal("a1", service.User.Account);
        Assert.True(service.User.IsSingleSign);
        Assert.Equal(LoginType.exchangeCode, service.User.LoginType);
        Assert.Equal(PurchaseInfoStatus.active, host.Purchase.Status);
        Assert.Equal(4, service.MaxAccounts);
        Assert.Equal("new", service.ChannelProduct.Channel);

        // A plain email sign-in raises SignedIn. The next LoginData carries no Token, so it is
        // expected to sign out and reset MaxAccounts to -1.
        await service.HandleLoginData(new LoginData { AccountId = "a2", Token = "t2" }, Features(), LoginKind.email, false, false, null);
        await service.HandleLoginData(new LoginData { AccountId = "a2" }, Features(), LoginKind.email, false, false, null);

        Assert.Equal(new[] { "SingleSignedIn", "SignedIn", "SignedOut" }, events);
        Assert.False(service.User.IsLogged);
        Assert.Equal(-1, service.MaxAccounts);
    }

    [Fact]
    public async Task MaxAccountsPrefersAnOpenEndedThenTheLastEndingSubscription()
    {
        BrivoViaService service = host.CreateService();
        service.LoadCachedAccount("en_US");
        // Turns (max, validTo) pairs into subscriptions and returns the MaxAccounts the service
        // derives from them. No pairs passes a null list rather than an empty one.
        async Task<int> MaxAccounts(params (int Max, long? ValidTo)[] subscriptions)
        {
            var results = new List<SubscriptionResult>();
            foreach (var (max, validTo) in subscriptions)
            {
                results.Add(new SubscriptionResult { MaxAccounts = max, ValidTo = validTo });
            }
            await service.HandlePurchaseData(Features(subscriptions.Length == 0 ? null : results), null);
            return service.MaxAccounts;
        }

        Assert.Equal(3, await MaxAccounts((1, null), (5, 100), (3, 200)));
        Assert.Equal(5, await MaxAccounts((3, 200), (5, null)));
        Assert.Equal(1, await MaxAccounts((1, 100), (0, null)));
        // With a null subscription list there is nothing to choose from, so -1 is expected.
        Assert.Equal(-1, await MaxAccounts());
    }

    [Fact]
    public async Task LogInWithExchangeCodeSignsInRefreshesThePurchaseAndSavesSingleSign()
    {
        // The purchase exists before the anonymous start, so only the sign-in's own purchase
        // refresh can make it active for this account.
        host.Server.SetPurchase(TestHost.Account, TestHost.Paid());
        BrivoViaService service = host.CreateService();
        await service.InitAsync("en_US");
        bool signedIn = false;
        service.SignedIn += (_, _) => signedIn = true;

        await service.LogInWithExchangeCode(host.Server.IssueExchangeCode(TestHost.Account), TestHost.Account);

        Assert.True(signedIn);
        Assert.Equal("Ann", service.User.Name);
        Assert.True(host.Server.IsTokenValid(service.User.Token));
        Assert.Equal(PurchaseInfoStatus.active, host.Purchase.Status);
        // The single-sign store is expected to record the account with LoginWithMy, the kind an
        // exchange-code sign-in maps to.
        Assert.Contains($"Save {TestHost.Account} LoginWithMy", host.SingleSignCalls);
    }

    [Fact]
    public async Task TryLogoutEndsTheTokenAndClearsTheSingleSignStore()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        string token = service.User.Token;
        bool signedOut = false;
        service.SignedOut += (_, _) => signedOut = true;

        // The result is true here, where the server could end the token. With the server
        // unreachable the same call returns false but still signs out locally.
        Assert.True(await service.TryLogout());

        Assert.True(signedOut);
        Assert.False(service.User.IsLogged);
        Assert.False(host.Server.IsTokenValid(token));
        Assert.Contains("Clear", host.SingleSignCalls);
    }

    [Fact]
    public async Task TrySingleSignOutKeepsTheSingleSignStore()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        string token = service.User.Token;
        bool singleSignedOut = false;
        service.SingleSignedOut += (_, _) => singleSignedOut = true;

        // Single sign-out ends the token just as logout does, but no Clear call may reach the
        // single-sign store.
        Assert.True(await service.TrySingleSignOut());

        Assert.True(singleSignedOut);
        Assert.False(host.Server.IsTokenValid(token));
        Assert.DoesNotContain("Clear", host.SingleSignCalls);
    }

    [Fact]
    public async Task LogoutWithAnUnreachableServerStillSignsOutLocally()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        host.Server.IsAvailable = false;

        Assert.False(await service.TryLogout());
        Assert.False(service.User.IsLogged);
    }

    [Fact]
    public async Task SetPasswordReachesTheServerAndTakesANewToken()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        string token = service.User.Token;

        // Setting the password is expected to replace the token. RefreshLogin afterwards replaces
        // it again with one the server still accepts.
        await service.SetPassword("secret", CancellationToken.None);

        Assert.Equal("secret", host.Server.PasswordOf(TestHost.Account));
        Assert.NotEqual(token, service.User.Token);
        Assert.True(service.User.HasPassword);

        string beforeRefresh = service.User.Token;
        await service.RefreshLogin();
        Assert.NotEqual(beforeRefresh, service.User.Token);
        Assert.True(host.Server.IsTokenValid(service.User.Token));
    }

    [Fact]
    public async Task RefreshPurchaseFollowsTheServerWithAndWithoutAnActivationKey()
    {
        BrivoViaService service = host.CreateService();
        service.LoadCachedAccount("en_US");
        int refreshed = 0;
        service.PurchaseRefreshed += (_, _) => refreshed++;
        // With an activation key and nobody signed in, the key's features are expected in
        // KeyPurchase, while the user's Purchase stays nonexistent.
        host.ActivationKey = "KEY";
        // ActiveForever with no expiry is expected to show as DateTime.MaxValue.
        host.Server.SetActivationKey("KEY", TestHost.Paid("ActiveForever", null));
        // A channel product registered under a null account is the one the anonymous refresh is
        // expected to report.
        host.Server.AddChannelProduct(null, new ChannelProductActivation { Channel = "oem" });

        await service.RefreshPurchase();

        Assert.Equal(PurchaseInfoStatus.nonexistent, host.Purchase.Status);
        Assert.Equal(DateTime.MaxValue, host.KeyPurchase.Expires);
        Assert.Equal("oem", service.ChannelProduct.Channel);

        await service.LogInWithExchangeCode(host.Server.IssueExchangeCode(TestHost.Account), TestHost.Account);
        // After the sign-in the account has its own purchase with one subscription, and the key is
        // gone. The next refresh should fill Purchase, empty KeyPurchase and reset ChannelProduct
        // to a default ChannelProductData.
        host.Server.SetPurchase(TestHost.Account, TestHost.Paid(), new() { new() { MaxAccounts = 6 } });
        host.ActivationKey = null;

        await service.RefreshPurchase();

        Assert.Equal(PurchaseInfoStatus.active, host.Purchase.Status);
        Assert.Equal(PurchaseInfoStatus.nonexistent, host.KeyPurchase.Status);
        Assert.Equal(30, service.BinPurgePeriod);
        Assert.Equal(1000, service.UploadFileSizeLimit);
        Assert.Equal(6, service.MaxAccounts);
        Assert.Equal(new ChannelProductData(), service.ChannelProduct);
        // Three refresh events: one for each RefreshPurchase call, plus one from the sign-in
        // between them, which also refreshes the purchase.
        Assert.Equal(3, refreshed);
    }

    [Fact]
    public async Task ExchangeCodeParametersCarryACodeThatSignsTheAccountIn()
    {
        BrivoViaService service = await LoggedInWithoutInit();

        string parameters = await service.GetExchangeCodeParameters();

        Assert.StartsWith("xchange=", parameters);
        Assert.EndsWith("&aid=" + TestHost.Account, parameters);
        // Cuts the code from between "xchange=" and the first '&': "xchange=abc&aid=X" gives
        // "abc". Redeeming it directly at the server shows it signs in the same account.
        string code = parameters["xchange=".Length..parameters.IndexOf('&')];
        Assert.Equal(TestHost.Account, (await host.Server.SignInWithExchangeCode(code, TestHost.Account, default)).AccountId);
    }

    [Fact]
    public async Task ProfilePictureAndGdprComplianceAreStored()
    {
        BrivoViaService service = await LoggedInWithoutInit();
        // The server's compliance flag is set first. The test then expects the stored gdpr meta
        // "true" and the flag on the reloaded user.
        host.Server.IsGDPRCompliant = true;

        await service.SaveProfilePicture("https://pictures.example.test/ann.png");
        await service.MakeAccountGDPRCompliant(CancellationToken.None);

        // A new service that only loads the cached account shows that both the picture and the
        // compliance flag were saved, not just held in memory.
        BrivoViaService restarted = host.CreateService();
        restarted.LoadCachedAccount("en_US");
        Assert.Equal("https://pictures.example.test/ann.png", restarted.User.ProfileImageUrl);
        Assert.True(restarted.User.IsGDPRCompliant);
        Assert.Equal("true", host.Server.MetaOf(TestHost.Account)["gdpr"]);
    }

    [Fact]
    public async Task AbortOperationCancelsTheRunningCall()
    {
        BrivoViaService service = host.CreateService();
        service.LoadCachedAccount("en_US");
        // A one-minute latency keeps the server call pending, so the abort lands while the call is
        // still running.
        host.Server.Latency = TimeSpan.FromMinutes(1);

        Task refresh = service.RefreshPurchase();
        // Waits up to 10000 ms until the server reports the call as pending, so the abort is not
        // issued before the call has begun. The Assert fails if the wait times out.
        Assert.True(SpinWait.SpinUntil(() => host.Server.PendingCalls > 0, 10000));
        service.AbortOperation();

        // The aborted call is expected to fail with the service's own MSConnectCanceled.
        await Assert.ThrowsAsync<MSConnectCanceled>(() => refresh);
    }
}

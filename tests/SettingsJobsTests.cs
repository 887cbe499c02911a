/*
 * Tests what services keep in the shared settings file: a device id made once and reused after a
 * restart, a signed-in account restored by a new service, and a login written by one service
 * reaching another service already watching the same file. Each test uses one TestHost, so every
 * service here reads and writes the same path.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Data.Login;
using OfficeSuite.Settings;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.DeviceIdentification;
using QuareFen.BrivoVia.EventArguments;

namespace QuareFen.BrivoVia.Tests;

public class SettingsJobsTests
{
    private readonly TestHost host = new();

    private static LoginData Login(string account, string token) => new()
    {
        AccountId = account,
        Token = token,
        Profile = new UserProfile { Name = "Ann", Email = "ann@example.test", CurrentAlias = "ann@example.test", Aliases = new List<ProfileAlias> { new() { Alias = "ann@example.test", Status = AliasStatus.yes } } },
    };

    /// <summary>
    /// Wraps a paid features result with the given status; that status is what the restored
    /// purchase is checked against.
    /// </summary>
    private static ExtendedFeaturesResult Features(string status) => new() { UserFeatures = TestHost.Paid(status) };

    [Fact]
    public void DeviceIdIsCreatedOnceAndKeptAcrossRestarts()
    {
        var first = new DeviceIdService(new SharedSettingsRepository(host.SettingsPath), host, "app", host);
        var restarted = new DeviceIdService(new SharedSettingsRepository(host.SettingsPath), host, "app", host);

        // The id comes from the host's counter with the app name appended; the restarted service
        // reads it back from the file, so the counter stays at one.
        Assert.Equal("device-1:app", first.GetDeviceId());
        Assert.Equal("device-1:app", restarted.GetDeviceId());
        Assert.Equal(1, host.DeviceIdsCreated);
    }

    [Fact]
    public async Task StoredAccountIsRestoredByANewService()
    {
        BrivoViaService first = host.CreateService();
        first.LoadCachedAccount("en_US");
        await first.HandleLoginData(Login("a1", "t1"), Features("active"), LoginKind.google, false, false, new List<ChannelProductActivation>());
        // Cleared so the later assertion proves the restarted service passes the stored purchase
        // to the host again.
        host.Purchase = null;

        BrivoViaService restarted = host.CreateService();
        UserInfoArgs signedIn = null;
        restarted.SignedIn += (_, args) => signedIn = args;
        restarted.LoadCachedAccount("en_US");

        Assert.Equal("a1", restarted.User.Account);
        Assert.Equal("t1", restarted.User.Token);
        Assert.Equal(LoginType.google, restarted.User.LoginType);
        Assert.True(restarted.User.IsCurrentAliasVerified);
        Assert.Same(restarted.User, signedIn.NewUser);
        Assert.Equal(PurchaseInfoStatus.active, host.Purchase.Status);
    }

    [Fact]
    public async Task LoginStoredByOneServiceReachesTheOther()
    {
        BrivoViaService storing = host.CreateService();
        BrivoViaService following = host.CreateService();
        storing.LoadCachedAccount("en_US");
        following.LoadCachedAccount("en_US");
        var events = new List<string>();
        var signedIn = new TaskCompletionSource();
        following.UserInfoChanged += (_, args) => events.Add("changed " + args.NewUser.Account);
        following.SignedIn += (_, args) =>
        {
            events.Add("signed in " + args.NewUser.Account);
            signedIn.TrySetResult();
        };

        // The follower learns of the login through the file, as another process would.
        await storing.HandleLoginData(Login("a1", "t1"), Features("nonexistent"), LoginKind.email, false, false, null);
        // The follower is notified asynchronously, so the test awaits its SignedIn handler with a
        // timeout instead of asserting at once.
        await signedIn.Task.WaitAsync(TimeSpan.FromSeconds(5));

        // UserInfoChanged must fire before SignedIn.
        Assert.Equal(new[] { "changed a1", "signed in a1" }, events);
        Assert.Equal("t1", following.User.Token);
    }
}

/*
 * Tests that a file-type event is sent to the server only for the first opened file of a new
 * installation, with the sent flag kept in the settings file so later senders over the same path
 * stay quiet. Retries are driven by a fake clock: a test waits for the sender's debug message
 * about reporting again, then advances time until the pending task finishes. A named cross-process
 * mutex built from the per-instance app id lets one test hold the lock as another process would.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Time.Testing;
using MSAppNS.SingleSign;
using OfficeSuite.Settings;
using QuareFen.BrivoVia.InAppEvents;
using QuareFen.Constants.AppInfo;
using QuareFen.Core;

namespace QuareFen.BrivoVia.Tests;

public class FileFirstOpenEventSenderTests
{
    private readonly TestHost host = new();
    private readonly FakeTimeProvider time = new();
    /// <summary>
    /// A fresh id per test instance gives every test instance its own mutex name.
    /// </summary>
    private readonly MsConnectAppInfo appInfo = new("app-" + Guid.NewGuid().ToString("N"));

    private FileFirstOpenEventSender CreateSender() =>
        new(new SharedSettingsRepository(host.SettingsPath), () => host.Server, host, appInfo, time, host, host);

    private async Task RetryUntilDone(Task report)
    {
        Assert.True(SpinWait.SpinUntil(() => host.Debug.Any(m => m.Contains("reported again")), 10000));
        // At most 200 steps of 10 minutes each; the short real delay lets timer continuations run
        // before the next advance.
        for (int i = 0; i < 200 && !report.IsCompleted; i++)
        {
            time.Advance(TimeSpan.FromMinutes(10));
            await Task.Delay(10);
        }
        await report;
    }

    [Fact]
    public async Task FirstFileOpenIsReportedOnce()
    {
        FileFirstOpenEventSender sender = CreateSender();

        await sender.ReportIfFirstAsync(".DOCX");
        await sender.ReportIfFirstAsync(".pdf");
        // A new sender over the same settings file must also skip, so the flag has to persist in
        // the file.
        await CreateSender().ReportIfFirstAsync(".pdf");

        var report = Assert.Single(host.Server.InAppEvents);
        Assert.Equal(InAppEventNames.FileFirstOpen, report.Name);
        Assert.Equal("docx", report.Parameters[InAppEventParameterNames.FileType]);
    }

    [Fact]
    public async Task ReportIsRetriedAfterTheBackoffWhileTheServerIsUnavailable()
    {
        host.Server.IsAvailable = false;
        Task report = CreateSender().ReportIfFirstAsync("xlsx");
        Assert.True(SpinWait.SpinUntil(() => host.Debug.Any(m => m.Contains("reported again")), 10000));
        host.Server.IsAvailable = true;

        Assert.Empty(host.Server.InAppEvents);
        await RetryUntilDone(report);

        Assert.Equal("xlsx", Assert.Single(host.Server.InAppEvents).Parameters["file_type"]);
    }

    [Fact]
    public async Task ReportWaitsWhileAnotherProcessIsReporting()
    {
        Task report;
        using (new CrossProcessSynchronizationMutex(new SynchronizationPrimitivesNames(appInfo.AppId).FileFirstOpenMutexName))
        {
            report = CreateSender().ReportIfFirstAsync("pptx");
            Assert.True(SpinWait.SpinUntil(() => host.Debug.Any(m => m.Contains("Another process")), 10000));
        }

        await RetryUntilDone(report);

        Assert.Single(host.Server.InAppEvents);
    }

    [Fact]
    public async Task ExistingInstallationReportsNothing()
    {
        host.NewInstallation = false;

        await CreateSender().ReportIfFirstAsync("docx");

        Assert.Empty(host.Server.InAppEvents);
    }
}

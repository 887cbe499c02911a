using QuareFen.Constants.AppInfo;
using QuareFen.Core;
using QuareFen.Core.Contracts.Interfaces;
using QuareFen.FaultHandling;
using QuareFen.Telemetry;
using OfficeSuite.MSConnect.Contracts;
using OfficeSuite.MSConnect.Data;
using OfficeSuite.MSConnect.Exceptions;
using OfficeSuite.Settings;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MSAppNS.SingleSign;

namespace QuareFen.BrivoVia.InAppEvents;

public sealed class FileFirstOpenEventSender : IFileFirstOpenEventSender
{
    /// <summary>
    /// Retry delays are jittered between these bounds, so concurrent processes do not retry in
    /// lockstep.
    /// </summary>
    private static readonly TimeSpan MinRetryDelay = TimeSpan.FromSeconds(30);
    private static readonly TimeSpan MaxRetryDelay = TimeSpan.FromMinutes(10);

    private readonly ISharedSettingsRepository settings;
    private readonly Lazy<IDevices> devices;
    private readonly IQuarefenRegistries registries;
    private readonly MsConnectAppInfo appInfo;
    private readonly TimeProvider timeProvider;
    private readonly ILogger logger;
    private readonly ITelemetry telemetry;

    // Set once the backend acknowledges the event, or once the registry shows it is no longer
    // a new installation. Once set, ReportIfFirstAsync returns without any further work.
    private volatile bool settled;

    /// <summary>
    /// 1 while a report loop is running in this process, 0 otherwise; guards against starting a
    /// second loop.
    /// </summary>
    private int reporting;
    /// <summary>
    /// Flips to 1 the first time a failure is sent to telemetry and is never reset.
    /// </summary>
    private int failureSentToTelemetry;

    public FileFirstOpenEventSender(
        ISharedSettingsRepository settings,
        Func<IDevices> devices,
        IQuarefenRegistries registries,
        MsConnectAppInfo appInfo,
        TimeProvider timeProvider,
        ILogger logger,
        ITelemetry telemetry)
    {
        this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
        ArgumentNullException.ThrowIfNull(devices);
        // Lazy so the devices dependency is only created when a report actually has to be sent.
        this.devices = new Lazy<IDevices>(devices);
        this.registries = registries ?? throw new ArgumentNullException(nameof(registries));
        this.appInfo = appInfo ?? throw new ArgumentNullException(nameof(appInfo));
        this.timeProvider = timeProvider ?? throw new ArgumentNullException(nameof(timeProvider));
        this.logger = logger ?? throw new ArgumentNullException(nameof(logger));
        this.telemetry = telemetry ?? throw new ArgumentNullException(nameof(telemetry));
    }

    /// <summary>
    /// Returns immediately when the event is settled or a report is already running; callers never
    /// wait for the network.
    /// </summary>
    public Task ReportIfFirstAsync(string fileType)
    {
        // Cheap per-file path; the settings file is not read once the event is settled.
        if (settled || Interlocked.CompareExchange(ref reporting, 1, 0) != 0)
        {
            return Task.CompletedTask;
        }

        // The report is built on the caller's thread so a bad file type fails before the
        // background task starts.
        InAppEventReport report = CreateReport(fileType);
        return Task.Run(() => ReportAsync(report));
    }

    private static InAppEventReport CreateReport(string fileType)
    {
        // ".DOCX", "docx" and "Docx" all become "docx"; null or "." yields no parameters at all.
        string normalized = fileType?.TrimStart('.').ToLowerInvariant();
        return new InAppEventReport
        {
            Name = InAppEventNames.FileFirstOpen,
            Parameters = string.IsNullOrEmpty(normalized) ? null : new Dictionary<string, string> { [InAppEventParameterNames.FileType] = normalized },
        };
    }

    private async Task ReportAsync(InAppEventReport report)
    {
        try
        {
            // Existing installations never report the event; settling here stops every later call
            // from doing work.
            if (!registries.IsNewInstallation())
            {
                settled = true;
                return;
            }

            // Tries to report the first file open event until it is acknowledged.
            using IEnumerator<TimeSpan> delays = Backoff.AwsDecorrelatedJitterBackoff(
                MinRetryDelay, MaxRetryDelay, int.MaxValue, null, false).GetEnumerator();

            while (!await AttemptAsync(report))
            {
                // The sequence is effectively unbounded (int.MaxValue attempts), so MoveNext keeps
                // yielding a delay.
                delays.MoveNext();

                logger.LogDebug($"The first file open is reported again in {delays.Current}.");
                // Delaying through the TimeProvider lets tests advance time instead of waiting up
                // to ten minutes.
                await Task.Delay(delays.Current, timeProvider);
            }
        }
        catch (Exception exception)
        {
            logger.LogError("Reporting the first file open failed.", exception);

            // The failure is sent to telemetry only once per process.
            if (Interlocked.Exchange(ref failureSentToTelemetry, 1) == 0)
            {
                telemetry.SendException(exception);
            }
        }
        finally
        {
            // Released in finally so a later file open can start a new loop after a failure or an
            // early return.
            Volatile.Write(ref reporting, 0);
        }
    }

    // One report attempt; returns false when it has to be retried later.
    private async Task<bool> AttemptAsync(InAppEventReport report)
    {
        // Only one process may report the event at a time.
        string mutexName = new SynchronizationPrimitivesNames(appInfo.AppId).FileFirstOpenMutexName;
        using CrossProcessSynchronizationMutex mutex = new(mutexName);

        // Another process is reporting the event right now; try again later.
        if (!mutex.CreatedNew)
        {
            // Logged at debug level because this is the normal outcome when several processes open
            // files together.
            logger.LogDebug("Another process is reporting the first file open.");
            return false;
        }

        // Maybe another process already completed the report.
        if (IsReported())
        {
            return true;
        }

        try
        {
            // The flag is persisted only after the backend call returns; if the write fails, the
            // next attempt reports again.
            await devices.Value.ReportInAppEvent(report, CancellationToken.None);
            settings.ReadWriteAtomic(s => s.IsFileFirstOpenReported = true);
            settled = true;
            return true;
        }
        catch (ServerUnavailableException exception)
        {
            // Only an unreachable server is retried; any other exception ends the loop and is
            // logged by ReportAsync.
            logger.LogDebug(
                $"MS Connect could not be reached to report the first file open: {exception.InnerException?.Message ?? exception.Message}");
            return false;
        }
    }

    // Reads the persisted flag and remembers it, so the per-file check stops touching the disk.
    private bool IsReported()
    {
        bool stored = false;
        settings.ReadWriteAtomic(s => stored = s.IsFileFirstOpenReported);
        settled |= stored;
        return stored;
    }
}

/*
 * Provides a per-app device id made of a shared device id, a colon and the app id. The shared id
 * is read from the shared settings in one read-write step. The provider generates the id and the
 * step stores it only when the stored value is missing or empty, so later reads reuse it. The
 * value is computed once per instance, on the first GetDeviceId call.
 */
using QuareFen.Core.Contracts.DeviceIdentification;
using QuareFen.Core.Contracts.Interfaces;
using OfficeSuite.Settings;
using System;

namespace QuareFen.BrivoVia.DeviceIdentification;

public class DeviceIdService : IDeviceIdService
{
    private readonly ISharedSettingsRepository sharedSettingsRepository;
    private readonly IDeviceIdProvider deviceIdProvider;
    private readonly string appId;
    private readonly ILogger logger;
    private readonly Lazy<string> deviceId;

    public DeviceIdService(ISharedSettingsRepository sharedSettingsRepository, IDeviceIdProvider deviceIdProvider, string appId, ILogger logger)
    {
        this.sharedSettingsRepository = sharedSettingsRepository;
        this.deviceIdProvider = deviceIdProvider;
        this.appId = appId;
        this.logger = logger;
        // Lazy's default mode runs GetDeviceIdCore once even if several threads call GetDeviceId
        // together.
        deviceId = new Lazy<string>(GetDeviceIdCore);
    }

    public string GetDeviceId()
    {
        return deviceId.Value;
    }

    private string GetDeviceIdCore()
    {
        string deviceId = null;

        sharedSettingsRepository.ReadWriteAtomic((deviceIdData) =>
        {
            if (string.IsNullOrEmpty(deviceIdData.DeviceId))
            {
                deviceIdData.DeviceId = deviceIdProvider.GetDeviceId();
                logger.LogInfo("Generated new device id.");
            }

            deviceId = deviceIdData.DeviceId;
        });

        // For a stored id "abc" and appId "editor" this returns "abc:editor".
        return deviceId + ":" + appId;
    }
}

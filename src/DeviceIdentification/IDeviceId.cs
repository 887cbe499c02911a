/*
 * Settings contract with one read-write DeviceId string and a declared default value.
 */
using System.ComponentModel;
using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.BrivoVia.DeviceIdentification
{
    [GenerateSettingsRepositoryExtensionMethods("IDeviceId")]
    public interface IDeviceId : ISettings
    {
        [DefaultValue("")] string DeviceId { get; set; }
    }
}

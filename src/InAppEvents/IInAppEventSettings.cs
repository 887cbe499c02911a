/*
 * Settings contract, named InAppEvents, holding one flag: IsFileFirstOpenReported.
 */
using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.BrivoVia.InAppEvents
{
    [GenerateSettingsRepositoryExtensionMethods("InAppEvents")]
    public interface IInAppEventSettings : ISettings
    {
        bool IsFileFirstOpenReported { get; set; }
    }
}

/*
 * Settings contract whose string Data is stored under key Data2. The obsolete byte-array property
 * keeps key Data, so the two never share a key.
 */
using System;
using QuareFen.Configuration.LocalStorageSettings;

namespace QuareFen.BrivoVia
{
    [GenerateSettingsRepositoryExtensionMethods("IMSConnectSettings")]
    public interface IMSConnectSettings : ISettings
    {
        [KeyName("Data")]
        [Obsolete("This property is obsoleted, use Data")]
        byte[] ObsoleteData { get; set; }

        [KeyName("Data2")]
        string Data { get; set; }

        [Obsolete("This property is obsoleted!")]
        bool IsPremiumExpired { get; set; }
    }
}

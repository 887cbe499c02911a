/*
 * Keeps BrivoViaCachedData2 as a JSON string in the Data property of the shared IMSConnectSettings
 * entry. Each read of Data deserializes a fresh copy, so edits to that copy are never saved.
 * ReadWriteAtomic instead deserializes inside the repository's atomic callback and lets the caller
 * edit the copy. It writes JSON back only when the caller returns true and the text has changed.
 * The constructor subscribes to settings notifications and raises DataChanged only when the Data
 * property is among those changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.BrivoVia.Data;
using QuareFen.BrivoVia.Serialization;
using QuareFen.Serialization;
using OfficeSuite;
using OfficeSuite.Settings;

namespace QuareFen.BrivoVia;

internal class BrivoViaConfiguration
{
    private readonly ISharedSettingsRepository officeSuiteSettingsRepository;

    public BrivoViaConfiguration(ISharedSettingsRepository officeSuiteSettingsRepository)
    {
        this.officeSuiteSettingsRepository = officeSuiteSettingsRepository;
        officeSuiteSettingsRepository.SubscribeForNotifications<IMSConnectSettings>(OnBrivoViaSettingsChanged, null);
    }

    public event EventHandler<EventArgs> DataChanged;

    public BrivoViaConfigurationData Data => ReadConfiguration(officeSuiteSettingsRepository.Read<IMSConnectSettings>());

    public void ReadWriteAtomic(Func<BrivoViaConfigurationData, bool> action)
    {
        officeSuiteSettingsRepository.ReadWriteAtomic<IMSConnectSettings>(brivoViaSettings =>
        {
            var data = ReadConfiguration(brivoViaSettings);
            // Returning false leaves the stored string as it was.
            if (!action(data))
            {
                return;
            }

            string jsonString = data.Data.SerializeToJson(JsonSourceGenerationContext.Default.BrivoViaCachedData2);

            // An identical non-empty JSON string is not reassigned, but an empty result is always
            // written.
            if (!string.IsNullOrEmpty(jsonString) && brivoViaSettings.Data == jsonString)
            {
                return;
            }

            brivoViaSettings.Data = jsonString;
        });
    }

    private BrivoViaConfigurationData ReadConfiguration(IMSConnectSettings brivoViaSettings)
    {
        var data = new BrivoViaConfigurationData();
        // A null or empty stored string gives a new default object instead of an attempt to
        // deserialize it.
        data.Data = string.IsNullOrEmpty(brivoViaSettings.Data) ? new() : brivoViaSettings.Data.DeserializeFromJson(JsonSourceGenerationContext.Default.BrivoViaCachedData2);

        return data;
    }

    private void OnBrivoViaSettingsChanged(IEnumerable<string> propertiesChanged)
    {
        if (propertiesChanged.Any(p => p == nameof(IMSConnectSettings.Data)))
        {
            DataChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

internal class BrivoViaConfigurationData
{
    public BrivoViaCachedData2 Data { get; set; }
}

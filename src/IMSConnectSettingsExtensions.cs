/*
 * Reads, writes and watches the three stored values of one settings category through a repository.
 * Read and ReadWriteAtomic pass the one shared factory, so the repository builds an
 * IMSConnectSettingsImpl, which is then cast to the requested T. The nested class maps each
 * property to its stored key and back again. The key names differ from the property names: Data is
 * stored under "Data2" and ObsoleteData under "Data". SubscribeForNotifications turns changed key
 * names back into property names before calling back.
 */
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace QuareFen.BrivoVia;

/// <summary>
/// Typed access to the "IMSConnectSettings" settings category, all going through one shared factory.
/// </summary>
public static class IMSConnectSettingsExtensions
{
    static ISettingsFactory<IMSConnectSettings> settingsFactory = new IMSConnectSettingsFactory();

    class IMSConnectSettingsFactory : ISettingsFactory<IMSConnectSettings>
    {
        public IMSConnectSettings CreateSettings() => new IMSConnectSettingsImpl();
    }

    public static T Read<T>(this ISettingsRepository repository)
        where T : class, IMSConnectSettings
    {
        // The "as" cast gives null rather than throwing when the built settings are not a T.
        return repository.Load(settingsFactory) as T;
    }

    public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository,
        Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null
        )
        where T : class, IMSConnectSettings
    {
        return repository.SubscribeForValueChanges(IMSConnectSettingsImpl.CategoryName, changedKeyNames =>
        {
            // Filters before mapping, because GetPropertyName throws on an undeclared key. For
            // example, changed keys ["Data2", "Other"] become ["Data"].
            var declaredAndChangedPropertyNames = changedKeyNames.Where(IMSConnectSettingsImpl.DeclaresKey).Select(IMSConnectSettingsImpl.GetPropertyName).ToList();
            // The callback is skipped when none of the changed keys belong to this category.
            if (declaredAndChangedPropertyNames.Count > 0)
            {
                action(declaredAndChangedPropertyNames);
            }

        }, observeOnSynchronizationContext);
    }

    public static void ReadWriteAtomic<T>(this ISettingsRepository repository, Action<T> action)
        where T : class, IMSConnectSettings
    {
        // The action receives the settings cast with "as", so it gets null when they are not a T.
        repository.LoadAndStoreAtomic(settings => action(settings as T), settingsFactory);
    }

    class IMSConnectSettingsImpl : Settings, IMSConnectSettings
    {
        public const string CategoryName = "IMSConnectSettings";

        /// <summary>
        /// This map is empty, so every property falls back to default(T): null for ObsoleteData and
        /// Data, and false for IsPremiumExpired.
        /// </summary>
        static readonly Dictionary<string, object> defaultValues = new Dictionary<string, object> {};

        /// <summary>
        /// This map and propertyNameToKey must stay in step. A new property needs an entry in both,
        /// or lookups by key or by property will throw.
        /// </summary>
        static readonly Dictionary<string, string> keyNameToPropertyName = new() {
            {"Data", nameof(IMSConnectSettings.ObsoleteData)},
            {"Data2", nameof(IMSConnectSettings.Data)},
            {"IsPremiumExpired", nameof(IMSConnectSettings.IsPremiumExpired)},
        };

        static readonly Dictionary<string, Key> propertyNameToKey = new() {
            {nameof(IMSConnectSettings.ObsoleteData), CreateNewKey("Data")},
            {nameof(IMSConnectSettings.Data), CreateNewKey("Data2")},
            {nameof(IMSConnectSettings.IsPremiumExpired), CreateNewKey("IsPremiumExpired")},
        };

        public byte[] ObsoleteData
        {
            get => GetProperty<byte[]>(nameof(ObsoleteData));
            set => SetProperty<byte[]>(value, nameof(ObsoleteData));
        }

        public string Data
        {
            get => GetProperty<string>(nameof(Data));
            set => SetProperty<string>(value, nameof(Data));
        }

        public bool IsPremiumExpired
        {
            get => GetProperty<bool>(nameof(IsPremiumExpired));
            set => SetProperty<bool>(value, nameof(IsPremiumExpired));
        }

        protected override T GetDefaultValue<T>(string propertyName)
        {
            // The (T) cast would throw if a registered default's type did not match the property's
            // type.
            return (defaultValues.TryGetValue(propertyName, out object value)) ? (T)value : default;
        }

        protected override IReadOnlyCollection<Key> GetKeys() => propertyNameToKey.Values;

        public static bool DeclaresKey(string keyName) => keyNameToPropertyName.ContainsKey(keyName);

        /// <summary>
        /// Throws KeyNotFoundException for an undeclared key, so callers must check DeclaresKey
        /// first.
        /// </summary>
        public static string GetPropertyName(string keyName) => keyNameToPropertyName[keyName];

        protected override Key GetKey(string propertyName) => propertyNameToKey[propertyName];

        /// <summary>
        /// Every key carries the category name together with its own name.
        /// </summary>
        static Key CreateNewKey(string name) => new(name, CategoryName);
    }
}

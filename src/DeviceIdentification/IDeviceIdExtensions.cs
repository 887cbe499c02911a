/*
 * Binds the IDeviceId settings interface to a settings repository. The extension methods that load
 * and store go through one shared factory, which builds the nested implementation. That
 * implementation keeps its single DeviceId property under category "IDeviceId" and key "DeviceId",
 * with an empty-string default. Change notifications arrive as key names. They are filtered to
 * keys this category declares and mapped to property names before the caller's action runs.
 */
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace QuareFen.BrivoVia.DeviceIdentification;

public static class IDeviceIdExtensions
{
    static ISettingsFactory<IDeviceId> settingsFactory = new IDeviceIdFactory();

    class IDeviceIdFactory : ISettingsFactory<IDeviceId>
    {
        public IDeviceId CreateSettings() => new IDeviceIdImpl();
    }

    public static T Read<T>(this ISettingsRepository repository) 
        where T : class, IDeviceId
    {
        // The as cast gives null instead of throwing if the loaded object is not a T.
        return repository.Load(settingsFactory) as T;
    }

    public static T Read<T>(this ISettingsRepository repository, DataLoadingMode dataLoadingMode) 
        where T : class, IDeviceId
    {
        return repository.Load(settingsFactory, dataLoadingMode) as T;
    }

    public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository,
        Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null
        )
        where T : class, IDeviceId
    {
        return repository.SubscribeForValueChanges(IDeviceIdImpl.CategoryName, changedKeyNames => 
        {
            // Undeclared keys are dropped before mapping, because GetPropertyName indexes the
            // dictionary and would throw KeyNotFoundException on an unknown key.
            var declaredAndChangedPropertyNames = changedKeyNames.Where(IDeviceIdImpl.DeclaresKey).Select(IDeviceIdImpl.GetPropertyName).ToList();
            // The action is skipped when no declared key changed, so it never receives an empty
            // list.
            if (declaredAndChangedPropertyNames.Count > 0)
            {
                action(declaredAndChangedPropertyNames);
            }

        }, observeOnSynchronizationContext);
    }

    public static void Write(this ISettingsRepository repository, IDeviceId settings)
    {
        repository.Store(settings, settingsFactory);
    }

    public static void Write(this ISettingsRepository repository, Action<IDeviceId> action, DataLoadingMode dataLoadingMode)
    {
        repository.LoadAndStore(action, settingsFactory, dataLoadingMode);
    }

    public static void Write(this ISettingsRepository repository, Action<IDeviceId> action)
    {
        repository.LoadAndStore(action, settingsFactory);
    }

    /// <summary>
    /// The only path through LoadAndStoreAtomic; the Write overloads that take an action call
    /// LoadAndStore.
    /// </summary>
    public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IDeviceId> action)
    {
        repository.LoadAndStoreAtomic(action, settingsFactory);
    }

    class IDeviceIdImpl : Settings, IDeviceId
    {
        public const string CategoryName = "IDeviceId";

        static readonly Dictionary<string, object> defaultValues = new Dictionary<string, object> {
            {"DeviceId", "" }
        };

        static readonly Dictionary<string, string> keyNameToPropertyName = new() {
            {"DeviceId", nameof(IDeviceId.DeviceId)},
        };

        /// <summary>
        /// GetKey and GetKeys read this map, so a new property needs an entry here and in
        /// keyNameToPropertyName.
        /// </summary>
        static readonly Dictionary<string, Key> propertyNameToKey = new() {
            {nameof(IDeviceId.DeviceId), CreateNewKey("DeviceId")},
        };

        public string DeviceId 
        {
            get => GetProperty<string>(nameof(DeviceId));
            set => SetProperty<string>(value, nameof(DeviceId));
        }

        protected override T GetDefaultValue<T>(string propertyName)
        {
            // Casts the listed default to T, so DeviceId reads as "" before anything is stored. A
            // property with no listed default yields default(T).
            return (defaultValues.TryGetValue(propertyName, out object value)) ? (T)value : default;
        }

        protected override IReadOnlyCollection<Key> GetKeys() => propertyNameToKey.Values;

        public static bool DeclaresKey(string keyName) => keyNameToPropertyName.ContainsKey(keyName);

        public static string GetPropertyName(string keyName) => keyNameToPropertyName[keyName];

        protected override Key GetKey(string propertyName) => propertyNameToKey[propertyName];

        static Key CreateNewKey(string name) => new(name, CategoryName);
    }
}

/*
 * Binds the IInAppEventSettings interface to a settings repository. Reads, writes and atomic
 * updates all build the nested implementation through one shared factory. The implementation
 * stores a single bool, IsFileFirstOpenReported, under the category "InAppEvents" with a key of
 * the same name. Subscriptions watch that category and translate changed key names into property
 * names. The caller's action runs only when at least one declared setting changed.
 */
using QuareFen.Configuration.LocalStorageSettings;
using QuareFen.LocalStorage;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace QuareFen.BrivoVia.InAppEvents;

public static class IInAppEventSettingsExtensions
{
    /// <summary>
    /// Every Read and Write overload passes this factory, so the repository always materializes the
    /// nested implementation.
    /// </summary>
    static ISettingsFactory<IInAppEventSettings> settingsFactory = new IInAppEventSettingsFactory();

    class IInAppEventSettingsFactory : ISettingsFactory<IInAppEventSettings>
    {
        public IInAppEventSettings CreateSettings() => new IInAppEventSettingsImpl();
    }

    public static T Read<T>(this ISettingsRepository repository) 
        where T : class, IInAppEventSettings
    {
        return repository.Load(settingsFactory) as T;
    }

    public static T Read<T>(this ISettingsRepository repository, DataLoadingMode dataLoadingMode) 
        where T : class, IInAppEventSettings
    {
        return repository.Load(settingsFactory, dataLoadingMode) as T;
    }

    public static IDisposable SubscribeForNotifications<T>(this ISettingsRepository repository,
        Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext = null
        )
        where T : class, IInAppEventSettings
    {
        return repository.SubscribeForValueChanges(IInAppEventSettingsImpl.CategoryName, changedKeyNames => 
        {
            // Unknown key names are filtered out first, since GetPropertyName would throw on them.
            // If IsFileFirstOpenReported and an undeclared key change together, the action
            // receives only "IsFileFirstOpenReported".
            var declaredAndChangedPropertyNames = changedKeyNames.Where(IInAppEventSettingsImpl.DeclaresKey).Select(IInAppEventSettingsImpl.GetPropertyName).ToList();
            // An empty list means none of the declared settings changed, and the action is not
            // called.
            if (declaredAndChangedPropertyNames.Count > 0)
            {
                action(declaredAndChangedPropertyNames);
            }

        }, observeOnSynchronizationContext);
    }

    public static void Write(this ISettingsRepository repository, IInAppEventSettings settings)
    {
        repository.Store(settings, settingsFactory);
    }

    public static void Write(this ISettingsRepository repository, Action<IInAppEventSettings> action, DataLoadingMode dataLoadingMode)
    {
        repository.LoadAndStore(action, settingsFactory, dataLoadingMode);
    }

    public static void Write(this ISettingsRepository repository, Action<IInAppEventSettings> action)
    {
        repository.LoadAndStore(action, settingsFactory);
    }

    /// <summary>
    /// Unlike the action-taking Write overloads, which call LoadAndStore, this calls
    /// LoadAndStoreAtomic.
    /// </summary>
    public static void ReadWriteAtomic(this ISettingsRepository repository, Action<IInAppEventSettings> action)
    {
        repository.LoadAndStoreAtomic(action, settingsFactory);
    }

    class IInAppEventSettingsImpl : Settings, IInAppEventSettings
    {
        public const string CategoryName = "InAppEvents";

        /// <summary>
        /// Empty, so GetDefaultValue falls back to default(T), and IsFileFirstOpenReported reads
        /// false until true is stored.
        /// </summary>
        static readonly Dictionary<string, object> defaultValues = new Dictionary<string, object> {};

        static readonly Dictionary<string, string> keyNameToPropertyName = new() {
            {"IsFileFirstOpenReported", nameof(IInAppEventSettings.IsFileFirstOpenReported)},
        };

        static readonly Dictionary<string, Key> propertyNameToKey = new() {
            {nameof(IInAppEventSettings.IsFileFirstOpenReported), CreateNewKey("IsFileFirstOpenReported")},
        };

        public bool IsFileFirstOpenReported 
        {
            get => GetProperty<bool>(nameof(IsFileFirstOpenReported));
            set => SetProperty<bool>(value, nameof(IsFileFirstOpenReported));
        }

        protected override T GetDefaultValue<T>(string propertyName)
        {
            // Unboxes with (T)value, so any default added to the dictionary must have exactly the
            // property's type or the read throws InvalidCastException.
            return (defaultValues.TryGetValue(propertyName, out object value)) ? (T)value : default;
        }

        protected override IReadOnlyCollection<Key> GetKeys() => propertyNameToKey.Values;

        public static bool DeclaresKey(string keyName) => keyNameToPropertyName.ContainsKey(keyName);

        public static string GetPropertyName(string keyName) => keyNameToPropertyName[keyName];

        protected override Key GetKey(string propertyName) => propertyNameToKey[propertyName];

        /// <summary>
        /// Every key is created with CategoryName, which is also the category that
        /// SubscribeForNotifications listens to.
        /// </summary>
        static Key CreateNewKey(string name) => new(name, CategoryName);
    }
}

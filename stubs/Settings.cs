// Stand-in for the suite's settings store (QuareFen.LocalStorage, QuareFen.Configuration
// .LocalStorageSettings, OfficeSuite.Settings): a small working store that keeps values by category
// and key in one JSON file, which several repository objects and processes can open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using QuareFen.LocalStorage;

namespace QuareFen.Configuration.LocalStorageSettings
{
    public interface ISettings
    {
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class GenerateSettingsRepositoryExtensionMethodsAttribute : Attribute
    {
        public GenerateSettingsRepositoryExtensionMethodsAttribute(string categoryName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class KeyNameAttribute : Attribute
    {
        public KeyNameAttribute(string name)
        {
        }
    }
}

namespace QuareFen.LocalStorage
{
    public enum DataLoadingMode
    {
        Default
    }

    public record Key(string Name, string Category);

    public interface ISettingsFactory<T>
    {
        T CreateSettings();
    }

    public interface ISettingsRepository
    {
        T Load<T>(ISettingsFactory<T> factory);
        T Load<T>(ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode);
        void Store<T>(T settings, ISettingsFactory<T> factory);
        void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory);
        void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode);
        void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory);
        IDisposable SubscribeForValueChanges(string category, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext);
    }

    /// <summary>
    /// Base of a settings category: properties read and write the stored JSON values of their keys,
    /// falling back to GetDefaultValue where none is stored.
    /// </summary>
    public abstract class Settings
    {
        internal readonly Dictionary<string, JsonNode> Values = new();

        protected T GetProperty<T>(string propertyName)
        {
            return Values.TryGetValue(GetKey(propertyName).Name, out JsonNode value) && value != null
                ? value.Deserialize<T>()
                : GetDefaultValue<T>(propertyName);
        }

        protected void SetProperty<T>(T value, string propertyName)
        {
            Values[GetKey(propertyName).Name] = JsonSerializer.SerializeToNode(value);
        }

        protected abstract T GetDefaultValue<T>(string propertyName);

        protected abstract IReadOnlyCollection<Key> GetKeys();

        protected abstract Key GetKey(string propertyName);

        internal IReadOnlyCollection<Key> Keys => GetKeys();
    }
}

namespace OfficeSuite.Settings
{
    public interface ISharedSettingsRepository : ISettingsRepository
    {
    }

    /// <summary>
    /// A repository over one settings file. Writes go through a temporary file under a named mutex
    /// of that file; a write that changes values tells the subscribers of the other repository
    /// objects on the same file which keys of the category changed.
    /// </summary>
    public sealed class SharedSettingsRepository : ISharedSettingsRepository
    {
        private static readonly List<SharedSettingsRepository> Open = new();

        private readonly string path;
        private readonly string mutexName;
        private readonly List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> subscribers = new();

        public SharedSettingsRepository(string path)
        {
            this.path = Path.GetFullPath(path);
            mutexName = "settings." + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(this.path)))[..32];
            lock (Open)
            {
                Open.Add(this);
            }
        }

        public T Load<T>(ISettingsFactory<T> factory) => Load(factory, DataLoadingMode.Default);

        public T Load<T>(ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode) => Load(factory, ReadFile());

        private static T Load<T>(ISettingsFactory<T> factory, JsonObject file)
        {
            T settings = factory.CreateSettings();
            var target = (QuareFen.LocalStorage.Settings)(object)settings;
            foreach (Key key in target.Keys)
            {
                if (file[key.Category] is JsonObject category && category[key.Name] is JsonNode value)
                {
                    target.Values[key.Name] = value.DeepClone();
                }
            }
            return settings;
        }

        public void Store<T>(T settings, ISettingsFactory<T> factory) => LoadAndStoreAtomic<T>(null, factory, settings);

        public void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory) => LoadAndStoreAtomic(action, factory);

        public void LoadAndStore<T>(Action<T> action, ISettingsFactory<T> factory, DataLoadingMode dataLoadingMode) => LoadAndStoreAtomic(action, factory);

        public void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory) => LoadAndStoreAtomic(action, factory, default);

        public IDisposable SubscribeForValueChanges(string category, Action<IEnumerable<string>> action, SynchronizationContext observeOnSynchronizationContext)
        {
            var subscriber = (category, action, observeOnSynchronizationContext);
            lock (subscribers)
            {
                subscribers.Add(subscriber);
            }
            return new Subscription(() =>
            {
                lock (subscribers)
                {
                    subscribers.Remove(subscriber);
                }
            });
        }

        private void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory, T given)
        {
            var changed = new List<(string Category, string Key)>();
            using (var mutex = new Mutex(false, mutexName))
            {
                try
                {
                    mutex.WaitOne();
                }
                catch (AbandonedMutexException)
                {
                    // The holder ended without releasing; the file is still whole, as writes replace it.
                }

                try
                {
                    JsonObject file = ReadFile();
                    T settings = action == null ? given : Load(factory, file);
                    action?.Invoke(settings);
                    foreach (Key key in ((QuareFen.LocalStorage.Settings)(object)settings).Keys)
                    {
                        if (!((QuareFen.LocalStorage.Settings)(object)settings).Values.TryGetValue(key.Name, out JsonNode value))
                        {
                            continue;
                        }
                        if (file[key.Category] is not JsonObject category)
                        {
                            file[key.Category] = category = new JsonObject();
                        }
                        if (!JsonNode.DeepEquals(category[key.Name], value))
                        {
                            category[key.Name] = value?.DeepClone();
                            changed.Add((key.Category, key.Name));
                        }
                    }
                    if (changed.Count > 0)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        string temporary = path + "." + Guid.NewGuid().ToString("N");
                        File.WriteAllText(temporary, file.ToJsonString());
                        File.Move(temporary, path, overwrite: true);
                    }
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }

            Notify(changed);
        }

        private void Notify(List<(string Category, string Key)> changed)
        {
            List<SharedSettingsRepository> others;
            lock (Open)
            {
                others = Open.Where(r => r != this && r.path == path).ToList();
            }
            foreach (var group in changed.GroupBy(c => c.Category))
            {
                List<string> keys = group.Select(c => c.Key).ToList();
                foreach (SharedSettingsRepository other in others)
                {
                    List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> listeners;
                    lock (other.subscribers)
                    {
                        listeners = other.subscribers.Where(s => s.Category == group.Key).ToList();
                    }
                    foreach (var listener in listeners)
                    {
                        if (listener.Context != null)
                        {
                            listener.Context.Post(_ => listener.Action(keys), null);
                        }
                        else
                        {
                            listener.Action(keys);
                        }
                    }
                }
            }
        }

        private JsonObject ReadFile()
        {
            return File.Exists(path) ? JsonNode.Parse(File.ReadAllText(path)) as JsonObject ?? new JsonObject() : new JsonObject();
        }

        private sealed class Subscription : IDisposable
        {
            private readonly Action dispose;

            public Subscription(Action dispose)
            {
                this.dispose = dispose;
            }

            public void Dispose() => dispose();
        }
    }
}

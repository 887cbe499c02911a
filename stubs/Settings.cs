// Stand-in for the suite's settings store (QuareFen.LocalStorage, QuareFen.Configuration
// .LocalStorageSettings, OfficeSuite.Settings): a small working store that keeps values by category
// and key in one JSON file, which several repository objects and processes can open, and tells
// subscribers of the changes that any of them stores.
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
    /// of that file. A repository object with subscribers polls the file; when the values of a
    /// subscribed category differ from those it last saw, whichever process stored them, it tells
    /// that category's subscribers which keys changed. Its own writes count as seen.
    /// </summary>
    public sealed class SharedSettingsRepository : ISharedSettingsRepository
    {
        private static readonly TimeSpan PollPeriod = TimeSpan.FromMilliseconds(200);

        private readonly string path;
        private readonly string mutexName;
        private readonly object gate = new();
        private readonly Dictionary<string, JsonObject> seen = new();
        private readonly List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> subscribers = new();
        private Timer poll;

        public SharedSettingsRepository(string path)
        {
            this.path = Path.GetFullPath(path);
            mutexName = "settings." + Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(this.path)))[..32];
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
            lock (gate)
            {
                if (!seen.ContainsKey(category))
                {
                    seen[category] = ReadFile()[category]?.DeepClone() as JsonObject ?? new JsonObject();
                }
                subscribers.Add(subscriber);
                // The timer holds this object weakly, so an object nobody uses any more is collected
                // and its timer with it.
                poll ??= new Timer(static state =>
                {
                    if (((WeakReference<SharedSettingsRepository>)state).TryGetTarget(out SharedSettingsRepository repository))
                    {
                        repository.Poll();
                    }
                }, new WeakReference<SharedSettingsRepository>(this), PollPeriod, PollPeriod);
            }
            return new Subscription(() =>
            {
                lock (gate)
                {
                    subscribers.Remove(subscriber);
                }
            });
        }

        private void Poll()
        {
            if (!Monitor.TryEnter(gate))
            {
                return;
            }
            List<(string Category, string Key)> changed;
            try
            {
                changed = See(ReadFile());
            }
            catch (IOException)
            {
                return;
            }
            finally
            {
                Monitor.Exit(gate);
            }
            Notify(changed);
        }

        // Called under the gate: the keys of subscribed categories whose values in the file differ
        // from the ones last seen, which become the seen ones.
        private List<(string Category, string Key)> See(JsonObject file)
        {
            var changed = new List<(string Category, string Key)>();
            foreach ((string name, JsonObject last) in seen.ToList())
            {
                var current = file[name] as JsonObject ?? new JsonObject();
                foreach (string key in last.Select(p => p.Key).Union(current.Select(p => p.Key)))
                {
                    if (!JsonNode.DeepEquals(last[key], current[key]))
                    {
                        changed.Add((name, key));
                    }
                }
                seen[name] = (JsonObject)current.DeepClone();
            }
            return changed;
        }

        private void LoadAndStoreAtomic<T>(Action<T> action, ISettingsFactory<T> factory, T given)
        {
            List<(string Category, string Key)> changedByOthers;
            lock (gate)
            {
                using var mutex = new Mutex(false, mutexName);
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
                    changedByOthers = See(file);
                    T settings = action == null ? given : Load(factory, file);
                    action?.Invoke(settings);
                    bool changed = false;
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
                            changed = true;
                        }
                    }
                    if (changed)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(path));
                        string temporary = path + "." + Guid.NewGuid().ToString("N");
                        File.WriteAllText(temporary, file.ToJsonString());
                        File.Move(temporary, path, overwrite: true);
                        See(file);
                    }
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }

            Notify(changedByOthers);
        }

        private void Notify(List<(string Category, string Key)> changed)
        {
            foreach (var group in changed.GroupBy(c => c.Category))
            {
                List<string> keys = group.Select(c => c.Key).ToList();
                List<(string Category, Action<IEnumerable<string>> Action, SynchronizationContext Context)> listeners;
                lock (gate)
                {
                    listeners = subscribers.Where(s => s.Category == group.Key).ToList();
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

/*
 * Serves typed preferences from one JSON object that is read from storage once, at construction,
 * and lets each updater adjust it before the constructor returns. Each set updates the cache and
 * the JSON, rewrites the whole file, and then announces the key on OnChanged.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using Newtonsoft.Json.Linq;
using Sollavo.IntelliForms.Infrastructure.Interfaces;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Preferences
{
    public class PreferencesRepository : IPreferenceRepository
    {
        private readonly FileBasedPreferencesStorage _storage;
        private readonly JObject _stored;
        // The values read or set so far, so each read returns the instance that was stored.
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();
        private readonly Subject<MetadataKey> _changed = new Subject<MetadataKey>();

        public PreferencesRepository(FileBasedPreferencesStorage storage, IEnumerable<IPreferenceUpdater> updaters)
        {
            _storage = storage;
            _stored = storage.Load();
            foreach (var updater in updaters)
                updater.Update(this);
        }

        public IObservable<MetadataKey> OnChanged
        {
            get { return _changed; }
        }

        public T GetValue<T>(MetadataKey<T> key)
        {
            object value;
            if (_values.TryGetValue(key.Name, out value))
                return (T)value;

            JToken token;
            // A missing key gives the key's own default, and nothing is cached for it.
            if (!_stored.TryGetValue(key.Name, out token))
                return key.DefaultValue;

            var stored = token.ToObject<T>();
            _values[key.Name] = stored;
            return stored;
        }

        public void SetValue<T>(MetadataKey<T> key, T value)
        {
            _values[key.Name] = value;
            // Null is written as a JSON null, so the key stays present and HasValue reports it as
            // set.
            _stored[key.Name] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
            _storage.Save(_stored);
            // Subscribers are told only after the file has been written.
            _changed.OnNext(key);
        }

        public bool HasValue(MetadataKey key)
        {
            // Only the JSON counts, so a key read just through its default reports false.
            return _stored.ContainsKey(key.Name);
        }
    }
}

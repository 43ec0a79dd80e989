using System;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Infrastructure.Interfaces
{
    public interface IPreferenceRepository
    {
        /// <summary>
        /// The stored value, else the key's default.
        /// </summary>
        T GetValue<T>(MetadataKey<T> key);

        /// <summary>
        /// Stores the value, writes the preferences and then raises OnChanged with the key.
        /// </summary>
        void SetValue<T>(MetadataKey<T> key, T value);

        /// <summary>
        /// True only when a value is stored, not when GetValue would return the default.
        /// </summary>
        bool HasValue(MetadataKey key);

        IObservable<MetadataKey> OnChanged { get; }
    }
}

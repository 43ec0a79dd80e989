using System;
using System.Collections.Generic;
using System.Globalization;

namespace Sollavo.IntelliForms.Infrastructure.Collections
{
    public static class DictionaryExtensions
    {
        /// <summary>
        /// The value under the key converted to T (MEF keeps an int "order" that is read as a
        /// double), else the default value.
        /// </summary>
        public static T GetValue<T>(this IDictionary<string, object> dictionary, string key, T defaultValue)
        {
            object value;
            if (!dictionary.TryGetValue(key, out value) || value == null)
                return defaultValue;

            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
        }
    }
}

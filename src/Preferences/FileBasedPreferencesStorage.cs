using System.IO;
using Newtonsoft.Json.Linq;

namespace Sollavo.IntelliForms.Preferences
{
    /// <summary>
    /// Keeps the preferences as one JSON object in a file.
    /// </summary>
    public class FileBasedPreferencesStorage
    {
        private readonly string _path;

        public FileBasedPreferencesStorage(string path)
        {
            _path = path;
        }

        public JObject Load()
        {
            return File.Exists(_path) ? JObject.Parse(File.ReadAllText(_path)) : new JObject();
        }

        public void Save(JObject preferences)
        {
            File.WriteAllText(_path, preferences.ToString());
        }
    }
}

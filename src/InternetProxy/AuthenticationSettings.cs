using Sollavo.Metadata;

namespace Sollavo.IntelliForms.InternetProxy
{
    public class AuthenticationSettings
    {
        public string ProxyNameOrIp { get; set; }

        public string Port { get; set; }
    }

    public static class MetadataKeys
    {
        /// <summary>
        /// The proxy settings; null until they are first stored.
        /// </summary>
        public static readonly MetadataKey<AuthenticationSettings> AuthenticationPrefs = new MetadataKey<AuthenticationSettings>("AuthenticationPrefs");
    }
}

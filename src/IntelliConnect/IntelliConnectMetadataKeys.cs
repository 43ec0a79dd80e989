/*
 * Typed keys for the IntelliConnect values kept in preferences.
 */
using Sollavo.IntelliForms.IntelliConnect.Settings;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.IntelliConnect
{
    public static class IntelliConnectMetadataKeys
    {
        /// <summary>
        /// With nothing stored, PreferencesRepository returns this one default instance to every
        /// reader, so editing it in place affects them all.
        /// </summary>
        public static readonly MetadataKey<IntelliconnectLoginSettings> IntelliConnectLoginSettingsKey =
            new MetadataKey<IntelliconnectLoginSettings>("IntelliConnectLoginSettings", new IntelliconnectLoginSettings());

        /// <summary>
        /// The installation's client id.
        /// </summary>
        public static readonly MetadataKey<string> ClientId = new MetadataKey<string>("ClientId");
    }
}

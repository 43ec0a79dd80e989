/*
 * Names the stored preference switch that turns program updates off.
 */
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Update
{
    public static class UpdateMetadataKeys
    {
        public static readonly MetadataKey<bool> DisableProgramUpdates = new MetadataKey<bool>("DisableProgramUpdates");
    }
}

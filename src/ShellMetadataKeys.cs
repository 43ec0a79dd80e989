/*
 * Declares shell metadata keys that are surfaced as user preferences.
 */
using Sollavo.IntelliForms.Infrastructure.Attributes;
using Sollavo.IntelliForms.Shell.UI;
using Sollavo.Metadata;

namespace Sollavo.IntelliForms.Shell
{
  /// <summary>
  /// The attribute places the key under Managers, ranked first with a custom editor; its default
  /// comes from the key's constructor.
  /// </summary>
  public static class ShellMetadataKeys
  {
    // Managers -> Preferences
    [PreferenceAttribute(
      Group = @"Managers", SubGroup = @"Manager Displayed by Default", CustomEditorType = typeof(ManagerDisplayedByDefaultPreferenceEditor),
      Rank = 1
    )]
    public static readonly MetadataKey<string> ManagerDisplayedByDefault = new MetadataKey<string>("ManagerDisplayedByDefault", defaultValue: "_Blank Forms");
  }
}

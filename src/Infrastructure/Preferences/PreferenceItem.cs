namespace Sollavo.IntelliForms.Infrastructure.Preferences
{
    /// <summary>
    /// Asks the preferences dialog for a tab; Source tells where the request came from.
    /// </summary>
    public class PreferenceItem
    {
        public string Source { get; set; }

        public string SelectedTabName { get; set; }
    }
}
